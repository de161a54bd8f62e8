/*
 * Shows a splash image and loads the Loader scene. Start takes the Android path, which loads at
 * once. The iOS path shows its own splash and loads after one frame plus 1.4 seconds.
 */
using UnityEngine;
using System.Collections;

public class IosSplashFix : MonoBehaviour 
{
	private const string _SCENE_TO_LOAD = "Loader";
	private const float _IOS_LOAD_TIME = 1.4f;

	public GameObject androidSplash;
	public GameObject iosSplash;

	void Start()
	{
		LoadAndroid();
	}
		
	void LoadAndroid()
	{
		androidSplash.SetActive(true);
		iosSplash.SetActive(false);

		Application.LoadLevel(_SCENE_TO_LOAD);
	}

	void LoadIos()
	{
		androidSplash.SetActive(false);
		iosSplash.SetActive(true);

		StartCoroutine(LoadIosWait());
	}

	IEnumerator LoadIosWait()
	{
		yield return null;
		yield return new WaitForSeconds(_IOS_LOAD_TIME);
		Application.LoadLevel(_SCENE_TO_LOAD);
	}
}
