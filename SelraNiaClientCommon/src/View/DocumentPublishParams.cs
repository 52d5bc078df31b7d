/*
 * Plain mutable holder that passes an account ID, the PublishMeetingData and an IPublishDialog
 * together as one object.
 */
using SelraNia.Common.Meeting;

namespace SelraNia.Client.Common.View
{
    /// <summary>
    /// There is no validation: data and dialog may be null, and every value can be replaced after
    /// construction.
    /// </summary>
    public class DocumentPublishParams
    {
        #region members

        private PublishMeetingData data;
        private IPublishDialog dialog;
        private long accountID;

        #endregion
        
        public PublishMeetingData Data
        {
            get { return data; }
            set { data = value; }
        }

        public IPublishDialog Dialog
        {
            get { return dialog; }
            set { dialog = value; }
        }

        public long AccountID
        {
            get { return accountID; }
            set { accountID = value; }
        }

        /// <param name="accountID">Account id</param>
        /// <param name="data">meeting data</param>
        /// <param name="dialog">dialog to show progress</param>
        public DocumentPublishParams(long accountID, PublishMeetingData data, IPublishDialog dialog)
        {
            this.data = data;
            this.dialog = dialog;
            this.accountID = accountID;
        }
    }
}
