/*
 * Shows castle damage as the player's lives drop, one flag and one damage state per lost life. The
 * lives value passed by ScoreKeeper is used directly as an index into flags, castleStates and
 * castleSounds; values past the flag count are ignored. At 0 the castle collapses and the game
 * moves to the highscore or game-over state. Rebuild lets the castle rise from rubble once.
 */
using UnityEngine;

public class Castle : MonoBehaviour
{
	public GameObject[] flags;
	public GameObject castle;
	public GameObject[] castleStates;
	public ParticleSystem rubbleDrop;
	public ParticleSystem rubbleFling;
	public GameObject[] flagParticles;
	public SpriteRenderer[] flagSprites;
	public SpriteRenderer[] flagPoleSprites;
	private bool raised = false;
	/// <summary>
	/// Indexed by damage state, so state 0, the final collapse, plays CastleHit3.
	/// </summary>
	private SoundFX[] castleSounds = new[] {SoundFX.CastleHit3, SoundFX.CastleHit2, SoundFX.CastleHit1};

	public Animator doorAnimator;

	private float firstFlagFallTime;


	void Start()
	{
		ScoreKeeper.OnLivesUpdated += UpdateDamageState;
		StartCoroutine(StaggerFlags());
	}

	System.Collections.IEnumerator StaggerFlags()
	{
		// Hides all flags first, then shows them one at a time with a random 0.05–0.1 s gap.
		for (int i = 0; i < flags.Length; i++)
		{
			flags[i].SetActive(false);
		}
		for (int i = 0; i < flags.Length; i++)
		{
			flags[i].SetActive(true);
			yield return new WaitForSeconds(Random.Range(.05f,.1f));
		}
	}

	void OnDestroy()
	{
		ScoreKeeper.OnLivesUpdated -= UpdateDamageState;
	}

	void UpdateDamageState(int flag)
	{
		if (flag >= flags.Length)
		{
			return;
		}
		
		DamageCastle(flag);
		RemoveFlag(flag);
		// Lives reaching 0 ends the game after the last flag and collapse effects start.
		if (flag == 0)
		{
			EndGame();
		}
	}
	
	void RemoveFlag(int flag)
	{
		flagParticles[flag].SetActive(true);
		// Losing the third flag records a time; losing the last one within 2 seconds of that
		// unlocks an achievement.
		if (flag == 2)
			firstFlagFallTime = Time.time;
		if (flag == 0 && (Time.time - firstFlagFallTime) < 2)
			Achievements.UnlockAchievement(GameCenterAchievement.weirdErrorMessage);
		// Raises the falling flag and pole sorting order so they draw over the castle.
		flagSprites[flag].sortingOrder = 5;
		flagPoleSprites[flag].sortingOrder = 5;
		StartCoroutine(FlingFlag(flags[flag]));
		AudioManager.PlaySound(SoundFX.FlagRemove, 1, Random.Range(.5f, 1.5f), false);

	}

	void DamageCastle(int state)
	{
		Debug.Log("state: " + state);
		castleStates[state].SetActive(true);
		AudioManager.PlaySound(castleSounds[state], 1f);
		rubbleDrop.Emit(10);
		if (state == 0)
		{
			// The final state hides the intact castle and the earlier damage states, with a larger
			// shake and flung rubble.
			castle.SetActive(false);
			castleStates[2].SetActive(false);
			castleStates[1].SetActive(false);
			rubbleFling.Emit(10);
			MainCamera.Shake(.5f);
		}
		else
		{
			MainCamera.Shake(.15f);
		}
	}

	void EndGame()
	{
		AnalyticCache.SavedInts.Increment("GamesPlayed");
		if (ScoreKeeper.Score > ScoreKeeper.Highscore)
		{
			// Both outcomes wait 0.6 s before loading the next state.
			System.Action<System.Action> delay = action => Coroutiner.WaitTimeThenAction(action, 0.6f);
			StateMachine.LoadState(State.Highscore, null, delay);
		}
		else
		{
			System.Action<System.Action> delay = action => Coroutiner.WaitTimeThenAction(action, 0.6f);
			StateMachine.LoadState(State.GameOver, null, delay);
		}
	}


	public void Rebuild()
	{
		// The raised flag makes any later call do nothing.
		if (raised)
		{
			return;
		}
		
		MainCamera.Shake(.5f);
		castleStates[0].GetComponent<Animator>().SetTrigger("Raise");
		raised = true;
		
		// After 0.25 s, swaps the collapsed state back for the intact castle.
		Coroutiner.WaitTimeThenAction(() =>
		{
			castleStates[0].SetActive(false);
			castle.SetActive(true);
		}, .25f);
	}

	System.Collections.IEnumerator FlingFlag(GameObject flag)
	{
		Rigidbody2D body = flag.GetComponent<Rigidbody2D>();
		// Turns the flag into a dynamic body and kicks it up and left with spin, then disables it
		// once it falls below y = -10.
		body.isKinematic = false;
		body.AddTorque(80f);
		body.AddForce(new Vector2(-40, 200f));

		while (flag.transform.position.y > -10)
		{
			yield return null;
		}
		flag.SetActive(false);
	}
}
