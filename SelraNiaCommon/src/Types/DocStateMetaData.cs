namespace SelraNia.Common.Types
{
    /// <summary>
    /// Structure used for saving current state of DocumentWindow (from client)
    /// </summary>
    public struct DocStateMetaData
    {
        /// <summary>
        /// Counts taken from the client window state; all default to zero.
        /// </summary>
        public int ActivityCount;
        public int SubDocCount;
        public int ParentCount;
        public int AttachmentCount;
        public bool HasGlobalCustomValue;
    }
}
