/*
 * Declares a creator holding a template attachment row, a document attachments table and a user
 * ID, returning a new document attachment row.
 */
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.Logic.Utils
{
    public interface IAttchmentCreator
    {
        CTemplateDataset.TemplateAttachmentsRow Attachment { get; set; }
        CDocDataSet.AttachmentsDataTable AttachmentsTable { get; set; }
        long UserID { get; set; }
      
        CDocDataSet.AttachmentsRow CreateAttachment();
     
    }
}
