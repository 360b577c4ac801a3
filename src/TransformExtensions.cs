using System.Collections.Generic;
using UnityEngine;

public static class TransformExtensions
{
    /// <summary>
    /// Every T on the children of this transform, however deep, active or not.
    /// </summary>
    public static List<T> GetComponentsInAllChildren<T>(this Transform transform)
    {
        List<T> list = new List<T>();
        for (int i = 0; i < transform.childCount; i++)
        {
            T component = transform.GetChild(i).GetComponent<T>();
            if (component != null)
            {
                list.Add(component);
            }
            list.AddRange(transform.GetChild(i).GetComponentsInAllChildren<T>());
        }
        return list;
    }
}
