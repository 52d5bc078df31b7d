/*
 * Kinds of edit-area template: a header or an item.
 */
namespace SelraNia.Document.Logic.Helpers
{
	public enum EditAreaTemplateType
	{
		Header,
		Item
	}
}
