/*
 * Holds one puzzle clue linking an element of one variable to an element of another, positively or
 * negatively; isShelved is its only field that can change.
 */
using UnityEngine;

public class EinsteinHint
{
    public readonly int hintNumber;
    public readonly string hintText;
    public readonly int fromSpriteElementIndex;
    public readonly int toSpriteElementIndex;
    public readonly EinsteinVariableType fromVariable;
    public readonly EinsteinVariableType toVariable;
    public readonly bool isPositive;
    public bool isShelved;


    public EinsteinHint(int hintNumber, int fromElementIndex, int toElementIndex, EinsteinVariableType fromVariable, EinsteinVariableType toVariable, bool isPositive)
    {
        this.hintNumber = hintNumber;
        this.fromSpriteElementIndex = fromElementIndex;
        this.toSpriteElementIndex = toElementIndex;
        this.fromVariable = fromVariable;
        this.toVariable = toVariable;
        this.isPositive = isPositive;
        // The text is built once here, so EinsteinGameManager.INSTANCE and its hintsManager must
        // exist before any hint is created.
        hintText = EinsteinGameManager.INSTANCE.hintsManager.BuildHintText(fromElementIndex, toElementIndex, fromVariable, toVariable, isPositive);
    }


}
