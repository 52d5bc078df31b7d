/*
 * Binds one custom field, chosen by fieldId, from CDoc and template data.
 */
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.Common.View
{
    public interface ICDocCustomFieldBindable
    {
        void DataBind(long userID, CDocDataSet dataSet, CTemplateDataset templateDataSet, long fieldId);
    }
}
