/*
 * Keeps a UI element over a world object by turning its viewport position into anchored
 * coordinates on a reference canvas 1080 units high.
 */
using UnityEngine;

public class BuyButtonPositioner : MonoBehaviour {

	public Transform worldPos;
	public Camera cam;
	public Canvas canvas;

	RectTransform _tform;
	float _width;
	float _height;

	// Use this for initialization
	void Start () {
		_tform = GetComponent<RectTransform>();
		// On a 4:3 screen the ratio is 1.333, so the width is 1440.
		float ratio = (16.0f / 9f) / ((float)Screen.width / Screen.height);
		_width = 1920 / ratio;
		_height = 1080;
	}
	
	// Update is called once per frame
	void Update () {
		var point = cam.WorldToViewportPoint(worldPos.position);

		var newPos = new Vector2(point.x * _width, point.y*_height);
		_tform.anchoredPosition = newPos;
	}
}
