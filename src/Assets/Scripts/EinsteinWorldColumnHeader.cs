using UnityEngine;

// Number shown above a column of the match board.
public class EinsteinWorldColumnHeader : MonoBehaviour
{
    // Inspector data.
    public SpriteRenderer linkNumberRenderer;

    // Internal data.
    private EinsteinUIMatchScript linkUIMatchScript;

    void Awake()
    {
        // Found by name in Awake, so an object named "EinsteinUIMatch" must exist by then.
        linkUIMatchScript = GameObject.Find("EinsteinUIMatch").GetComponent<EinsteinUIMatchScript>();
    }

    public void InitializeHeader(int col)
    {
        // col indexes the sprite array directly and must lie within it.
        linkNumberRenderer.sprite = linkUIMatchScript.linkSpriteNumbers[col];
    }
}
