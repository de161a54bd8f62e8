/*
 * Turns sets of objects on and off when the main camera shakes. It can be set to act only after a
 * number of shakes and only once. It subscribes in Start and unsubscribes in OnDestroy.
 */
using UnityEngine;

public class OnShakeChangeActive : MonoBehaviour 
{
	[SerializeField] private GameObject[] _activateOnShake;
	[SerializeField] private GameObject[] _deactivateOnShake;

	[SerializeField] private bool _onlyActivateOnce = false;
	[SerializeField] private int _onlyActivateAfterTriggers = 0;

	private bool _subscribed;
	private bool _activated;
	private int _timesRun = 0;

	void Start () 
	{
		Subscribe ();
	}

	void OnDestroy()
	{
		Unsubscribe ();
	}

	private void Subscribe()
	{
		if(_subscribed) 
		{
			return;
		}

		MainCamera.OnCameraShake += Shake;
		_subscribed = true;
	}

	private void Unsubscribe()
	{
		if(!_subscribed) 
		{
			return;
		}

		MainCamera.OnCameraShake -= Shake;
	}

	private void Shake(float duration)
	{
		// Once the changes are applied with this flag set, later shakes return before being
		// counted.
		if(_activated && _onlyActivateOnce)
			return;

		_timesRun++;

		// With a value of 2, the first two shakes are only counted and the third applies the
		// changes.
		if (_timesRun <= _onlyActivateAfterTriggers)
			return;

		for(int i = 0; i < _activateOnShake.Length; i++)
		{
			_activateOnShake [i].SetActive (true);
		}

		for (int i = 0; i < _deactivateOnShake.Length; i++) 
		{
			_deactivateOnShake [i].SetActive (false);			
		}

		_activated = true;
	}
}
