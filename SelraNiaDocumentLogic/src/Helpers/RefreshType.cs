/*
 * Refresh kinds: on demand, on load, or metadata only.
 */
namespace SelraNia.Document.Logic.Helpers
{
	public enum RefreshType
	{
		OnDemand,
		OnLoad,
		MetaDataOnly
	}
}
