/*
 * Signature for handlers that receive item edit window arguments.
 */
namespace SelraNia.Document.Logic
{
	public delegate void ItemWindowDelegate(ItemEditWindowArgs args);
}
