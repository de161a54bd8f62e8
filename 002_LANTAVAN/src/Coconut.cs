/*
 * Drops a coconut from its placed position to the slope surface, drifting one unit left or right
 * per FallDir. Down leaves the offset at 0.
 */
using System.Collections;
using UnityEngine;

public class Coconut : MonoBehaviour
{
	private Vector3 _groundPos;

	public FallDir fallDirection;

	private float _fallSpeed;
	private float _offset;

	public AnimationCurve yCurve;

	void Start ()
	{
		switch (fallDirection)
		{
			case FallDir.Left:
				_offset = -1;
				break;
			case FallDir.Right:
			_offset = 1;
				break;
		}

		// Targets the slope height at the landing x, so the drift and the ground point agree.
		_groundPos = Slope.GetPos(Slope.DetermineOffset(transform.position.x + _offset, 0), 0);

		StartCoroutine(Fall());
	}

	IEnumerator Fall()
	{
		var startPos = transform.position;
		float dist = transform.position.y - _groundPos.y;
		float startTime = Time.time;
		// Falls at 10 units per second of height, so a 5-unit drop takes 0.5 s; yCurve shapes the
		// motion within that time.
		float totalTime = (startPos.y - _groundPos.y)/10;

		float p = 0;
		while (p < 1)
		{
			p = (Time.time - startTime)/totalTime;
			var pos = transform.position;
			pos.y = startPos.y - (dist * yCurve.Evaluate(p));
			pos.x = startPos.x + Mathf.Lerp(0, _offset, p);
			transform.position = pos;
			yield return null;
		}
	}

	public enum FallDir
	{
		Left,
		Right,
		Down,
	}
}
