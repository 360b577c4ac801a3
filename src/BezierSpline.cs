using UnityEngine;

/// <summary>
/// Cubic Bezier segments sharing their end points (3 x segments + 1 control points, local space).
/// GetPoint and GetDirection give world space over the whole spline for t in 0..1.
/// </summary>
public class BezierSpline : MonoBehaviour
{
    public Vector3[] points;

    public bool Loop;

    public int CurveCount
    {
        get { return (points.Length - 1) / 3; }
    }

    public Vector3 GetPoint(float t)
    {
        int i = GetCurve(ref t);
        return transform.TransformPoint(Bezier.GetPoint(points[i], points[i + 1], points[i + 2], points[i + 3], t));
    }

    public Vector3 GetVelocity(float t)
    {
        int i = GetCurve(ref t);
        return transform.TransformPoint(Bezier.GetFirstDerivative(points[i], points[i + 1], points[i + 2], points[i + 3], t)) - transform.position;
    }

    public Vector3 GetDirection(float t)
    {
        return GetVelocity(t).normalized;
    }

    // Turns t over the whole spline into the first control point of its segment and t inside it.
    int GetCurve(ref float t)
    {
        if (t >= 1f)
        {
            t = 1f;
            return points.Length - 4;
        }
        t = Mathf.Clamp01(t) * CurveCount;
        int i = (int)t;
        t -= i;
        return i * 3;
    }
}
