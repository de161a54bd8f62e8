/*
 * Turns a BezierSpline on the same object into a slope, addressed by a parameter from 0 to 1 and a
 * radius that offsets the point off the curve. For a fixed set of radii, Awake builds curves that
 * map even shares of length along the offset path to spline parameters, so equal changes in time
 * cover equal distance. GetPos, GetDir and GetVel all pass time through that map, and
 * DetermineOffset inverts GetPos by x. Because the state is static, the last slope to run Awake is
 * the one in use.
 */
using UnityEngine;
using System.Collections.Generic;

public class Slope : MonoBehaviour
{
    private static BezierSpline path;
    private Vector3 _lastPos;
    private static Dictionary<float, AnimationCurve> normalisers;
    /// <summary>
    /// Normalisers exist only for these exact radii; any other radius, such as 0.5, uses the raw
    /// spline parameter.
    /// </summary>
    private readonly float[] normaliseRadiuses = new float[] { 1f, 0.9f, 0.65f, 0.4f, 0.75f, 0f };
    public float velocityScale;
    /// <summary>
    /// Static copies of the inspector values, read by RollableObject.
    /// </summary>
    public static float VelocityScale;
    public float fallVelScale;
    public static float FallVelScale;
    void Awake()
    {
        path = GetComponent<BezierSpline>();
        normalisers = new Dictionary<float, AnimationCurve>();
        VelocityScale = velocityScale;
        FallVelScale = fallVelScale;
        for (int i = 0; i < normaliseRadiuses.Length; i++)
        {
            normalisers.Add(normaliseRadiuses[i], CreateNormaliseCurve(normaliseRadiuses[i]));
        }
    }
    private AnimationCurve CreateNormaliseCurve(float radius)
    {
        const int resolution = 100;
        float[] distances = new float[resolution];
        float total = 0f;
        _lastPos = GetOffsetPos(0f, radius);
        for (int i = 0; i < distances.Length; i++)
        {
            Vector3 pos = GetOffsetPos(i / (float)(resolution - 1), radius);
            float distance = Vector3.Distance(_lastPos, pos);
            total += distance;
            distances[i] = total;
            _lastPos = pos;
        }
        distances[0] = distances[1]; // this is not set by normal algorithm as there is no zero node
        Vector2[] keyframes = new Vector2[resolution];
        for (int i = 0; i < keyframes.Length; i++)
        {
            // Each point pairs a spline parameter with the share of total length covered up to it.
            keyframes[i] = new Vector2(i / (float)(resolution - 1), distances[i] / total);
        }
        Keyframe[] frames = new Keyframe[resolution];

        for (int i = 0; i < frames.Length; i++)
        {
            // Swapping the axes makes the curve take a length share and return a spline parameter.
            // If parameter 0.3 covers half the length, Evaluate(0.5) is about 0.3.
            frames[i] = new Keyframe(keyframes[i].y, keyframes[i].x);
            frames[i].tangentMode = 2;
        }
        AnimationCurve curve = new AnimationCurve(frames);
        for (int i = 0; i < resolution; i++)
        {
            curve.SmoothTangents(i, 0f);
        }
        return curve;
    }
    public static float DetermineOffset(float targetX, float radius = 0)
    {
        float left = 0f;
        float right = 1f;
        float time = 0.5f;
        //starting in middle
        int iterations = 0;
        // Bisection assumes x grows with time along the slope. It stops within 0.01 of targetX or
        // after 100 steps, and a target beyond either end drifts to that end and uses all 100.
        while (Mathf.Abs(GetPos(time, radius).x - targetX) > 0.01f && iterations < 100)
        {
            time = (right - left) / 2f + left;
            if (GetPos(time, radius).x < targetX)
            {
                left = time;
            }
            else
            {
                right = time;
            }
            iterations++;
        }
        return time;
    }
    private static float NormaliseTime(float time, float radius)
    {
        if (normalisers.ContainsKey(radius))
        {
            time = normalisers[radius].Evaluate(time);
        }
        return time;
    }
    public static Vector3 GetPos(float time, float radius = 0)
    {
        float normTime = NormaliseTime(time, radius);
        Vector3 perp = FindPerpendicular(path.GetDirection(normTime));
        return path.GetPoint(normTime) + perp * radius;
    }
    public static Vector3 GetDir(float time, float radius)
    {
        float normTime = NormaliseTime(time, radius);
        return path.GetDirection(normTime);
    }
    public static Vector3 GetVel(float time, float radius)
    {
        float normTime = NormaliseTime(time, radius);
        return path.GetVelocity(normTime);
    }
    public static Vector3 FindPerpendicular(Vector3 dir)
    {
        // For direction (1, 0, 0) this gives (0, 1, 0), so a positive radius offsets left of
        // travel, which is above a rightward slope.
        return -Vector3.Cross(dir, Vector3.forward).normalized;
    }
    private Vector3 GetOffsetPos(float time, float offset)
    {
        Vector3 perp = FindPerpendicular(path.GetDirection(time));
        return path.GetPoint(time) + perp * offset;
    }
}
