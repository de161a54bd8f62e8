/*
 * Controls two full-screen images showing the current world's map: a dimming overlay toggled by
 * Display, and a UI overlay with a title that fades in and out during transitions. The static
 * methods work through the one instance stored in Awake, so that object must have woken first.
 * Transitions run as coroutines on that instance and call their callback after half a second of
 * fading.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ScreenOverlay : MonoBehaviour
{
    static ScreenOverlay _instance;
    private Image overlay;
    public Sprite[] maps;
    public Image uiOverlay;
    public GameObject title;
    Animator anim;
    void Awake()
    {
        _instance = this;
        overlay = GetComponent<Image>();
        anim = title.GetComponent<Animator>();
    }
    void Start()
    {
        // World indices beyond the sprite array use the nearest end sprite; for example, index 7
        // with four maps shows the fourth.
        overlay.sprite = maps[Mathf.Clamp(Map.WorldIndex, 0, maps.Length - 1)];
        uiOverlay.sprite = maps[Mathf.Clamp(Map.WorldIndex, 0, maps.Length - 1)];
    }
    public static void Display(bool show, float opacity = 0.5F)
    {
        _instance.overlay.color = new Color(1, 1, 1, opacity);
        _instance.overlay.enabled = show;
    }
    private IEnumerator _TransitionIn(System.Action callback)
    {
        uiOverlay.enabled = true;
        title.SetActive(true);
        const float time = 0.5f;
        float startTime = Time.time;
        float p = 0;
        while (p < 1f)
        {
            // Alpha follows elapsed time, not frames: at 0.25 s, p is 0.5 and alpha is 0.5. The
            // loop ends on the first frame at or past 0.5 s.
            p = Mathf.Clamp01((Time.time - startTime) / time);
            uiOverlay.color = new Color(1, 1, 1, Mathf.Lerp(0, 1, p));
            yield return null;
        }
        // The overlay and title stay visible after this; TransitionOut hides them.
        if (callback != null) callback();
    }
    public static void TransitionOut(int start, int end, System.Action callback)
    {
        _instance.StartCoroutine(_instance._TransitionOut(start, end, callback));
    }

    public static void TransitionIn(System.Action callback)
    {
        _instance.StartCoroutine(_instance._TransitionIn(callback));
    }
    private IEnumerator _TransitionOut(int start, int end, System.Action callback)
    {
        // The destination map is shown before the fade starts, and the title's Exit animation
        // plays alongside it.
        uiOverlay.sprite = maps[end];
        uiOverlay.enabled = true;
        title.SetActive(true);
        anim.SetTrigger("Exit");
        const float time = 0.5f;
        float startTime = Time.time;
        float p = 0;
        while (p < 1f)
        {
            p = Mathf.Clamp01((Time.time - startTime) / time);
            var a = Mathf.Lerp(1, 0, p);
            uiOverlay.color = new Color(1, 1, 1, a);
            yield return null;
        }
        title.SetActive(false);
        uiOverlay.enabled = false;
        if (callback != null) callback();
    }
}
