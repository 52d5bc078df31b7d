/*
 * Holds the subclass name strings used to style report cells, such as single-line text.
 */
namespace SelraNia.Common.ReportService
{
    public sealed class CssSubclass
    {
		public const string OneLine = "OneLine";
		public const string RedDate = "RedDate";
        public const string NoLInk = "NoLink";
    }
}
