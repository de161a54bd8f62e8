/*
 * Moves its object along Slope.GetPos, advancing t by 0.005 per physics step.
 */
using UnityEngine;

public class slopeTst : MonoBehaviour 
{
    private float t=0;

    void FixedUpdate()
    {
        t += .005f;
        transform.position = Slope.GetPos(t, 0.9f);
    }
}
