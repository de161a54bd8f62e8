/*
 * Moves its object along a spline at a roughly even speed. Start builds a curve that maps the
 * fraction of length travelled back to the spline parameter. FixedUpdate advances a length
 * fraction and evaluates that curve to place the object.
 */
using UnityEngine;

public class bezTest : MonoBehaviour {

    public BezierSpline spline;

    public AnimationCurve normaliser;
    private Vector3 _lastPos;

	// Use this for initialization
	void Start () {

        // Samples the spline 80 times. lengths[i] is the length walked up to t = i/79.
        var dist = 80f;
        var lengths = new float[(int)dist];
        float length = 0;
        _lastPos = spline.GetPoint(0);

        for (int i = 0; i < lengths.Length; i++)
        {
            var pos = spline.GetPoint(i / (dist - 1));

            var dDist = Vector3.Distance(_lastPos, pos);
            length += dDist;
            
            lengths[i] = length;
            _lastPos = pos;
        }

        lengths[0] = lengths[1];

        Vector2[] results = new Vector2[(int)dist];

        for (int i = 0; i < results.Length; i++)
        {
            results[i] = new Vector2(i / (dist - 1), lengths[i] / length);
        }

        var frames = new Keyframe[(int)dist];

        for (int i = 0; i < frames.Length; i++)
        {
            // Time and value are swapped, so the curve inverts length against t; for example, if
            // half the length is reached at t = 0.4, Evaluate(0.5) gives 0.4.
            frames[i] = new Keyframe(results[i].y, results[i].x);
            frames[i].tangentMode = 2;
        }
        normaliser = new AnimationCurve(frames);

        for (int i = 0; i < dist; i++)
        {
            normaliser.SmoothTangents(i,0);
        }
	}

    float t;

	void FixedUpdate () {
        // t grows by 0.001 per physics step, so covering the full length takes 1000 steps.
        t += 0.001f;

        var normalisedT = normaliser.Evaluate(t);

        transform.position = spline.GetPoint(normalisedT);

	}
}
