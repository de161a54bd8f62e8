/*
 * Draws a spline once at start by writing 80 sampled points, at parameters 0 to 79/80, into a line
 * renderer.
 */
using UnityEngine;

public class BezierRenderer : MonoBehaviour {

    public BezierSpline spline;
    public LineRenderer renderer;
	void Start () 
    {
        renderer.sortingLayerID = 11;
        for (int i = 0; i < 80; i++)
            renderer.SetPosition(i, spline.GetPoint((float)i / 80));
        
	}
}
