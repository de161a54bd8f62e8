/*
 * Builds the level backdrop on each load by picking a slope and a world. It creates the world's
 * parallax prefab, the matching hill-tops prefab and the slope, then parents each hill top under
 * its foreground hill. The selection and the scroller are static, so CenterMap and Scroll act on
 * the most recently spawned map. OnDestroy marks later loads as not the first.
 */
using UnityEngine;

public class Map : MonoBehaviour 
{
	public Slope[] slopes;
	public int worlds;

	public GameObject hammer;
	public GameObject castle;

	public static int WorldIndex { get; private set; }
	public static int SlopeIndex { get; private set; }

	private static ParallaxScroller mapScroller;

	private static bool _FirstLoad = true;
	public static bool FirstLoad { get { return _FirstLoad; } }

	public static int LastWorldIndex { get; private set; }

	void Awake () 
	{
		// Nothing spawns on the application's first frame; OnDestroy skips that frame too.
		if (Time.frameCount == 0) { return; }
		SpawnMap ();
	}

	void SelectRandomMap()
	{
		if (FirstLoad && !Settings.CompletedTutorial) 
		{
			SlopeIndex = 1;
		} 
		else 
		{
			SlopeIndex = Random.Range (0, slopes.Length);
		}

		if (FirstLoad) 
		{
			WorldIndex = Random.Range (0, worlds);
		} 
		else 
		{
			// After the first load worlds cycle in order, e.g. with 3 worlds index 2 wraps to 0.
			WorldIndex = (WorldIndex + 1) % worlds;
		}
	}

	void SpawnMap()
	{
		SelectRandomMap ();

		mapScroller = LoadMap();
		mapScroller.Setup(hammer, castle);
	}

	public ParallaxScroller LoadMap()
	{
		string world = string.Format ("World{0}", WorldIndex + 1);

		Debug.Log ("Loading " + world);

		GameObject parallaxMap      = Instantiate (Resources.Load<GameObject> (world));
		ParallaxScroller parallax 	= parallaxMap.GetComponent<ParallaxScroller>();

		// Names are 1-based, e.g. world index 0 with slope S loads World1 and HillS-World1.
		string hillTemplate = string.Format ("Hill{0}-{1}", slopes[SlopeIndex].name, world);

		Debug.Log("Loading " + hillTemplate);

		GameObject hillTops  = Instantiate (Resources.Load<GameObject>(hillTemplate));
		HillTops hills= hillTops.GetComponent<HillTops>();

		Instantiate (slopes[SlopeIndex]);

		// Needs hills.tops to have at least as many entries as foregroundHills.
		for (int i = 0; i < parallax.foregroundHills.Length; i++) 
		{
			parallax.foregroundHills[i].bigHill = hills.tops[i];
			hills.tops[i].transform.parent = parallax.foregroundHills[i].transform;
		}

		return parallax;
	}

	public static void CenterMap(System.Action callback)
	{
		mapScroller.CenterMap(callback);
	}

	public static void Scroll(bool right)
	{
		mapScroller.Scroll(right);
	}

	void OnDestroy()
	{
		if(Time.frameCount == 0)
			return;
		
		LastWorldIndex = WorldIndex;

		if(_FirstLoad)
			_FirstLoad = false;
	}
}
