/*
 * Declares how document datasets are built for a user. Drafts can start from a type alone, a
 * template ID or a template dataset, optionally given custom field values and a parent. It also
 * covers duplication, custom field rows and flattened DataTable views.
 */
using System.Data;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using System.Collections;

namespace SelraNia.Client.Common.Interfaces
{
    public interface IDocFactory
    {
        void CreateCustomFieldRows(CDocDataSet dsDoc, CTemplateDataset dsTemplate, long userId, FieldUsageEnum[] usageValues);
        CDocDataSet CreateDraft(long userID, SelraNia.Common.Types.DocTypeEnum type, CTemplateDataset templateDS);
        CDocDataSet CreateDraft(long userID, SelraNia.Common.Types.DocTypeEnum type, long templateID, CDocDataSet customFieldsValuesDS, CDocDataSet parentDS);
        CDocDataSet CreateDraft(long userID, SelraNia.Common.Types.DocTypeEnum type, CTemplateDataset templateDS, CDocDataSet customFieldsValuesDS, CDocDataSet parentDS);
        CDocDataSet CreateDraft(long userID, SelraNia.Common.Types.DocTypeEnum type, long templateID);
        CDocDataSet CreateDraft(long userID, SelraNia.Common.Types.DocTypeEnum type, CTemplateDataset templateDS, CDocDataSet customFieldsValuesDS, CDocDataSet parentDS, bool childCanViewParent);
        CDocDataSet CreateDraft(long userID, DocTypeEnum type);
        /// <summary>
        /// Takes its third argument as a plain object.
        /// </summary>
        CDocDataSet CreateDraftForWarmUpRoutine(long userID, DocTypeEnum type, object outlookMAPIObject);
        /// <summary>
        /// Unlike IDocDuplcationHelper.Duplicate, this method has no typeConverted out flag.
        /// </summary>
        CDocDataSet Duplicate(long userID, CDocDataSet dsDoc, bool copyAttachments, bool copySubDocs, bool carrySubDocs,
            bool evaluateDynamicFields);
        /// <summary>
        /// The field maps come in as non-generic Hashtables, so their keys and values are untyped.
        /// </summary>
        DataTable GetFlatDocView(long userID, CDocDataSet dsSourceDoc, Hashtable doc_Fields, Hashtable customFields);

        DataTable GetUserStatusTable(long userID, CDocDataSet dsDoc);
        
    }
}
