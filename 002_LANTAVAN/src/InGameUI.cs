/*
 * Shows the live score and the best score during play, briefly shows the current quest objective,
 * and moves to the pause state on app pause or escape. Score updates come from ScoreKeeper's event
 * between Start and OnDestroy, and the score is also read again each time the component is
 * enabled. On exit the final score goes to QuestAssistant and the record marker is hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InGameUI : UIState 
{
	public Text score;
	public Text highscore;
	public GameObject newRecord;

	/// <summary>
	/// Limits the quest banner to one showing per instance.
	/// </summary>
	private bool shownQuest;
	public Animator quest;
	public Text questObjective;

	public override State State { get { return State.InGame; } }

	public override void Enter(Action callback = null)
	{
		base.Enter(callback);
	}

	void Start()
	{
		ScoreKeeper.OnScoreUpdated += UpdateScore;

		if (!shownQuest && QuestAssistant.QuestAvailable && QuestAssistant.CurrentQuest.Aquired) 
		{
			shownQuest = true;

			quest.gameObject.SetActive(true);
			quest.SetTrigger ("Enter");

			// Assumes at least one message; a second message, if present, is joined after two
			// spaces.
			List<string> messages = QuestAssistant.CurrentQuest.GetMessage();

			string message = messages[0];
			if(messages.Count > 1)
			{
				message += "  " + messages[1];
			}

			questObjective.text = message;
			Coroutiner.WaitTimeThenAction(() => quest.SetTrigger("Exit"), 2.0f);
		}
	}

	private void OnEnable()
	{
		UpdateScore(ScoreKeeper.Score);
	}

	void OnDestroy()
	{
		ScoreKeeper.OnScoreUpdated -= UpdateScore;
	}

	private void UpdateScore(int newScore)
	{
		score.text = newScore.ToString();

		// True only when the score is exactly one above the stored highscore, e.g. highscore 10
		// triggers at 11.
		if (newScore == ScoreKeeper.Highscore + 1)
		{
			newRecord.SetActive(true);
			AudioManager.PlaySound(SoundFX.HighscoreIG);
		}

		// Shows the larger of the two, e.g. score 12 against highscore 10 reads TOP 12.
		highscore.text = string.Format("TOP {0}", Math.Max(newScore, ScoreKeeper.Highscore));
	}

	public void OnApplicationPause(bool pause)
	{
		if(pause)
		{
			FocusLost();
		}
		else 
		{
			FocusGained();
		}
	}

	private void FocusLost()
	{
		this.Pause ();
	}

	private void FocusGained()
	{
		Debug.Log("Restored Focus");
	}

	public override void Exit(Action callback = null)
	{
		QuestAssistant.ReportScore(ScoreKeeper.Score);

		if (newRecord.activeSelf)
		{
			newRecord.SetActive(false);
		}

		base.Exit(callback);
	}

	public void Pause()
	{
		StateMachine.LoadState(State.Pause, null);
		AudioManager.PlaySound(SoundFX.Pause);
	}

	protected override void Escape()
	{
		base.Escape();
		this.Pause();
	}
}
