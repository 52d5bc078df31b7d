/*
 * Declares spelling outcomes and text formats; members number from 0 in order, so inserting one
 * renumbers the rest.
 */
namespace SelraNia.Client.Common.Spelling
{
    public enum SpellingResult
    {
        NoErrors,
        Corrected,
        Ignored,
        CheckNotPerformed,
        CheckPerformed_Changed,
        CheckPerformed_NoErrors,
        ErrorInitializingSpelling,
        NoErrorsFound,
        cancelChecking
    }

    public enum TextFormat
    {
        Plain,
        Html,
        Rtf
    }
}
