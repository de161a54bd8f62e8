using UnityEngine;

public class DontDestroy : MonoBehaviour {

	// Use this for initialization
	void Awake () 
    {
        // Keeps this object across scene loads. Each load of a scene that holds it adds another
        // kept copy.
        DontDestroyOnLoad(this);
	}
}
