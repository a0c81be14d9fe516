/*
 * Drives one hint filter button for one element of one variable line. InitializeElem stores the
 * line and element, maps the element to its sprite and sets the icon. A click toggles that
 * element's filter flag in the current match. Update tints the Image from the flag while the
 * pending flag is set.
 */
using UnityEngine;
using UnityEngine.UI;

// Script controlling the corresponding button on the UI which configures hint filters.
public class EinsteinUIMatchHintFilterElem : MonoBehaviour
{
    private EinsteinGameManager einsteinGame;
    private EinsteinUIMatchScript linkUIMatchScript;
    private int varLine;
    private int elemMatchIndex;
    private EinsteinVariableType varType;
    /// <summary>
    /// Set by initialization and by clicks; Update recolors only while it is true.
    /// </summary>
    private bool isPendingUpdateState;

    void Awake ()
    {
        einsteinGame = EinsteinGameManager.INSTANCE;
        // Requires a scene object named "EinsteinUIMatch" carrying EinsteinUIMatchScript.
        linkUIMatchScript = GameObject.Find("EinsteinUIMatch").GetComponent<EinsteinUIMatchScript>();
    }

    void Update ()
    {
        if (!isPendingUpdateState) { return; }
        this.GetComponent<Image>().color = GetColorBasedOnHintFilterState();
    }

    private Color GetColorBasedOnHintFilterState()
    {
        bool isElemEnabled = einsteinGame.currentMatch.IsHintFilterElementEnabled(varLine, elemMatchIndex);
        if (isElemEnabled) { return EinsteinUIMatchScript.COLOR_ELEM_ENABLED; }
        else { return EinsteinUIMatchScript.COLOR_ELEM_DISABLED; }
    }

    public void InitializeElem(int varLine, int elemMatchIndex)
    {
        this.varLine = varLine;
        this.elemMatchIndex = elemMatchIndex;
        varType = einsteinGame.currentMatch.GetVariableOfLine(varLine);
        // The match index is shifted to a sprite id, so the icon follows the match's element
        // mapping rather than the raw index.
        int realSpriteId = EinsteinGameManager.INSTANCE.currentMatch.ShiftElementFromMatchToSprite(varLine, elemMatchIndex);
        this.GetComponent<Image>().sprite = linkUIMatchScript.GetElementIcon(varType, realSpriteId);
        isPendingUpdateState = true;
    }

    public void HandleClickedElem()
    {
        einsteinGame.soundManager.PlayButtonSound();
        // Only the flag is toggled here; the tint follows on the next Update.
        einsteinGame.currentMatch.ToggleHintFilterElementEnabled(varLine, elemMatchIndex);
        isPendingUpdateState = true;
    }
}
