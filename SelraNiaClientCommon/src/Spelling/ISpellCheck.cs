/*
 * Declares one parameterless spelling check returning a SpellingResult.
 */
namespace SelraNia.Client.Common.Spelling
{
    public interface ISpellCheck
    {
        SpellingResult CheckSpelling();
    }
}
