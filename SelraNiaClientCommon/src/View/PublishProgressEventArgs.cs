/*
 * Publish progress event data carrying the operation GUID from BasePublishEventArgs and a list of
 * per-item publish results.
 */
using System;
using System.ComponentModel;
using System.Resources;
using SelraNia.Shared.Resources;
using System.Collections.Generic;

using SelraNia.Common;

namespace SelraNia.Client.Common.View
{
    public class PublishProgressEventArgs : BasePublishEventArgs
    {
        #region members

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<ItemDataForPublish> _itemList;

        #endregion

        #region Properties

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<ItemDataForPublish> ItemList
        {
            get { return _itemList; }
            set { _itemList = value; }
            
        }
        #endregion

        /// <summary>
        /// Stores the list itself, so later changes by the sender are visible to handlers; null is
        /// accepted.
        /// </summary>
        public PublishProgressEventArgs(String operationGuid, List<ItemDataForPublish> itemList)
            : base(operationGuid)
        {
            _itemList = itemList;            
        }

        /// <summary>
        /// Wraps one item in a new list of capacity 1, so handlers always read ItemList the same
        /// way.
        /// </summary>
        public PublishProgressEventArgs(String operationGuid, ItemDataForPublish itemData)
            : base(operationGuid)
        {
            _itemList = new List<ItemDataForPublish>(1);
            _itemList.Add(itemData);
        }
    }
}
