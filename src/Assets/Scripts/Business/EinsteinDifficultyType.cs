/// <summary>
/// Difficulty levels; each name is appended to per-difficulty preference keys.
/// </summary>
public enum EinsteinDifficultyType
{
    EASY,
    MEDIUM,
    HARD,
    EXTREME,
    INSANE
}
