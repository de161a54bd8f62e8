/*
 * Spins the object about its vertical axis at speed degrees per second.
 */
using UnityEngine;
public class ActRotatorExample : MonoBehaviour
{
	[Range(1, 100)] public float speed = 5f;
	void Update()
	{
		transform.Rotate(0f, speed*Time.deltaTime, 0f);
	}
}
