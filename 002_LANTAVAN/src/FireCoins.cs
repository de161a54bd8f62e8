/*
 * Emits a burst of six coins from the left or the right particle system.
 */
using UnityEngine;

public class FireCoins : MonoBehaviour {
	public ParticleSystem particlesL;
	public ParticleSystem particlesR;

	public void FireLeft()
	{
		particlesL.Emit(6);
	}

	public void FireRight()
	{
		particlesR.Emit(6);
	}
}
