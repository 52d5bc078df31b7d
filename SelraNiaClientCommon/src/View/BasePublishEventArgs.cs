/*
 * Base event data for publish notifications, carrying the GUID string of the publish operation
 * they belong to.
 */
using System;
using System.ComponentModel;

namespace SelraNia.Client.Common.View
{
    public class BasePublishEventArgs : EventArgs
    {
        #region members

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _operationGuid;

        #endregion

        /// <summary>
        /// Browsable(false) hides it from property grids, and Hidden keeps the designer from
        /// writing it into generated code.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string OperationGuid
        {
            get { return _operationGuid; }
            set { _operationGuid = value; }
        }        

        public BasePublishEventArgs(string operationGuid)            
        {
            _operationGuid = operationGuid;
        }        
    }
}
