using UnityEngine;

/// <summary>
/// A ball's path: cubic Bezier segments sharing their end points (3 x segments + 1 points), given in
/// the space of the walker's parent, so GetPointAt goes straight into the walker's localPosition.
/// </summary>
public class BezierCurve : MonoBehaviour
{
    public Vector3[] points;

    public Vector3 GetPointAt(float t)
    {
        int count = (points.Length - 1) / 3;
        if (t >= 1f)
        {
            return points[points.Length - 1];
        }
        t = Mathf.Clamp01(t) * count;
        int i = (int)t;
        return Bezier.GetPoint(points[i * 3], points[i * 3 + 1], points[i * 3 + 2], points[i * 3 + 3], t - i);
    }
}
