/*
 * Handles press and release for one keypad button whose sibling index is the element it stands
 * for. A press stores its start time. While the button is held, a shared fill image shows progress
 * toward the 0.6 s long-press threshold. Once the threshold is reached, Update sends a synthetic
 * pointer-up, so the action fires without lifting the finger. On release, the index and whether
 * the press was long go to EinsteinUIMatchScript.HandleClickedKeypad.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Controls all buttons below the element grid to set or remove elements quickly in the match grid.
public class EinsteinUIMatchKeypadScript : MonoBehaviour
{
    // Internal data.
    private EinsteinGameManager einsteinGame;
    private EinsteinUIMatchScript linkUIMatchScript;
    private Image linkFillAnimImage;
    private float pressStartTime;
    private bool isPressing;
    /// <summary>
    /// Time of the last synthetic release, used to allow at most one every 0.5 s.
    /// </summary>
    private float lastFakeReleaseTime;
    private readonly float MIN_TIME_TO_LONG_PRESS = 0.6f;

    void Awake()
    {
        einsteinGame = EinsteinGameManager.INSTANCE;
        linkUIMatchScript = GameObject.Find("EinsteinUIMatch").GetComponent<EinsteinUIMatchScript>();
        linkFillAnimImage = GameObject.Find("ImageForFillKeypadAnim").GetComponent<Image>();
    }
    
    void Update ()
    {
        UpdateRefreshFillAnimationIfNeeded();
        UpdateReleaseButtonIfNeeded();
    }

    public void OnKeypadButtonStartPress()
    {
        // Ignore if currentmatch invalid to avoid skipped button up event.
        if (einsteinGame.currentMatch == null || einsteinGame.currentMatch.finished) { return; }

        // Ignore if the result is undefined, so it means that locked element.
        int currentIndex = this.transform.GetSiblingIndex();
        // Buttons beyond the current number of element columns are ignored.
        if (currentIndex >= einsteinGame.currentMatch.numColsElements) { return; }

        // Allow :)
        pressStartTime = Time.realtimeSinceStartup;
        // Release acts only when this is set, so a press ignored above also produces no click.
        isPressing = true;
    }
	
    public void OnKeypadButtonFinishPress()
    {
        // Avoid unfinished.
        if (!isPressing) { return; }
        // Cleared before the handler runs, so the synthetic pointer-up and the real release do not
        // both trigger it.
        isPressing = false;
        linkFillAnimImage.fillAmount = 0f;

        // Execute.
        bool prederteminedLongPress = (Time.realtimeSinceStartup - pressStartTime) >= MIN_TIME_TO_LONG_PRESS;
        int buttonIndex = this.transform.GetSiblingIndex();
        linkUIMatchScript.HandleClickedKeypad(buttonIndex, prederteminedLongPress);
    }

    void UpdateRefreshFillAnimationIfNeeded()
    {
        if (!isPressing) { return; }
        float fillRatio = (Time.realtimeSinceStartup - pressStartTime) / MIN_TIME_TO_LONG_PRESS;
        // Example: 0.3 s held gives 0.5; at or past the threshold it resets to 0, so the fill
        // empties when the long press is reached.
        if (fillRatio < 0f || fillRatio >= 1.0f) { fillRatio = 0f; }
        linkFillAnimImage.fillAmount = fillRatio;
    }

    void UpdateReleaseButtonIfNeeded()
    {
        if (!isPressing) { return; }
        float currTime = Time.realtimeSinceStartup;

        if ((currTime - pressStartTime) < MIN_TIME_TO_LONG_PRESS) { return; }
        if (lastFakeReleaseTime + 0.5f > currTime) { return; }
        lastFakeReleaseTime = currTime;

        PointerEventData eventData = new PointerEventData(EventSystem.current);
        // Dispatches pointer-up to the pointer-up handlers on this GameObject, as a real finger
        // release would.
        ExecuteEvents.Execute(gameObject, eventData, ExecuteEvents.pointerUpHandler);
    }
}
