using UnityEngine;
using UnityEngine.UI;

// Script to control all hint filters pressing them to quickly select or deselect them all.
public class EinsteinUIMatchHintFilterHeaderSelector : MonoBehaviour
{
    private EinsteinGameManager einsteinGame;
    private EinsteinUIMatchScript linkUIMatchScript;
    private int varLine;

    void Awake ()
    {
        einsteinGame = EinsteinGameManager.INSTANCE;
        linkUIMatchScript = GameObject.Find("EinsteinUIMatch").GetComponent<EinsteinUIMatchScript>();
    }

    public void HandleClickedHeader()
    {
        einsteinGame.soundManager.PlayButtonSound();

        // Select all if any one is disabled or deselect all if all are selected already.
        bool allElemsEnabled = true;
        for (int eIndex = 0; eIndex < einsteinGame.currentMatch.numColsElements; eIndex++)
        {
            if (!einsteinGame.currentMatch.hintFilterEnabledElements[varLine, eIndex]) { allElemsEnabled = false; }
        }
        // If any element in the line is disabled, all are enabled; only a fully enabled line gets
        // cleared.
        bool enableThemAll = !allElemsEnabled;

        // Perform selection/deselection.
        for (int eIndex = 0; eIndex < einsteinGame.currentMatch.numColsElements; eIndex++)
        {
            // Writes the filter array directly instead of through ToggleHintFilterElementEnabled,
            // so both rebuild flags below have to be set by hand.
            einsteinGame.currentMatch.hintFilterEnabledElements[varLine, eIndex] = enableThemAll;
        }

        einsteinGame.isPendingRebuildHintFilterPanelPreview = true;
        einsteinGame.currentMatch.isPendingRebuildVisibleHints = true;
    }

    /// <summary>
    /// This must be called before the header is clicked; otherwise varLine stays 0 and the first
    /// line is toggled.
    /// </summary>
    public void InitializeLine(int varLine)
    {
        this.varLine = varLine;
    }
}
