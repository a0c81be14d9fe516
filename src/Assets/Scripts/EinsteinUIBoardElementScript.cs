/*
 * Fills one entry of a board-selection list with the board's number, size, best time, medal icons
 * and unsolved marker. SetBoardContents stores the data and updates the texts and icons.
 * HandleClickedBoard passes the stored board number to the EinsteinUISelectBoardScript that Start
 * found by object name.
 */
using UnityEngine;
using UnityEngine.UI;

public class EinsteinUIBoardElementScript : MonoBehaviour
{
    private EinsteinUISelectBoardScript linkSelectBoardUI;

    public Text linkBoardNumber;
    public Text linkTextBestTime;
    public Text linkTextBoardSize;
    public Text linkTextUnsolved;

    public GameObject linkOneMedal;
    public GameObject linkTwoMedals;
    public GameObject linkThreeMedals;

    public int boardNumber;
    public int bestTimeSeconds;
    public bool hasOngoingMatch;

    void Start()
    {
        this.linkSelectBoardUI = GameObject.Find("EinsteinUISelectBoard").GetComponent<EinsteinUISelectBoardScript>();
    }

    public void SetBoardContents(int boardNumber, int bestTimeSeconds, int numExtraTrophies, bool hasOngoingMatch, int numVars, int numElems)
    {
        this.boardNumber = boardNumber;
        this.bestTimeSeconds = bestTimeSeconds;
        this.hasOngoingMatch = hasOngoingMatch;

        this.linkBoardNumber.text = string.Empty + boardNumber;
        // Only the highest medal icon stays shown: one medal for any recorded time, two with one
        // extra trophy, three with two or more. Example: bestTimeSeconds 95 and numExtraTrophies 1
        // leave only linkTwoMedals active.
        this.linkOneMedal.SetActive(bestTimeSeconds >= 1);
        this.linkTwoMedals.SetActive(numExtraTrophies >= 1);
        this.linkThreeMedals.SetActive(numExtraTrophies >= 2);

        if (this.linkThreeMedals.activeSelf)
        {                     
            this.linkOneMedal.SetActive(false);
            this.linkTwoMedals.SetActive(false);
        }

        if (this.linkTwoMedals.activeSelf)
        {
            this.linkOneMedal.SetActive(false);
        }

        this.linkTextBestTime.text = string.Empty + EinsteinUtil.FormatMinutesSecondsString(bestTimeSeconds);
        // A board with an ongoing match shows the unsolved text instead of its best time, even if
        // it was solved before.
        this.linkTextBestTime.gameObject.SetActive(bestTimeSeconds >= 1 && !hasOngoingMatch);
        this.linkTextUnsolved.gameObject.SetActive(hasOngoingMatch);
        this.linkTextUnsolved.text = EinsteinGameManager.INSTANCE.translationManager.GetBoardUnsolvedText();

        this.linkTextBoardSize.text = numVars + " x " + numElems;
    }

    public void HandleClickedBoard()
    {
        this.linkSelectBoardUI.HandleClickedBoard(this.boardNumber);
    }
}
