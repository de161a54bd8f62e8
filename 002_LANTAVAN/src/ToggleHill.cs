using UnityEngine;

/// <summary>
/// Visual representation in the map scene of trying something harder.
/// Goal is a question of aesthetics and pride.
/// </summary>
public class ToggleHill : MonoBehaviour {

    //The small hill is part of the background image.
    public SpriteRenderer smallHill;
    //This part is just the half-invisible little guys and girls.
    public GameObject smallHillElements;
    //The hill that is globeish.
    public GameObject bigHill;

    /// <summary>
    /// Toggles between the orange/for the hard levels, and the green/for the normal.
    /// Set before loading the map scene. Eh, whatever, I can't be bothered to design this very well.
    /// </summary>
    /// <param name="toHigher">If set to <c>true</c> to higher.</param>
    public void Toggle(bool toHigher)
    {
        smallHillElements.SetActive(!toHigher);
        smallHill.enabled = !toHigher;

        bigHill.SetActive(toHigher);
    }

}
