/*
 * Smoothly animates the main orthographic camera's size toward a target zoom and keeps the
 * camera's position inside drag limits. Those limits come from the match grid size, the screen
 * aspect ratio and the fractions of screen height covered by the top and bottom UI bars. Start
 * snaps the size to the default and defers setup by 0.05 s. The deferred setup computes the limits
 * and centers the board between the bars, then repeats the centering 0.2 s later. Zoom requests
 * only set a clamped target. LateUpdate steps the real size toward it and recomputes and reapplies
 * the drag limits on every frame where the size changed.
 */
using UnityEngine;

// Controls camera zoom and drag applied when we are in match mode.
public class EinsteinUIMatchCameraZoom : MonoBehaviour
{
    // Static data.
    private static readonly float CAMERA_SMOOTH_SPEED = 20f;
    /// <summary>
    /// Starting orthographic size; Start also uses it as the target, so the first LateUpdate has
    /// nothing to animate.
    /// </summary>
    private readonly float DEFAULT_INITIAL_ORTO_SIZE = 5f;

    // Internal data.
    private EinsteinGameManager einsteinGame;
    private EinsteinUIMatchScript linkUIMatchScript;
    private GameObject linkCanvas;
    /// <summary>
    /// Target orthographic size that LateUpdate moves the real size toward; apart from Start, it is
    /// written only through SetCameraTargetZoomToValue, which clamps it.
    /// </summary>
    private float cameraTargetOrthoZooom = 1f;

    // Inspector data.
    public float boardMaxZoomOut;
    public float boardMinZoomIn;
    /// <summary>
    /// Limits for the camera center, recomputed by UpdateMaxMinDragBoundaries on every zoom change,
    /// so inspector values do not persist.
    /// </summary>
    public float cameraMinPosX;
    public float cameraMaxPosX;
    public float cameraMinPosY;
    public float cameraMaxPosY;

    void Awake ()
    {
        // Needs EinsteinUIMatchScript on the same GameObject and a scene object named "Canvas".
        linkUIMatchScript = this.GetComponent<EinsteinUIMatchScript>();
        linkCanvas = GameObject.Find("Canvas");
    }
	
    void LateUpdate()
    {
        UpdateMoveCameraTowardsTarget();
    }

    void Start()
    {
        // Initialize default values.
        einsteinGame = EinsteinGameManager.INSTANCE;
        cameraTargetOrthoZooom = DEFAULT_INITIAL_ORTO_SIZE;
        Camera.main.orthographicSize = DEFAULT_INITIAL_ORTO_SIZE;

        // Prepare a pending correction and a second one since we need ui anchors to be aplied firstly.
        Invoke("InitializeDelayed", 0.05f);
    }

    /// <summary>
    /// Drag limits are computed first at the default size; centering then sets the target to full
    /// zoom out, and the repeat 0.2 s later uses the bar sizes after layout.
    /// </summary>
    private void InitializeDelayed ()
    {
        // Update drag restrictions.
        UpdateMaxMinDragBoundaries();

        // Update camera.
        AdjustCenterCameraAvoidingTopAndBottomBars();
        Invoke("AdjustCenterCameraAvoidingTopAndBottomBars", 0.2f);
    }

    private void UpdateMaxMinDragBoundaries()
    {
        // Left right depends on num cols.
        float screenAspectRatio = (1.0f * Screen.width) / (1.0f * Screen.height);
        // The board's half width is numCols*0.5 world units plus a 15% margin, and the camera's
        // half width is orthoSize*aspect. Example: 5 columns, size 5, aspect 0.5 gives min
        // -2.875+2.5 = -0.375 and max 0.375.
        cameraMinPosX = -(einsteinGame.currentMatch.numColsElements * 0.5f) * 1.15f + Camera.main.orthographicSize * screenAspectRatio;
        cameraMaxPosX = +(einsteinGame.currentMatch.numColsElements * 0.5f) * 1.15f - Camera.main.orthographicSize * screenAspectRatio;

        // Top bottom depends on current zoom configuration.
        float topBarBlockedWorldArea = linkUIMatchScript.GetTopBarHeightFactor() * (2f * Camera.main.orthographicSize);
        float bottomBarBlockedWorldArea = linkUIMatchScript.GetBottomBarHeightFactor() * (2f * Camera.main.orthographicSize);
        cameraMinPosY = -einsteinGame.currentMatch.numLinesVars * 0.5f * 1.08f + Camera.main.orthographicSize - bottomBarBlockedWorldArea;
        cameraMaxPosY =  einsteinGame.currentMatch.numLinesVars * 0.5f * 1.15f - Camera.main.orthographicSize + topBarBlockedWorldArea;

        // Avoid incorrect cases.
        if (cameraMinPosX > cameraMaxPosX) { cameraMinPosX = (cameraMinPosX + cameraMaxPosX)/2; cameraMaxPosX = cameraMinPosX; }        
        if (cameraMinPosY > cameraMaxPosY) { cameraMinPosY = (cameraMinPosY + cameraMaxPosY)/2; cameraMaxPosY = cameraMinPosY; }
        // Clamps at once, so a zoom change never leaves the camera outside the new limits.
        float clampedX = Mathf.Clamp(Camera.main.transform.position.x, cameraMinPosX, cameraMaxPosX);
        float clampedY = Mathf.Clamp(Camera.main.transform.position.y, cameraMinPosY, cameraMaxPosY);
        Camera.main.transform.position = new Vector3(clampedX, clampedY, Camera.main.transform.position.z);
    }

