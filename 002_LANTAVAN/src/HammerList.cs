/*
 * A persistent singleton listing every hammer prefab. It maps store product ids to list indices
 * for purchase restores and resolves the active hammer, preferring a preview hammer while Previews
 * is above zero. It raises OnHammerUpdated when the equipped hammer changes or a level loads. It
 * picks three unowned hammers to preview, the first taken from the popular list if one qualifies,
 * and saves the popular picks to disk so none is offered twice.
 */
using UnityEngine;
using System.Collections.Generic;
using LANTAVAN.Server;
using LANTAVAN.Serializer;

public class HammerList : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so the most recently awakened list wins.
	/// </summary>
	static public HammerList Instance = null;
	public GameObject[] hammers;
	public static bool WonHammer;

	public delegate void Notification();
	public static event Notification OnHammerUpdated;

	/// <summary>
	/// Product id to index in hammers; Dictionary.Add throws on a duplicate id.
	/// </summary>
	Dictionary<string, int> _hammerRegister = new Dictionary<string, int>();
	public List <int> popularHammers;
	List<int> _chosenPreviewHammers;

	private List<int> ChosenPreviewHammers
	{
		get
		{
			if(_chosenPreviewHammers == null)
			{
				LoadChosenPreviewHammers();
			}

			return _chosenPreviewHammers;
		}
	}

	/// <summary>
	/// Set by SelectPreviewHammers and read by SaveChosenPreviewHammers, so saving must follow a
	/// selection; before any selection it is 0.
	/// </summary>
	int _selectedPopHammer;

	void Awake()
	{
		Instance = this;
		WonHammer = false;
		DontDestroyOnLoad(this);

		for(int i = 0; i < hammers.Length; i ++)
		{
			Hammer hammer = hammers[i].GetComponent<Hammer>();

			if(hammer == null)
			{
				//We can't be sure of the ids of the hammers
				return;
			}

			_hammerRegister.Add(hammer.productId, i);
		}
	}

	void LoadChosenPreviewHammers()
	{
		if(FileIO.FileExists("ChosenPreviewHammers"))
		{
			byte[] data = FileIO.ReadFromDisk<byte[]>("ChosenPreviewHammers");
			_chosenPreviewHammers = FileIO.Deserialize<List<int>>(data);
		}
		else
		{
			_chosenPreviewHammers = new List<int>();
		}
	}

	public void SaveChosenPreviewHammers()
	{
		// Duplicates are skipped; otherwise the whole list is rewritten to disk.
		if(ChosenPreviewHammers.Contains(_selectedPopHammer))
		{
			return;
		}

		ChosenPreviewHammers.Add(_selectedPopHammer);

		byte[] info = FileIO.SerializeToBytes(ChosenPreviewHammers);

		FileIO.WriteToDisk(info, "ChosenPreviewHammers");
	}

	public List<int> SelectPreviewHammers()
	{
		List<int> unOwned = UnownedHammers();
		List<int> selected = new List<int>();
		HashSet<int> indeces = new HashSet<int>();

		// The indeces.Count < 1 condition stops after one popular hammer that is neither owned nor
		// already chosen, e.g. popular [5, 2] with 5 owned picks 2.
		for(int i = 0; i < popularHammers.Count && indeces.Count < 1; i ++)
		{
			int index = popularHammers[i];

			if(UserAssistant.LocalUser.hammersOwned.Contains(index) || ChosenPreviewHammers.Contains(index))
			{
				continue;
			}

			Debug.Log("Seleceted Popular hammer: " + index);

			_selectedPopHammer = index;

			indeces.Add(index);
			selected.Add(index);
		}

		// Fills up to three distinct random unowned hammers, so callers need at least three
		// unowned ones for this loop to finish.
		while(selected.Count < 3)
		{
			int index = unOwned[Random.Range(0, unOwned.Count)];
			if(!indeces.Contains(index))
			{
				indeces.Add(index);
				selected.Add(index);
			}
		}

		return selected;
	}

	/// <summary>
	/// Unity calls this after each scene load; listeners are told to refresh their hammer.
	/// </summary>
	void OnLevelWasLoaded (int level)
	{
		RefreshHammer();
	}

	public void RefreshHammer()
	{
		if(OnHammerUpdated != null)
		{
			OnHammerUpdated.Invoke();
		}
	}

	public GameObject GetHammer()
	{
		return hammers[Index];
	}

	public static int Index
	{
		get
		{
			// While previews remain, the preview index wins over the equipped one.
			return ((Previews > 0) ? PreviewHammer : (int) UserAssistant.LocalUser.equippedHammer);
		}
		set
		{
			// Equipping a hammer ends any preview before saving it and notifying listeners.
			if(Previews > 0)
			{
				Previews = 0;
			}
			UserAssistant.SetEquippedHammer(value);

			if(OnHammerUpdated != null)
			{
				OnHammerUpdated.Invoke();
			}
		}
	}

	public List<int> UnownedHammers()
	{
		List<int> result = new List<int>();

		for(int i = 0; i < hammers.Length; i ++)
		{
			if(!UserAssistant.LocalUser.hammersOwned.Contains(i))
			{
				result.Add(i);
			}
		}

		return result;
	}

	public static int PreviewHammer { get; set; }
	public static int Previews {get; set;}
	public static bool PreviewingHammer
	{
		get
		{
			return Previews > 0;
		}
	}

	public string GetProductId(int index)
	{
		Hammer hammer = hammers[index].GetComponent<Hammer>();

		return hammer.productId;
	}

	public void RestoreProduct(string id)
	{
		Debug.Log("Trying to restore" + id);

		// Does nothing without loaded user data or for an id not in the register.
		if (UserAssistant.LocalUser == null || UserAssistant.LocalUser.hammersOwned == null)
		{
			return;
		}

		if (!_hammerRegister.ContainsKey(id))
		{
			return;
		}
		UserAssistant.AddHammer(_hammerRegister[id]);

		NorleBex.Analytics.Event("Purchasing:Restored hammer");
	}
}
