/*
 * Event data holding a document FlowType, which can still be set after construction.
 */
using System;
using SelraNia.Common.Types;


namespace SelraNia.Client.Common.View.QADE
{
    public class DocumentFlowEventArgs : EventArgs
    {
        public DocumentFlowEventArgs(FlowType flowType)
        {
            FlowType = flowType;
        }

        public FlowType FlowType { get; set; }
    }
}
