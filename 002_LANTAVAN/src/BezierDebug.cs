/*
 * Moves its object along a spline from its end to its start, repeating every two seconds.
 */
using UnityEngine;

public class BezierDebug : MonoBehaviour
{
    public BezierSpline spline;

    float _ticker;
    void Update()
    {
        _ticker = (_ticker + (Time.deltaTime * 0.5f)) % 1;
        transform.position = spline.GetPoint(1 - _ticker);
    }


}