    /// <summary>
    /// Called by name through Invoke, so renaming it breaks the delayed call. It sets x to 0 and
    /// shifts y so the board sits centered in the space between the bars.
    /// </summary>
    void AdjustCenterCameraAvoidingTopAndBottomBars()
    {
        Vector3[] refParentCorners = new Vector3[4];
        linkCanvas.GetComponent<RectTransform>().GetWorldCorners(refParentCorners);

        // Proper distance calculation.
        float topBarHeightFactor = linkUIMatchScript.GetTopBarHeightFactor();
        float bottomBarHeightFactor = linkUIMatchScript.GetBottomBarHeightFactor();
        RecalculateMaxMinZoom(topBarHeightFactor, bottomBarHeightFactor);
        SetCameraTargetZoomToValue(boardMaxZoomOut);
        // Shifts up by half the top bar and down by 55% of the bottom bar, scaled by the current
        // view height rather than the new target. Example: top 0.1, bottom 0.2, size 5 gives
        // (0.05-0.11)*10 = -0.6.
        float topEmptyHalfPercentUp = topBarHeightFactor * 0.5f;
        float bottomEmptyHalfPercentDown = -bottomBarHeightFactor * 0.55f;        
        float camDeltaPixelY = (topEmptyHalfPercentUp + bottomEmptyHalfPercentDown) * (2f * Camera.main.orthographicSize);

        // Apply final repositioning.        
        Camera.main.transform.position = new Vector3(0f, camDeltaPixelY, Camera.main.transform.position.z);
    }
    
    // Use this to recalculate it after changing num cols or similar elements in current match.
    public void RecalculateMaxMinZoom ()
    {
        float topBarHeightFactor = linkUIMatchScript.GetTopBarHeightFactor();
        float bottomBarHeightFactor = linkUIMatchScript.GetBottomBarHeightFactor();
        RecalculateMaxMinZoom(topBarHeightFactor, bottomBarHeightFactor);
        UpdateMaxMinDragBoundaries();
    }

    private void RecalculateMaxMinZoom (float blockedTopAreaFactor, float blockedBottomAreaFactor)
    {
        // Fraction of the screen height left free for the board between the two bars.
        float availableScreenFactor = 1f - (blockedTopAreaFactor + blockedBottomAreaFactor);
        float screenAspectRatio = (float) Screen.width / (float) Screen.height;
        // Fitting all columns needs numCols*0.5/aspect plus 5%; fitting lines needs
        // (numLines+1)/(2*free fraction) plus 10%. Example: 6 lines with 0.7 free gives 5.5, and 5
        // columns at aspect 0.5 gives 5.25, so max zoom out is 5.5.
        float boardMaxZoomByCols = (einsteinGame.currentMatch.numColsElements * 0.5f / screenAspectRatio) * 1.05f;
        float boardMaxZoomInByLines = ((einsteinGame.currentMatch.numLinesVars + 1)/(availableScreenFactor * 2f)) * 1.10f;

        // Max zoom out is floored at 3 so the Clamp range stays valid; a board small enough to
        // need less stays locked at size 3.
        boardMinZoomIn = 3f;
        boardMaxZoomOut = System.Math.Max(boardMaxZoomInByLines, boardMaxZoomByCols);
        if (boardMaxZoomOut < boardMinZoomIn) { boardMaxZoomOut = boardMinZoomIn; }
    }

    public void SetCameraTargetZoomToValue(float newZoom)
    {
        // Clamp first.
        float clampedZoom = Mathf.Clamp(newZoom, boardMinZoomIn, boardMaxZoomOut);

        // Update animation effect.
        cameraTargetOrthoZooom = clampedZoom;
    }

    /// <summary>
    /// Adds to the target rather than the current size, so quick repeated inputs accumulate even
    /// mid-animation.
    /// </summary>
    public void AddDeltaZoomToCamera(float addDelta)
    {        
        SetCameraTargetZoomToValue(cameraTargetOrthoZooom + addDelta);
    }

    private void UpdateMoveCameraTowardsTarget()
    {
        float oldCameraZoom = Camera.main.orthographicSize;

        // Moves at most 20 units per second; when the size is already at the target, the limits
        // are not recomputed.
        Camera.main.orthographicSize = Mathf.MoveTowards(Camera.main.orthographicSize, cameraTargetOrthoZooom, CAMERA_SMOOTH_SPEED * Time.deltaTime);
        if (oldCameraZoom == Camera.main.orthographicSize) { return; }

        UpdateMaxMinDragBoundaries();
    }

    /// <summary>
    /// The threshold is a 4:1 weighted average, 80% of the way from min to max. Example: min 3, max
    /// 8 gives (32+3)/5 = 7, so this is true once the target reaches 7; the target is compared, not
    /// the current size.
    /// </summary>
    public bool IsNearMaxZoomOut()
    {
        // Check if we reached 80% of max zoom out.
        float mediumPoint = ((boardMaxZoomOut * 4f) + (boardMinZoomIn * 1f)) / 5; // Add everything together and knock down 5x.
        return (cameraTargetOrthoZooom >= mediumPoint);
    }
}
