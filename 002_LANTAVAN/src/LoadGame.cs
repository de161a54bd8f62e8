/*
 * Waits half a second after start, then loads the Game scene.
 */
using UnityEngine;
using System.Collections;

public class LoadGame : MonoBehaviour 
{
	IEnumerator Start()
	{
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel("Game");
	}
}
