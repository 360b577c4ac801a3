/*
 * Static helpers that evaluate a cubic Bezier curve and its derivative from four control points.
 * The instance methods are empty.
 */
using UnityEngine;

public class Bezier : MonoBehaviour {
    // Start is called before the first frame update
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    public static Vector3 GetPoint(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t) {
        // t is clamped to [0,1]. At t = 0.5 the weights are 0.125, 0.375, 0.375 and 0.125.
        t = Mathf.Clamp01(t);
        float oneMinusT = 1f - t;
        return
            oneMinusT * oneMinusT * oneMinusT * p0 +
            3f * oneMinusT * oneMinusT * t * p1 +
            3f * oneMinusT * t * t * p2 +
            t * t * t * p3;
    }

    public static Vector3 GetFirstDerivative(
        Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t) {
        // This is the curve's velocity. At t = 0 it is 3·(p1 − p0) and at t = 1 it is 3·(p3 − p2).
        t = Mathf.Clamp01(t);
        float oneMinusT = 1f - t;
        return
            3f * oneMinusT * oneMinusT * (p1 - p0) +
            6f * oneMinusT * t * (p2 - p1) +
            3f * t * t * (p3 - p2);
    }
}
