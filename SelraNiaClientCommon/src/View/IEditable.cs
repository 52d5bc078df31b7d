/*
 * Edit contract whose flag tells whether the item opens as a document sub-item.
 */
namespace SelraNia.Client.Common.View
{
    public interface IEditable
    {
        void Edit(bool isOpenedAsDocumentSubItem);
    }
}
