using UnityEngine;

// UI script to control the blue square that moves through the grid when the user presses with the finger.
public class EinsteinUIMatchGridSelectorSquare : MonoBehaviour
{
    // Inspector data.
    public SpriteRenderer linkSelectorSquare;

    // Internal data.
    private EinsteinGameManager einsteinGame;
    private Vector3 targetPosition;

    void Awake ()
    {
        einsteinGame = EinsteinGameManager.INSTANCE;
    }

    void Update ()
    {
        // Move towards target.
        linkSelectorSquare.transform.position = Vector3.MoveTowards(linkSelectorSquare.transform.position, targetPosition, Time.deltaTime * 12f);
    }

    public void MoveSelectorTo (int refLine, int refCol)
    {
        // Clamp.
        refLine = Mathf.Clamp(refLine, 0, einsteinGame.currentMatch.numLinesVars - 1);
        refCol = Mathf.Clamp(refCol, 0, einsteinGame.currentMatch.numColsElements - 1);

        // Calculate target position.
        float targetX = einsteinGame.currentMatch.ConvertGridColToWorldX(refCol);
        float targetY = einsteinGame.currentMatch.ConvertGridLineToWorldY(refLine);
        // Update eases toward this point at 12 units per second, so a new target set mid-move
        // simply redirects the square.
        targetPosition = new Vector3(targetX, targetY, -0.2f);
    }
}
