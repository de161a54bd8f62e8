using UnityEngine;

/// <summary>
/// The present spawned by the prize screen for a coin prize. Tapping it opens the prize.
/// </summary>
public class PresentHandler : MonoBehaviour
{
    public PrizeScreen ui;

    public void Setup(PrizeScreen prizeScreen)
    {
        ui = prizeScreen;
    }

    public void OnMouseDown()
    {
        ui.Open();
    }
}
