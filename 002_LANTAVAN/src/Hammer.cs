/*
 * Holds one hammer's visual parts and settings: a bar whose height shows progress, a trail and
 * trail particles switched together, hit particles, sounds and a store product id. Its two
 * visibility methods move every renderer to layer 8 or to layer 10.
 */
using UnityEngine;

public class Hammer : MonoBehaviour {
	public Transform bar;
	float barMax;
	public Transform centerPoint;
	public MeleeWeaponTrail trail;
	public bool drawGizmos;
	public ParticleSystem hitParticles;
	public AudioClip hitSound;
	public AudioClip flourishSound;
	public Renderer[] renderers;
	public string productId;
	public ParticleSystem trailParticles;

	public void Start()
	{
		// barMax is the bar's height as authored; SetBarAmount scales between 0 and it.
		barMax = bar.localScale.y;
		SetBarAmount(0);
	}

	public float ReturnSwingMultiplier()
	{
		// The center point's local x serves directly as the multiplier.
		return (centerPoint.localPosition.x);
	}

	public void SetBarAmount(float progress)
	{
		Vector3 scale = bar.localScale;
		// Lerp clamps progress to 0..1: with barMax 2, progress 0.5 gives 1 and progress 3 gives
		// 2.
		scale.y = Mathf.Lerp(0, barMax, progress);
		bar.localScale = scale;
	}

	public void SetTrail(bool emit)
	{
		trail.Emit = emit;
		SetTrailParticles(emit);
	}

	void OnDrawGizmos()
	{
		if(!drawGizmos) return;

		Gizmos.DrawSphere(centerPoint.position, 0.75f);
	}

	public void PlayHitParticles()
	{
		// Hit particles are optional; this only activates their object.
		if(hitParticles)
		{
			hitParticles.gameObject.SetActive(true);
		}
	}

	void SetTrailParticles(bool on)
	{
		if(!trailParticles)
		{
			return;
		}

		trailParticles.enableEmission = on;
	}

	/// <summary>
	/// Also callable from the inspector's context menu.
	/// </summary>
	[ContextMenu("Set Ui Visibility")]
	public void SetVisibilityToUI()
	{
		for(int i = 0; i < renderers.Length; i ++)
		{
			renderers[i].sortingLayerName = "Default";
			// Array order sets draw order: the first renderer gets 2, the next 3, and so on.
			renderers[i].sortingOrder = 2 + i;
			renderers[i].gameObject.layer = 8;
		}
	}

	public void SetVisibilityToHammer()
	{
		for(int i = 0; i < renderers.Length; i ++)
		{
			renderers[i].sortingLayerName = "Default";
			renderers[i].sortingOrder = 2 + i;
			renderers[i].gameObject.layer = 10;
		}
	}
}
