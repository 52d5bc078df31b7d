/*
 * Holds the default folder name for new documents.
 */
namespace SelraNia.Common.DocFactory
{
    public class Constants
    {
        public const string SelraNiaDefaultFolder = "ActionBox";
    }
}
