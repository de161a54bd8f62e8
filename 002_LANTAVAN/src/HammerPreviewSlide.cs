/*
 * Fills three slots with preview hammers chosen by HammerList on each enable, and lets the player
 * pick one to try. Earlier spawns are destroyed before new ones are made, so slot children do not
 * pile up. Preview records the choice, sets the preview hammer with three uses, hides the slide
 * and restarts the game in the InGame state.
 */
using System.Collections.Generic;
using UnityEngine;
using NorleBex;

public class HammerPreviewSlide : MonoBehaviour
{

    public Transform[] slots;
    private GameObject[] _spawns;
    private List<int> _displayedHammers;

    private void OnEnable()
    {
        _displayedHammers = HammerList.Instance.SelectPreviewHammers();
        Analytics.Event("Slides:Loan:Shown");
        Setup(_displayedHammers);
    }

    public void Setup(List<int> hammers)
    {
        if (_spawns != null)
        {
           for(int i = 0; i < _spawns.Length; i++)
           {
               Destroy(_spawns[i]);
           }
           
        }
        // Fixed at three, so both hammers and slots need at least three entries; index i pairs
        // hammers[i] with slots[i].
        _spawns = new GameObject[3];

        for (int i = 0; i < _spawns.Length; i++)
        {
            SpawnHammer(HammerList.Instance.hammers[hammers[i]], i);
        }

    }

    private void SpawnHammer(GameObject prefab, int slot)
    {
        Transform spawn = slots[slot];
        _spawns[slot] = Instantiate(prefab, spawn.transform.position, spawn.transform.rotation);
        _spawns[slot].transform.parent = spawn.transform;
        // Setting transform.parent keeps the world scale, so local scale is reset to make the
        // model take the slot's scale.
        _spawns[slot].transform.localScale = new Vector3(1, 1, 1);
        SetLayer(_spawns[slot]);
    }

    private void SetLayer(GameObject obj)
    {
        Hammer hammer = obj.GetComponent<Hammer>();
        if (hammer == null) return;
        hammer.SetVisibilityToUI();
    }

    public void Preview(int slot)
    {
        Achievements.UnlockAchievement(7);

        string productId = HammerList.Instance.GetProductId(_displayedHammers[slot]);
        Debug.Log("Selected : " + productId);
        Analytics.Event("Slides:Loan:Chose Hammer " + productId);
        HammerList.Instance.SaveChosenPreviewHammers();
        // _displayedHammers holds hammer indices, so the slot picks the same hammer that was shown
        // in it.
        HammerList.PreviewHammer = _displayedHammers[slot];
        // OfferSlide reads Previews: a value of 1 shows the last-chance text, and its purchase
        // analytics log 4 - Previews.
        HammerList.Previews = 3;
        gameObject.SetActive(false);
        AudioManager.MenuBeep();
        StateMachine.ResetGame(State.InGame);

    }
}
