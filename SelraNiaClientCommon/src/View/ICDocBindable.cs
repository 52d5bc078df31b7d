using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.Common.View
{
    /// <summary>
    /// Represents the implementing object is able to bind UI-independent entity CDoc data.
    /// </summary>
    public interface ICDocBindable
    {
        /// <summary>
        /// Binds CDoc data and template data for a user. UndoDataBind reverses this binding.
        /// </summary>
        void DataBind(long userID, CDocDataSet data, CTemplateDataset templateDataSet);
        void UndoDataBind();
    }
}
