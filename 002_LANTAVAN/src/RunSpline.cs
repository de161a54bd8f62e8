/*
 * Moves its object along a spline over a given time, forward or in reverse, then calls the
 * optional callback and destroys the object. Nothing moves until Begin is called.
 */
using UnityEngine;

public class RunSpline : MonoBehaviour {

	Transform _pos;
	BezierSpline _spline;
	bool _started;
	float _ticker;
	float _tickerTarget;
	System.Action _callback;
	bool _reverse;

	public void Begin(
		BezierSpline spline,
		float time,
		System.Action callback = null,
		bool reverse = false
	) {
		_pos = transform;
		_spline = spline;
		_started = true;
		_reverse = reverse;
		_ticker = reverse ? time : 0;
		_tickerTarget = time;
		_callback = callback;

		Debug.Log("<color=yellow> I'm alive </color>");
	}

	void Update () {
		if (!_started) return;
		if (_pos == null || _spline == null) {
			Destroy(gameObject);
			return;
		}
		if (_reverse) {
			// At 1 second into a 4-second run the object sits at t = 0.25.
			_pos.position = _spline.GetPoint(_ticker / _tickerTarget);
			_ticker -= Time.deltaTime;
			if (_ticker < 0) {
				if (_callback != null) _callback();
				Destroy(gameObject);
			}
		} else {
			_pos.position = _spline.GetPoint(_ticker / _tickerTarget);
			_ticker += Time.deltaTime;
			if (_ticker > _tickerTarget) {
				if (_callback != null) _callback();
				Destroy(gameObject);
			}
		}
	}
}
