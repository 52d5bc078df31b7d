namespace SelraNia.Client.Common.Spelling
{
    /// <summary>
    /// Ignored means errors remained but were left unchanged.
    /// </summary>
    public enum SpellingResult
    {
        NoErrors,
        Corrected,
        Ignored
    }

    public enum TextFormat
    {
        Plain,
        Html,
        Rtf
    }
}
