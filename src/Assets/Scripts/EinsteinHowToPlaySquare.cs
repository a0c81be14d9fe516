/*
 * Animates one square of the how-to-play grid: coroutines fade its child images in or out, and its
 * own background image is briefly tinted green to draw the eye. The page script first sets each
 * element's starting state with SetInitialVisibilityOfElement, then calls HideElementByIndex or
 * ShowBigElement, followed by FlashBackgroundToCallAttention. Fades change only the alpha of a
 * white tint, so each sprite's own colors show unaltered.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EinsteinHowToPlaySquare : MonoBehaviour
{
    public static readonly Color COLOR_ELEM_ENABLED = Color.white;
    public static readonly Color COLOR_ELEM_DISABLED = new Color(1f, 1f, 1f, 0f);

    private EinsteinGameManager einsteinGame;
    private EinsteinVariableType varType;
    private float lastStateChangedTime;
    private readonly float ELEM_ANIM_TIME_SECS = 0.8f;
    private readonly float POS_ICON_Z = -0.1f;

    void Awake()
    {
        einsteinGame = EinsteinGameManager.INSTANCE;
    }

    public void SetInitialVisibilityOfElement(int elemIndex, bool isShown)
    {
        // Sets the state at once with no fade, so a replayed page starts from the same look each
        // time; a hidden element is also deactivated.
        transform.GetChild(elemIndex).GetComponent<Image>().color = (isShown ? Color.white : new Color(1, 1, 1, 0));
        transform.GetChild(elemIndex).gameObject.SetActive(isShown);
    }

    public void HideElementByIndex(int elemIndex)
    {
        StartCoroutine(FadeOutElement(transform.GetChild(elemIndex).gameObject));
    }

    public void ShowBigElement()
    {
        // Child 3 is the element faded in here, whatever element index the calling step carries.
        StartCoroutine(FadeInElement(transform.GetChild(3).gameObject));
    }

    // Flash the background, so the player knows what element just changed.
    public void FlashBackgroundToCallAttention()
    {
        StartCoroutine(AnimQuickFlashBkg());
    }

    IEnumerator AnimQuickFlashBkg()
    {
        GetComponent<Image>().color = new Color(0.5f, 1.0f, 0.6f, 1.0f);
        yield return new WaitForSeconds(0.55f);
        GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    }

    // Coroutine for progressive fade
    IEnumerator FadeInElement(GameObject refObj)
    {        
        // Forcing alpha to 0 first makes the fade start from hidden, whatever state the element
        // was left in.
        refObj.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        refObj.SetActive(true);
        
        yield return new WaitForSeconds(0.05f);

        while (refObj.GetComponent<Image>().color.a < 0.99f)
        {
            // Alpha grows by one per second of frame time, so going from 0 to 0.99 takes about one
            // second; the clamp keeps the value within 0 to 1.
            float newAlpha = Mathf.Clamp(refObj.GetComponent<Image>().color.a + 1f * Time.deltaTime, 0f, 1f);
            refObj.GetComponent<Image>().color = new Color(1, 1, 1, newAlpha);
            yield return null;
        }
    }

    // Coroutine for progressive fade
    IEnumerator FadeOutElement(GameObject refObj)
    {
        refObj.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        refObj.SetActive(true);

        yield return new WaitForSeconds(0.05f);

        while (refObj.GetComponent<Image>().color.a > 0.01f)
        {
            float newAlpha = Mathf.Clamp(refObj.GetComponent<Image>().color.a - 1f * Time.deltaTime, 0f, 1f);
            refObj.GetComponent<Image>().color = new Color(1, 1, 1, newAlpha);
            yield return null;
        }
        // Deactivating at the end leaves the element in the same hidden state that
        // SetInitialVisibilityOfElement produces.
        refObj.SetActive(false);
    }
}
