/// <summary>
/// Caps how many undo step groups are kept; the oldest is evicted.
/// </summary>
public class EinsteinConstants
{
    public static int MAX_UNDO_STEP_GROUPS = 19;
}
