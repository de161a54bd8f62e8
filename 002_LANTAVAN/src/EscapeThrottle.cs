using System;
using UnityEngine;

/// <summary>
/// Throttles escape key presses, after reading through https://bugs.unity3d.com/issues/830576.
/// 
/// Some Windows builds would regularly fire the escape code twice, which meant two back/reset presses.
/// Only one escape is accepted within the minimum buffer time.
/// </summary>
public static class EscapeThrottle
{
	private static DateTime _lastEscapeTime = DateTime.MinValue;
	private static TimeSpan _minimumEscapeBuffer = new TimeSpan (0, 0, 1);

	public static bool IsEscape()
	{
		if (!Input.GetKeyDown (KeyCode.Escape)) return false;

		var now = DateTime.UtcNow;

		// Only allow the escape if enough time has passed since the last one.
		if (now > _lastEscapeTime + _minimumEscapeBuffer)
		{
			_lastEscapeTime = now;
			return true;
		}

		return false;
	}
}
