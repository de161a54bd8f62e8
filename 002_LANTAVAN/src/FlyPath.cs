/*
 * Publishes this object's BezierSpline in a static field; the last FlyPath to wake wins.
 */
using UnityEngine;

public class FlyPath : MonoBehaviour {

	public static BezierSpline path;

	void Awake()
	{
		path = GetComponent<BezierSpline>();
	}
}
