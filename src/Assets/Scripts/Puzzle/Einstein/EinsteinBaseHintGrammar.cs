/// <summary>
/// Builds a hint's text from two elements, their variables and its sign.
/// </summary>
public interface EinsteinBaseHintGrammar
{
    string BuildHintText(int fromElementIndex, int toElementIndex, EinsteinVariableType fromVariable, EinsteinVariableType toVariable, bool isPositive);
}
