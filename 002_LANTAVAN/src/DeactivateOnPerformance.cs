/*
 * Measures the frame rate in fixed intervals while this mesh stays visible, tallies good and bad
 * intervals, and once the evidence is strong enough either keeps the renderer or turns it off,
 * then disables itself. The result is stored in PlayerPrefs together with a count of matching
 * results in a row. After three such results, Start applies the stored verdict at once and skips
 * measuring.
 */
using UnityEngine;

public class DeactivateOnPerformance : MonoBehaviour {
	public float updateInterval = 0.5f;

	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	private float fps; // Current FPS
	private MeshRenderer renderer;
	private bool visibleAtStartOfSample;
	private float samplesGood;
	private float samplesBad;

	private int _performanceChecks = 0;
	private bool _lastPerformanceResult = false;
	
	void Start()
	{
		timeleft = updateInterval;
		renderer = gameObject.GetComponent<MeshRenderer>();

		// Both keys default to 0, so a first run has no checks and a stored result of false.
		_performanceChecks = PlayerPrefs.GetInt("VioletPerformanceChecks");
		_lastPerformanceResult = PlayerPrefs.GetInt("VioletPerfomance") > 0;

		// Three matching results in a row: reuse the stored verdict without writing prefs again.
		if(_performanceChecks >= 3)
		{
			SetState(_lastPerformanceResult, false);
		}
	}
	
	void Update()
	{
		timeleft -= Time.deltaTime;
		// Adds the frame's rate scaled by timeScale; at timeScale 1 with 1/30 s frames each adds
		// 30, so the interval average is 30.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - start new interval
		if( timeleft <= 0f)
		{
			fps = accum/frames;
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;

			bool visible = renderer.isVisible;

			// An interval counts only if the mesh was visible at both its start and its end; 24
			// fps is the cut between good and bad.
			if(visible && visibleAtStartOfSample)
			{
				if(fps < 24)
				{
					samplesBad ++;
				}
				else
				{
					samplesGood ++;
				}
			}

			CheckState();

			visibleAtStartOfSample = visible;
		}
	}

	void SetState(bool visible, bool updatePrefs)
	{
		if(!visible)
		{
			renderer.enabled = false;
		}

		if(updatePrefs)
		{
			// A result different from the last stored one restarts the run count, e.g. checks 2,
			// last true, new false gives 0, then 1.
			if(_lastPerformanceResult != visible && _performanceChecks > 0)
			{
				_performanceChecks = 0;
			}

			_performanceChecks ++;

			PlayerPrefs.SetInt("VioletPerformanceChecks", _performanceChecks);
			PlayerPrefs.SetInt("VioletPerfomance", (visible)? 1 : -1);
		}

		// Disabling the component stops Update, so each verdict is reached at most once per run.
		enabled = false;
	}

	void CheckState()
	{
		if(samplesGood > samplesBad)
		{
			// At least five good samples are needed; the ratio must then exceed 2.5: 5 good and 2
			// bad gives 2.5 and keeps sampling, while 5 and 1 gives 5 and keeps the mesh. With no
			// bad samples the float division gives infinity, which passes.
			if(samplesGood < 5)
			{
				return;
			}

			float ratio = samplesGood/samplesBad;
				
			if(ratio > 2.5f)
			{
				SetState(true, true);
			}
		}
		else
		{
			// Ties land here: 3 good and 3 bad already hides the mesh.
			if(samplesBad < 3)
			{
				return;
			}

			SetState(false, true);
		}
	}
}
