using UnityEngine;

// Takes the player's touches on the match board: a tap selects the square under it, a drag pans the camera, a pinch or a scroll zooms.
public class EinsteinUIMatchTouchHandler : MonoBehaviour
{
    // Static data.
    private static readonly float MAX_TAP_MOVE_PIXELS = 10f;
    /// <summary>
    /// Orthographic size change per scroll unit.
    /// </summary>
    private static readonly float ZOOM_PER_SCROLL_STEP = 0.5f;
    /// <summary>
    /// Orthographic size change per pixel of change in finger distance.
    /// </summary>
    private static readonly float ZOOM_PER_PINCH_PIXEL = 0.01f;

    // Internal data.
    private EinsteinGameManager einsteinGame;
    private EinsteinUIMatchScript linkUIMatchScript;
    private EinsteinUIMatchCameraZoom linkCameraZoom;
    private bool isTouching;
    private bool isDragging;
    private Vector3 touchStartPos;
    private Vector3 lastTouchPos;
    private float lastPinchDistance;

    void Awake()
    {
        einsteinGame = EinsteinGameManager.INSTANCE;
        linkUIMatchScript = GetComponent<EinsteinUIMatchScript>();
        linkCameraZoom = GetComponent<EinsteinUIMatchCameraZoom>();
    }

    void Update()
    {
        // While a modal panel is showing, input is ignored and any current touch is dropped.
        if (linkUIMatchScript.IsModalPanelShowing())
        {
            isTouching = false;
            return;
        }

        if (Input.mouseScrollDelta.y != 0f)
        {
            // Scroll up zooms in, that is a smaller orthographic size.
            linkCameraZoom.AddDeltaZoomToCamera(-Input.mouseScrollDelta.y * ZOOM_PER_SCROLL_STEP);
        }

        // With two fingers down only the pinch runs, so no tap or drag is tracked.
        if (Input.touchCount == 2)
        {
            UpdatePinch();
            return;
        }
        if (lastPinchDistance > 0f)
        {
            // The pinch ended: what the remaining finger does is no tap nor drag.
            lastPinchDistance = 0f;
            isTouching = false;
        }
        UpdateTouch();
    }

    private void UpdatePinch()
    {
        isTouching = true;
        // On the first pinch frame lastPinchDistance is 0, so only the distance is recorded. Going
        // from 200 to 180 pixels adds 0.2 to the size, which zooms out.
        float pinchDistance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
        if (lastPinchDistance > 0f)
        {
            // Fingers apart zoom in, that is a smaller orthographic size.
            linkCameraZoom.AddDeltaZoomToCamera((lastPinchDistance - pinchDistance) * ZOOM_PER_PINCH_PIXEL);
        }
        lastPinchDistance = pinchDistance;
    }

    public bool IsTouchHappeningRightNow()
    {
        return isTouching;
    }

    private void UpdateTouch()
    {
        // A press that starts over the top or bottom bar is never tracked.
        if (Input.GetMouseButtonDown(0) && !IsOverTopOrBottomBar(Input.mousePosition))
        {
            isTouching = true;
            isDragging = false;
            touchStartPos = Input.mousePosition;
            lastTouchPos = touchStartPos;
        }
        if (!isTouching) { return; }

        Vector3 touchPos = Input.mousePosition;
        // Once the finger has moved more than 10 pixels from the start, the touch stays a drag
        // even if it comes back.
        if ((touchPos - touchStartPos).magnitude > MAX_TAP_MOVE_PIXELS)
        {
            isDragging = true;
        }

        // Near max zoom out the whole board is in view: nothing to pan.
        if (isDragging && !linkCameraZoom.IsNearMaxZoomOut())
        {
            PanCamera(lastTouchPos, touchPos);
        }
        lastTouchPos = touchPos;

        if (Input.GetMouseButtonUp(0))
        {
            isTouching = false;
            // A square is selected only on release, and only when the touch never became a drag.
            if (!isDragging)
            {
                SelectSquareAt(touchPos);
            }
        }
    }

    private bool IsOverTopOrBottomBar(Vector3 screenPos)
    {
        // Fraction of screen height measured from the bottom. With a bottom factor of 0.1 on a
        // 1000-pixel screen, y below 100 is over the bar.
        float heightFactor = screenPos.y / Screen.height;
        return heightFactor > 1f - linkUIMatchScript.GetTopBarHeightFactor() || heightFactor < linkUIMatchScript.GetBottomBarHeightFactor();
    }

    private void PanCamera(Vector3 fromScreenPos, Vector3 toScreenPos)
    {
        // The board follows the finger, so the camera moves the other way.
        Vector3 worldDelta = Camera.main.ScreenToWorldPoint(fromScreenPos) - Camera.main.ScreenToWorldPoint(toScreenPos);
        Vector3 cameraPos = Camera.main.transform.position;
        // The camera stays within the bounds kept by the zoom component.
        float newX = Mathf.Clamp(cameraPos.x + worldDelta.x, linkCameraZoom.cameraMinPosX, linkCameraZoom.cameraMaxPosX);
        float newY = Mathf.Clamp(cameraPos.y + worldDelta.y, linkCameraZoom.cameraMinPosY, linkCameraZoom.cameraMaxPosY);
        Camera.main.transform.position = new Vector3(newX, newY, cameraPos.z);
    }

    private void SelectSquareAt(Vector3 screenPos)
    {
        Vector3 worldPos = Camera.main.ScreenToWorldPoint(screenPos);
        // The same conversion gives the line when the flag is true and the column when it is
        // false.
        int line = einsteinGame.currentMatch.ConvertWorldPosToLineCol(worldPos, true);
        int col = einsteinGame.currentMatch.ConvertWorldPosToLineCol(worldPos, false);
        linkUIMatchScript.MoveGridSelectorTo(line, col);
    }
}
