/*
 * In Awake, spawns frequency rounds of the items array at evenly spaced parameters along spline,
 * optionally facing along the curve, and parents each copy to this object.
 */
using UnityEngine;

public class SplineDecorator : MonoBehaviour
{
    public BezierSpline spline;

    public int frequency;

    public bool lookForward;

    public Transform[] items;

    public void Awake()
    {
        if (frequency <= 0 || items == null || items.Length == 0)
        {
            return;
        }
        float stepSize = frequency * items.Length;
        // A loop divides by the copy count so the last copy stops short of the start; an open
        // spline divides by count minus one so the ends land at 0 and 1. Example: frequency 2 with
        // 3 items gives 6 copies, step 1/5.
        if (spline.Loop || stepSize == 1)
        {
            stepSize = 1f / stepSize;
        }
        else
        {
            stepSize = 1f / (stepSize - 1);
        }
        int count = 0;
        for (int p = 0; p < frequency; p++)
        {
            for (int i = 0; i < items.Length; i++, count++)
            {
                Transform item = Instantiate(items[i]);
                Vector3 position = spline.GetPoint(count * stepSize);
                item.transform.localPosition = position;
                if (lookForward)
                {
                    item.transform.LookAt(position + spline.GetDirection(count * stepSize));
                }
                item.transform.parent = transform;
            }
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
