/*
 * Controls one 3D camera through static methods that forward to the most recently woken instance.
 * On wake, the field of view is scaled for the screen aspect and stored as the zoomed-out value.
 * Zooming in uses 75% of that value, either at once or over a half-second coroutine shaped by the
 * motion curve. The camera starts disabled and, when re-enabled while zoomed in, animates back
 * out.
 */
using UnityEngine;
using System.Collections;

public class Cam3D : MonoBehaviour
{
    public AnimationCurve motion;
    private float zoomFOV;
    private bool zoomedIn;
    const float zoomInRatio = 0.75f;
    private static Cam3D _instance;
    private Camera cam;

    // Use this for initialization
    void Awake()
    {
        cam = gameObject.GetComponent<Camera>();
        // Widens the view on screens narrower than 16:9. At 4:3 the ratio is 1.778 / 1.333 =
        // 1.333, so a 60 degree view becomes 80 degrees.
        float deviceRatio = ((16f/9f) / ((float)Screen.width / Screen.height));
        cam.fieldOfView *= deviceRatio;
        zoomFOV = cam.fieldOfView;
        zoomedIn = false;
        _instance = this;
    }

    void Start()
    {
        SetCamera(false);
    }

    void OnEnable()
    {
        if (zoomedIn)
            Zoom(false);
    }


    public static void SetCamera(bool setOn)
    {
        _instance.cam.enabled = setOn;
    }

    public static void Zoom(bool zoomIn)
    {
       _instance._Zoom(zoomIn);
    }

    public static void ZoomImmediate(bool zoomIn)
    {
        _instance._ZoomImmediate(zoomIn);
    }

    private void _Zoom(bool zoomIn)
    {
        if (zoomedIn == zoomIn)
            return;

        // zoomedIn is set only when the coroutine ends. A second call during the 0.5 s animation
        // starts another coroutine.
        StartCoroutine(ZoomCam(zoomIn));
    }

    private void _ZoomImmediate(bool zoomIn)
    {
        if (zoomedIn == zoomIn)
            return;

        Debug.Log("Fov1: " + cam.fieldOfView);
        cam.fieldOfView = zoomIn ? zoomFOV * zoomInRatio : zoomFOV;
        zoomedIn = !zoomedIn;
        Debug.Log("Fov2: " + cam.fieldOfView);
    }

    IEnumerator ZoomCam(bool zoomIn)
    {
        float startTime = Time.time;
        float t = 0;
        float start = zoomIn ? zoomFOV : zoomFOV * zoomInRatio;
        float end = zoomIn ? zoomFOV * zoomInRatio : zoomFOV;
        while (t < 1)
        {
            // t goes from 0 past 1 over 0.5 s and is then reshaped by the curve. The loop ends
            // only when the curve value reaches 1, so the curve has to end at 1 or higher.
            t = (Time.time - startTime) / 0.5f;
            t = motion.Evaluate(t);
            cam.fieldOfView = Mathf.Lerp(start, end, t);
            yield return null;
        }

        zoomedIn = zoomIn;
    }



}
