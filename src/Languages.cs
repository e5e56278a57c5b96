/// <summary>
/// Translation languages. MULTI asks Translator to detect the language from the system; it is
/// never the result of that detection, so it also marks row 0 of LocalizationData, the key row.
/// </summary>
public enum Languages
{
    MULTI,
    En,
    Ru,
    Ge,
    Fr,
    It,
    Sp,
    Cn,
    Jp,
    Ko
}
