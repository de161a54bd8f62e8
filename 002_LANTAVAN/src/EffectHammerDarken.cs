/*
 * Extends HammerDarken so a brightness change also scales each particle system's start colour and
 * greys each sprite layer. Awake caches the original particle colours, so repeated calls scale
 * from those values instead of compounding. Layers keep their alpha but lose any tint of their
 * own.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectHammerDarken : HammerDarken {
	public ParticleSystem[] particles;
	public SpriteRenderer[] layers;
	List<Color> _startColours;

	void Awake()
	{
		_startColours = new List<Color>();
		for(int i = 0; i < particles.Length; i ++)
		{
			_startColours.Add(particles[i].startColor);
		}
	}

	public override void SetBrightness (float brightness)
	{
		for(int i = 0; i < particles.Length; i ++)
		{
			// Relies on particles being unchanged since Awake, since _startColours is matched to
			// it by index.
			particles[i].startColor = _startColours[i] * brightness;
		}


		for(int i = 0; i < layers.Length; i ++)
		{
			layers[i].color = new Color(brightness, brightness, brightness, layers[i].color.a);
		}

		base.SetBrightness (brightness);
	}
}
