/// <summary>
/// Selectable languages; each name is what the language preference stores.
/// </summary>
public enum EinsteinLanguageType
{
    EN,
    PT,
    ES,
    FR,
    NL,
    RU,
    DE
}

public static class EinsteinLanguageTypeMethods
{
    public static readonly int NUM_LANGUAGES = 7;
}
