using UnityEngine;

/// <summary>
/// A chain of cubic curves, each sharing its end point with the next. Points are in local space:
/// 3 per curve plus the first, and t runs from 0 to 1 over the whole chain.
/// </summary>
public class BezierSpline : MonoBehaviour
{
    public Vector3[] points;

    public Vector3 GetPoint(float t)
    {
        int i = ToCurve(ref t);
        return transform.TransformPoint(Bezier.GetPoint(points[i], points[i + 1], points[i + 2], points[i + 3], t));
    }

    public Vector3 GetVelocity(float t)
    {
        int i = ToCurve(ref t);
        // As in BezierCurve, subtracting the position leaves only rotation and scale applied.
        return transform.TransformPoint(Bezier.GetFirstDerivative(points[i], points[i + 1], points[i + 2], points[i + 3], t)) - transform.position;
    }

    public Vector3 GetDirection(float t)
    {
        return GetVelocity(t).normalized;
    }

    /// <summary>
    /// Returns the first point index of the curve t falls on, and turns t into that curve's own 0..1.
    /// </summary>
    private int ToCurve(ref float t)
    {
        if (t >= 1f)
        {
            t = 1f;
            return points.Length - 4;
        }
        t = Mathf.Clamp01(t) * ((points.Length - 1) / 3);
        int curve = (int)t;
        t -= curve;
        return curve * 3;
    }
}
