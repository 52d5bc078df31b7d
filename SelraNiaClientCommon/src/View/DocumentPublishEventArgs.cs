/*
 * Tracks a document publish run: DocumentPublishOperationInfo holds its GUID, running and aborted
 * flags, per-item results, completion time and progress dialog, and DocumentPublishEventArgs hands
 * that object to event handlers.
 */
using System;
using System.Collections.Generic;

namespace SelraNia.Client.Common.View
{
    public class DocumentPublishEventArgs : EventArgs
    {
        private DocumentPublishOperationInfo _operationInfo;

        public DocumentPublishOperationInfo OperationInfo
        {
            get { return _operationInfo; }
        }

        public DocumentPublishEventArgs(DocumentPublishOperationInfo info)           
        {
            _operationInfo = info;
        }        
    }

    /// <summary>
    /// Public fields, not properties, so any holder can change the run's state directly.
    /// </summary>
    [Serializable]
    public class DocumentPublishOperationInfo
    {
        public String OperationGuid;
        public Boolean IsRunning;
        public Boolean IsAborted;
        public List<List<ItemDataForPublish>> Items;
        public DateTime TimeCompleted;
        public IPublishDialog Dialog;

        /// <summary>
        /// A null or empty guid throws ArgumentNullException, even for empty; dialog is not
        /// checked. A new run starts running, not aborted, with empty Items and TimeCompleted at
        /// DateTime.MinValue.
        /// </summary>
        public DocumentPublishOperationInfo(String guid, IPublishDialog dialog)
        {
            if (String.IsNullOrEmpty(guid))
            {
                throw new ArgumentNullException("guid");
            }

            OperationGuid = guid;
            IsRunning = true;
            IsAborted = false;
            Dialog = dialog;
            
            Items = new List<List<ItemDataForPublish>>();
        }

        /// <summary>
        /// Returns on the first Error found across all inner lists; e.g. [[A],[B, Error]] with A
        /// and B other statuses gives true, and empty Items gives false.
        /// </summary>
        public Boolean HasErrors()
        {
            foreach (List<ItemDataForPublish> list in Items)
            {
                foreach (ItemDataForPublish item in list)
                {
                    if (item.Status == PublishedItemStatus.Error)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
