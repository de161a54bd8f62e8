/*
 * Fits the orthographic camera to the screen's aspect ratio and offers static shake and zoom
 * effects. Both run as coroutines on the single instance that registers itself in Awake. Shake
 * also raises OnCameraShake so other objects can react.
 */
using UnityEngine;
using System.Collections;

public class MainCamera : MonoBehaviour 
{
	public delegate void ShakeNotify(float duration);
	public static event ShakeNotify OnCameraShake;

	private Camera cam;
	private static MainCamera mainCam;

	private float camSize;

	private float camZoomDrop;
	private float zoomInRatio = 0.85f;
	private bool zoomedIn;
	public AnimationCurve motion;

	private Vector3 initalCamPos;

	void Awake()
	{
		mainCam = this;

		cam = gameObject.GetComponent<Camera>();

		// Size scales by 16:9 divided by the screen's width/height and is capped at 7.2, e.g. size
		// 5.4 on a 4:3 screen becomes 5.4 × 1.333 = 7.2.
		float refRatio = 16.0f / 9.0f;
		float ratio = (float)Screen.width / Screen.height;
		float val = refRatio / ratio;

		cam.orthographicSize *= val;

		cam.orthographicSize = Mathf.Min(cam.orthographicSize, 7.2f);

		camSize = cam.orthographicSize;

		// Gives 0 at size 7.2 and 1 at size 6.0, clamped; at 6.6 it is 0.5, giving a zoom ratio of
		// 0.925 and a drop of 0.475 units.
		float difference = Mathf.InverseLerp(7.2f, 6.0f, camSize);

		zoomInRatio = Mathf.Lerp(0.95f, 0.9f, difference);
		camZoomDrop = Mathf.Lerp(0.0f, 0.95f, difference);

		zoomedIn = false;

		initalCamPos = cam.transform.position;
	}

	public static Camera Cam()
	{
		return mainCam.cam;
	}

	public static void Shake(float duration = 0.15f)
	{
		// Requires Awake to have run, since mainCam is set there.
		mainCam.StartCoroutine(mainCam.ShakeCam(duration));

		if(OnCameraShake != null)
			OnCameraShake(duration);
	}

	public static void Zoom(bool zoomIn)
	{
		mainCam.StartCoroutine(mainCam.ZoomCam(zoomIn));
	}

	IEnumerator ShakeCam(float duration)
	{
		float magnitude = 0.1f;
		float rotation = 1.0f;

		float size = cam.orthographicSize;

		float startTime = Time.time;

		while(Time.time - startTime < duration)
		{
			float offset = Random.Range(-magnitude, magnitude);
			cam.orthographicSize = size + offset;

			offset = Random.Range(-rotation, rotation);
			Vector3 rot = new Vector3(0, 0, offset);
			cam.transform.eulerAngles = rot;

			yield return null;
		}

		// Restores the size captured before the ±0.1 size and ±1 degree jitter.
		cam.orthographicSize = size;
		cam.transform.eulerAngles = Vector3.zero;
	}

	IEnumerator ZoomCam(bool zoomIn)
	{
		float startTime = Time.time;

		float t = 0;

		float start = zoomIn? camSize : camSize * zoomInRatio;
		float end = zoomIn? camSize * zoomInRatio : camSize;

		Vector3 startPos = zoomIn ? initalCamPos : initalCamPos - new Vector3(0, camZoomDrop, 0);
		Vector3 endPos = zoomIn ? initalCamPos - new Vector3(0, camZoomDrop, 0) : initalCamPos;

		while(t < 1)
		{
			// Elapsed time is spread over 0.5 seconds and then reshaped by the curve; the loop
			// runs until the curve's output reaches 1.
			t = (Time.time - startTime) / 0.5f;

			t = motion.Evaluate(t);

			cam.orthographicSize = Mathf.Lerp(start, end, t);

			cam.transform.position = Vector3.Lerp(startPos, endPos, t);

			yield return null;
		}

		zoomedIn = !zoomedIn;
	}
}
