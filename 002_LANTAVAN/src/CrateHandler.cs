/*
 * Coordinates the three crates with the camera and the prize screen. Setup zooms the 3D camera out
 * and turns it on. ChoseCrate plays the matching choose animation, zooms in, updates the prize
 * text and unlocks the chosen crate after half a second. Open passes the opening on to the prize
 * screen.
 */
using UnityEngine;

public class CrateHandler : MonoBehaviour {

    public Animator animator;

    public PrizeScreen ui;

    public Crate[] crates;

    private int crateChosen;

    public void Setup(PrizeScreen prizeScreen)
    {
        ui = prizeScreen;
        Cam3D.Zoom(false);
        Cam3D.SetCamera(true);
    }
    public void ChoseCrate(int crate)
    {
        switch (crate)
        {
            case 0:
                animator.SetTrigger("ChooseLeft");
                break;
            case 1:
                animator.SetTrigger("ChooseMid");
                break;
            case 2:
                animator.SetTrigger("ChooseRight");
                break;
        }

        Cam3D.Zoom(true);
        ui.UpdateText();
        crateChosen = crate;
        AudioManager.PlaySound(SoundFX.Button,1);
        Coroutiner.WaitTimeThenAction(() => crates[crateChosen].Locked = false, 0.5f);
    }

    public void Open()
    {
        ui.Open();
    }
}
