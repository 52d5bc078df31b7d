namespace SelraNia.Common.Types
{
    
    /// <summary>
    /// Implicit values Save is 0 and Publish is 1.
    /// </summary>
    [System.Serializable]
    public enum DocSendActionEnum
    {
        /// <summary>
        /// [value:0] - save current item
        /// </summary>
        Save,
        
        /// <summary>
        /// [value:1] - save + publish current item
        /// </summary>
        Publish
    }
}
