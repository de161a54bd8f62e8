/*
 * Greys the hammer sprite to a brightness level, forcing alpha to 1, and records it in Brightness.
 */
using UnityEngine;

public class HammerDarken : MonoBehaviour {
	public SpriteRenderer hammer;

	public float Brightness { get; private set; }
	
	public virtual void SetBrightness(float brightness)
	{
		Brightness = brightness;
		hammer.color = new Color (brightness, brightness, brightness, 1.0f);
	}
}
