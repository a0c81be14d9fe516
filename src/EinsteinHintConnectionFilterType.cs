/// <summary>
/// Which hints to keep: all connections, only positive ones, or only negative ones.
/// </summary>
public enum EinsteinHintConnectionFilterType
{
    ALL_CONNECTIONS,
    POSITIVE_CONNECTIONS,
    NEGATIVE_CONNECTIONS
}
