using UnityEngine;

using System;
using System.Collections;

public class ServerInitialization : MonoBehaviour
{
	public static Notification OnGameInitialised;

	private const float _BUFFER_OFFSET = 2f;
	private DateTime _bufferTime;
	private float _startTime;
	private float _timeOut = 10f;

	private bool _gameServiceReturned;

	private void Awake()
	{
		// This ensures the initialization flow will at least last the
		// amount of time defined in the _BUFFER_OFFSET constant.
		_bufferTime = DateTime.UtcNow.AddSeconds(_BUFFER_OFFSET);

		DontDestroyOnLoad(this);
	}

	private void Start()
	{
		Debug.Log("StateInitialization() - Initialize the server & login the user.");

		_startTime = Time.time;

		StartCoroutine(TimeOut());

		GameService.Init(() => _gameServiceReturned = true);
	}

	private void OnGameSerivceInit()
	{
		Debug.Log("StateInitialization() - Game Service is initialized, attempting to init server.");

		// Initialize and login to our server.
		LANTAVAN.Server.ServerAssistant.Initialization(() =>
		{
			// Login to server.
			Debug.Log("StateInitialization() - Server is initialized, attempting to login.");

			LANTAVAN.Server.ServerAssistant.Login(() =>
			{
				// Just wait for our buffer time, pending there is any.
				float waitTime = Mathf.Clamp((float)(_bufferTime - DateTime.UtcNow).TotalSeconds, 0f, _BUFFER_OFFSET);

				StartCoroutine(WaitThenLoad(waitTime));
			});
		});
	}

	private IEnumerator TimeOut()
	{
		while (Time.time - _startTime < _timeOut && !_gameServiceReturned)
		{
			yield return null;
		}

		OnGameSerivceInit();
	}

	private IEnumerator WaitThenLoad(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		OnInitComplete();
	}

	private void OnInitComplete()
	{		
		if (PlayerPrefs.GetInt("RecievedInitialPowerups") == 0)
		{
			PlayerPrefs.SetInt("RecievedInitialPowerups", 1);

			// Give the player 10 free bomb and slow mo power ups.
			if (ScoreKeeper.Bombs == 0 && ScoreKeeper.SlowMo == 0)
			{
				ScoreKeeper.Bombs = 10;
				ScoreKeeper.SlowMo = 10;
			}
		}

		if (OnGameInitialised != null)
		{
			OnGameInitialised();
		}

		Application.LoadLevel("Game");
	}
}
