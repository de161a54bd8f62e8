/*
 * A ball that rolls along a RollableObject path, takes a free draw layer among balls of its type,
 * and reports what happens to score, quests, audio and achievements. A table shared per BallType
 * marks which depth slots are taken; OnBegin claims a slot and OnDestroy frees it. Reaching the
 * end costs a life and reaching the start scores, but only during InGame.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ball : RollableObject {

	public BallType type;
	public Animator anim;

	public SpriteRenderer[] spriteElements;

	private int _depth = -1;

	/// <summary>
	/// Counts live balls across all instances; when the count reaches twenty, an achievement
	/// unlocks.
	/// </summary>
	static int ballsAlive  = 0;

	static int ballsThisGame = 0;
	/// <summary>
	/// True only for the first ball of a game until that ball is hit; if it then reaches the end,
	/// an achievement unlocks.
	/// </summary>
	bool payAttentionBall = false;

	static readonly Dictionary<BallType, Dictionary<int, bool>> layerGuide = new Dictionary<BallType, Dictionary<int, bool>> {
		{ BallType.Light, new Dictionary<int, bool>{} },
		{ BallType.Medium, new Dictionary<int, bool>{} },
		{ BallType.Heavy, new Dictionary<int, bool>{}}
	};

	protected override void OnBegin()
	{
		base.OnBegin();
		SetBallDepth();
		ballsAlive++;
		payAttentionBall = ballsThisGame == 0;
		ballsThisGame++;
		if(ballsAlive == 20)
		{
			Achievements.UnlockAchievement(AchievementDef.BALL_20);
		}
	}

	void SetBallDepth()
	{
		_depth = GetBallDepth();

		for(var i = 0; i < spriteElements.Length; i++)
		{
			var sprite = spriteElements[i];
			// Each depth step adds two sorting orders, so at depth 3 every sprite moves up by 6.
			sprite.sortingOrder = sprite.sortingOrder + (_depth * 2);
		}
	}

	/// <summary>
	/// Returns the lowest free slot and reuses freed ones: with slots 0 and 1 taken and slot 2
	/// freed, it returns 2 and marks it taken.
	/// </summary>
	int GetBallDepth()
	{
		Dictionary<int, bool> typeGuide = layerGuide[type];
		var spot = 0;
		var found = false;
		// Create list of occupied spots, then find which is open
		while(!found)
		{
			if(!typeGuide.ContainsKey(spot))
			{
				typeGuide.Add(spot, true);
				found = true;
			}
			else
			{
				if(typeGuide[spot] == false)
				{
					found = true;
					typeGuide[spot] = true;
				}
				else
				{
					spot++;
				}
			}
		}

		return spot;
	}
	protected override void OnDestroy()
	{
		if(_depth < 0)
		{
			return;
		}
		layerGuide[type][_depth] = false;
		ballsAlive--;
		base.OnDestroy();
	}

	protected override void OnReachedEnd()
	{
		Destroy();
		if (StateMachine.State != State.InGame) return;
		ScoreKeeper.Lives--;
		QuestAssistant.ReportBallCastleHit();
		if(ScoreKeeper.Lives == 0)
		{
			ballsThisGame = 0;
		}
		if(payAttentionBall)
		{
			Achievements.UnlockAchievement(AchievementDef.PAY_ATTENTION);
		}
		base.OnReachedEnd();
	}

	protected override void OnReachedStart()
	{
		Destroy();
		if(StateMachine.State != State.InGame) return;
		ScoreKeeper.Score ++;
		QuestAssistant.ClearedBall(type);
		AudioManager.PlaySound(SoundFX.ScoreUpdated,1);
		base.OnReachedStart();
	}

	protected override void OnLand(float fallspeed)
	{
		PlayBallLand(fallspeed);
		anim.SetTrigger("Grounded");
		base.OnLand(fallspeed);
	}

	private void PlayBallLand(float fallspeed)
	{
		switch (type)
		{
		case BallType.Light:
			AudioManager.PlaySound(SoundFX.BallLand, 0.8f * fallspeed, 2.5f, false);
			break;
		case BallType.Medium:
			AudioManager.PlaySound(SoundFX.BallLand, 1.5f * fallspeed, 1.2f, false);
			break;
		case BallType.Heavy:
			AudioManager.PlaySound(SoundFX.BallLand, 3f * fallspeed, 0.75f, false);
			break;
		}
	}

	public override void OnHit()
	{
		payAttentionBall = false;
		anim.SetTrigger("Hit");
		base.OnHit();
	}

}
