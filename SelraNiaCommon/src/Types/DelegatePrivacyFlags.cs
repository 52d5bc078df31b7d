namespace SelraNia.Common.Types
{

    /// <summary>
    /// Flags which represent the available values for fields in the mail 
    /// which could be changed from the client before sending it.
    /// In the WebService the Enum FieldDetailsValueFields should be used.
    /// </summary>
    /// <remarks>Do not delete values as they are used in the db</remarks>
    [System.Serializable]
    [System.Flags]
    public enum DelegatePrivacyFlags
    {
        /// <summary>
        /// Stored in the db; NONE, 0x01 and 0x02 combine, so 3 hides from both.
        /// </summary>
        NONE = 0x0,
        HIDE_FROM_DELEGATES = 0x01,
        HIDE_FROM_RECIPIENTS_DELEGATES = 0x02
    }
}
