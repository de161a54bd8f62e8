/*
 * Measures the UTC time elapsed since this component's Awake, which the saved game records as its
 * played time.
 */
using System;
using UnityEngine;

public class PlayTimeTracker : MonoBehaviour
{
	private static DateTime _startTime;
	public static TimeSpan TotalSessionPlayTime
	{
		get
		{
			return DateTime.UtcNow - _startTime;
		}
	}

	private void Awake()
	{
		_startTime = DateTime.UtcNow;
	}
}
