/*
 * Describes one step of a how-to-play animation: which grid square, which of its child elements,
 * whether it fades in or out, and the wait before the next step (0.7 seconds unless given).
 */
using UnityEngine;

public class EinsteinHowToPlayAnimStep
{

    public readonly int squareIndex;
    public readonly int elementIndex;
    public readonly bool isFadeIn;
    public readonly float animStepDelay = 0.7f;

    public EinsteinHowToPlayAnimStep(int squareIndex, int elementIndex, bool isFadeIn, float animDelay)
    {
        this.squareIndex = squareIndex;
        this.elementIndex = elementIndex;
        this.isFadeIn = isFadeIn;
        this.animStepDelay = animDelay;
    }

    public EinsteinHowToPlayAnimStep(int squareIndex, int elementIndex, bool isFadeIn) : this(squareIndex, elementIndex, isFadeIn, 0.7f)
    {            
    }
}
