/*
 * Runs the how-to-play screen as a series of pages; pressing Next first plays the current page's
 * animation on its grid squares and only then advances. BuildAnimStepsForCurrentPage is the single
 * table of steps for each page index. The same steps drive both the animation and
 * ResetStateOfElementsOfCurrentPage, which puts a page's elements in their pre-animation state
 * when the page is entered. isAnimatingChangePage blocks both page buttons while the animation
 * coroutine runs. After the last page's animation, the screen loads the main menu 3.5 seconds
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EinsteinUIHowToPlayScript : MonoBehaviour
{
    private EinsteinGameManager einsteinGame;
    public GameObject linkButtonPagePrev;
    public GameObject linkButtonPageNext;
    public GameObject[] linkPages;
    public int currentPageIndex;

    private bool isAnimatingChangePage;

    void Start()
    {
        this.einsteinGame = EinsteinGameManager.INSTANCE;      
        einsteinGame.InitializeOnScreenStart();

        RefreshNextPrevPageButtonVisibility();
        // Every page starts inactive, whatever the scene had active, so exactly one page is
        // visible once ShowCurrentPage runs.
        foreach (GameObject curPage in linkPages)
        {
            curPage.SetActive(false);
        }
        ShowCurrentPage();

        einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.SCREEN_HOW_TO_PLAY);
        einsteinGame.translationManager.RunTranslationOnCurrentScreen();
        einsteinGame.adsManager.bannerVisibleByScreenFlow = false;
    }

    void RefreshNextPrevPageButtonVisibility()
    {
        // Previous is hidden on the first page, so the index cannot go below zero. Next stays
        // available on every page, because on the last page it plays the animation and then leaves
        // the screen.
        linkButtonPagePrev.SetActive(currentPageIndex >= 1);
        linkButtonPageNext.SetActive(true);                    
    }

    public void HandleClickedReturnToMainMenu()
    {
        einsteinGame.soundManager.PlayButtonSound();
        SceneManager.LoadScene("SceneMainMenu");
    }

    public void HandleClickedPagePrev()
    {
        if (isAnimatingChangePage)
        {
            return;
        }

        einsteinGame.soundManager.PlayButtonSound();

        // Make it visible again
        linkButtonPageNext.SetActive(true);

        // Move to the previous one
        linkPages[currentPageIndex].SetActive(false);
        // The page being returned to was left in its post-animation state, which is why its
        // elements are reset below.
        currentPageIndex--;
        ShowCurrentPage();

        // Init state of elements
        ResetStateOfElementsOfCurrentPage();

        RefreshNextPrevPageButtonVisibility();
    }

    void ShowCurrentPage()
    {
        linkPages[currentPageIndex].SetActive(true);

        // All seven language titles are hidden first, then the child named "TextTop_" plus the
        // SelectedLanguage enum name is shown. A language with no matching child makes
        // Transform.Find return null, and that line throws.
        linkPages[currentPageIndex].transform.Find("TextTop_EN").gameObject.SetActive(false);
        linkPages[currentPageIndex].transform.Find("TextTop_PT").gameObject.SetActive(false);
        linkPages[currentPageIndex].transform.Find("TextTop_ES").gameObject.SetActive(false);
        linkPages[currentPageIndex].transform.Find("TextTop_FR").gameObject.SetActive(false);
        linkPages[currentPageIndex].transform.Find("TextTop_NL").gameObject.SetActive(false);
        linkPages[currentPageIndex].transform.Find("TextTop_RU").gameObject.SetActive(false);
        linkPages[currentPageIndex].transform.Find("TextTop_DE").gameObject.SetActive(false);

        // Show proper language
        linkPages[currentPageIndex].transform.Find("TextTop_" + einsteinGame.SelectedLanguage.ToString()).gameObject.SetActive(true);
    }

    public void HandleClickedPageNext()
    {
        if (isAnimatingChangePage)
        {
            return;
        }

        einsteinGame.soundManager.PlayButtonSound();

        StartCoroutine(StartCurrentPageAnimationAndMoveToNextPage());
    }

    IEnumerator StartCurrentPageAnimationAndMoveToNextPage()
    {
        isAnimatingChangePage = true;
        linkButtonPageNext.SetActive(false);

        List<EinsteinHowToPlayAnimStep> currentAnimSteps = BuildAnimStepsForCurrentPage();
        for (int a = 0; a < currentAnimSteps.Count; a++)
        {
            ExecuteAnimStep(currentAnimSteps[a]);
            // Each step is followed by its own delay, so a 0.01 second step lets the next one
            // start almost together with it. Example: page 2's single 0.7 second step plus the 0.7
            // and 0.3 second pauses below gives 1.7 seconds before the page changes; page 0 has no
            // steps and changes after 0.3 seconds.
            yield return new WaitForSeconds(currentAnimSteps[a].animStepDelay);
        }

        // Wait a bit before showing next page
        if (currentAnimSteps.Count >= 1)
        {
            yield return new WaitForSeconds(0.7f);
        }
        yield return new WaitForSeconds(0.3f);

        MoveToNextPage();
    }

    void ExecuteAnimStep(EinsteinHowToPlayAnimStep animStep)
    {
        EinsteinHowToPlaySquare curSquare = GetCurrentPageSquare(animStep.squareIndex);

        if (animStep.isFadeIn)
        {
            // Fade-in always uses child 3, and every fade-in entry in the table lists element
            // index 3, which ResetStateOfElementOfAnimStep relies on to hide that same child.
            curSquare.ShowBigElement();
        }
        else
        {
            curSquare.HideElementByIndex(animStep.elementIndex);
        }

        curSquare.FlashBackgroundToCallAttention();
    }

    EinsteinHowToPlaySquare GetCurrentPageSquare(int squareIndex)
    {
        GameObject curPage = linkPages[currentPageIndex];
        // The page needs a child named ContainerForGrid whose children are the squares, in index
        // order.
        return curPage.transform.Find("ContainerForGrid").GetChild(squareIndex).GetComponent<EinsteinHowToPlaySquare>();
    }

    List<EinsteinHowToPlayAnimStep> BuildAnimStepsForCurrentPage()
    {
        List<EinsteinHowToPlayAnimStep> result = new List<EinsteinHowToPlayAnimStep>();

        // Steps are keyed by page index, so reordering linkPages means changing these cases; pages
        // 0 and 5, and any index beyond 6, get no steps.
        switch (currentPageIndex)
        {
            case 0:
                // nothing / intro
                break;

            case 1:
                result.Add(new EinsteinHowToPlayAnimStep(4, 0, false));
                result.Add(new EinsteinHowToPlayAnimStep(4, 2, false));
                // Example, page 1: elements 0 and 2 of square 4 fade out, then element 1 fades out
                // with a 0.01 delay, so element 3 fades in almost with it; element 1 is then
                // cleared from squares 3 and 5.
                result.Add(new EinsteinHowToPlayAnimStep(4, 1, false, 0.01f));
                result.Add(new EinsteinHowToPlayAnimStep(4, 3, true));

                result.Add(new EinsteinHowToPlayAnimStep(3, 1, false));
                result.Add(new EinsteinHowToPlayAnimStep(5, 1, false));
                break;

            case 2:
                result.Add(new EinsteinHowToPlayAnimStep(8, 1, false));
                break;

            case 3:
                result.Add(new EinsteinHowToPlayAnimStep(7, 0, false));
                break;

            case 4:
                result.Add(new EinsteinHowToPlayAnimStep(7, 2, false));
                result.Add(new EinsteinHowToPlayAnimStep(7, 1, false, 0.01f));
                result.Add(new EinsteinHowToPlayAnimStep(7, 3, true));

                result.Add(new EinsteinHowToPlayAnimStep(6, 1, false));
                break;

            case 5:
                // nothing
                break;

            case 6:
                result.Add(new EinsteinHowToPlayAnimStep(8, 2, false));
                result.Add(new EinsteinHowToPlayAnimStep(8, 0, false, 0.01f));
                result.Add(new EinsteinHowToPlayAnimStep(8, 3, true));

                result.Add(new EinsteinHowToPlayAnimStep(6, 0, false));
                result.Add(new EinsteinHowToPlayAnimStep(6, 2, false, 0.01f));
                result.Add(new EinsteinHowToPlayAnimStep(6, 3, true));

                result.Add(new EinsteinHowToPlayAnimStep(3, 0, false));
                result.Add(new EinsteinHowToPlayAnimStep(3, 2, false, 0.01f));
                result.Add(new EinsteinHowToPlayAnimStep(3, 3, true));

                result.Add(new EinsteinHowToPlayAnimStep(5, 2, false));
                result.Add(new EinsteinHowToPlayAnimStep(5, 0, false, 0.01f));
                result.Add(new EinsteinHowToPlayAnimStep(5, 3, true));
                break;
        }

        return result;
    }

    void MoveToNextPage()
    {
        // Disable animating flag
        isAnimatingChangePage = false;

        // Special Event: Move to next scene after the last page, and stay for a while.
        if (currentPageIndex >= linkPages.Length - 1)
        {
            StartCoroutine(ReturnToMainMenuAfterDelay());
            return;
        }

        // Make it visible again
        linkButtonPageNext.SetActive(true);

        // Move to the next one
        linkPages[currentPageIndex].SetActive(false);
        currentPageIndex++;

        ShowCurrentPage();

        // Reaching page 4 or later records that the tutorial was seen, even if the player leaves
        // before the end.
        if (currentPageIndex >= 4)
        {
            einsteinGame.prefsManager.SetHasSeenHowToPlay();
        }

        // Init state of elements
        ResetStateOfElementsOfCurrentPage();

        RefreshNextPrevPageButtonVisibility();
    }

    IEnumerator ReturnToMainMenuAfterDelay()
    {
        yield return new WaitForSeconds(3.5f);

        // Checked again after the wait, because Previous stays usable meanwhile and the player may
        // have left the last page.
        if (currentPageIndex >= linkPages.Length - 1)
        {
            this.HandleClickedReturnToMainMenu();
        }
    }

    void ResetStateOfElementsOfCurrentPage()
    {
        List<EinsteinHowToPlayAnimStep> currentAnimSteps = BuildAnimStepsForCurrentPage();
        for (int a = 0; a < currentAnimSteps.Count; a++)
        {
            ResetStateOfElementOfAnimStep(currentAnimSteps[a]);
        }
    }

    void ResetStateOfElementOfAnimStep(EinsteinHowToPlayAnimStep animStep)
    {
        EinsteinHowToPlaySquare curSquare = GetCurrentPageSquare(animStep.squareIndex);
        // Elements the page will fade out start visible, and the one it will fade in starts
        // hidden.
        curSquare.SetInitialVisibilityOfElement(animStep.elementIndex, !animStep.isFadeIn); // Inverse
    }

    void Update()
    {
        UpdateCheckBackKey();
    }

    // Also check 'back' button on Android
    void UpdateCheckBackKey()
    {
        // Unlike HandleClickedReturnToMainMenu, this plays no button sound and is not blocked
        // while a page animation runs.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("SceneMainMenu");
        }
    }
}
