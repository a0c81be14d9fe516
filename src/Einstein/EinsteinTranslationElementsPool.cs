using UnityEngine;

/// <summary>
/// Holds the UI Text elements of a screen that EinsteinTranslationManager translates.
/// </summary>
public class EinsteinTranslationElementsPool : MonoBehaviour
{
    /// <summary>
    /// Public so that Unity serializes it and it can be filled in the Inspector.
    /// </summary>
    public UnityEngine.UI.Text[] translationElements;
}
