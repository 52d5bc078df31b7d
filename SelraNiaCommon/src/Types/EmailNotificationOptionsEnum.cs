namespace SelraNia.Common.Types
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents Email notifications options on Account  settings.
    /// </summary>
    /// <remarks><para>Do not remove any values as they are used on the client side</para>
    /// <para>New sets are with incremental values for optimal storage</para>
    /// </remarks>
    [System.Serializable]
    [System.Flags]
    [DataContract]
    public enum EmailNotificationOptionsEnum
    {
        /// <summary>
        /// Each option is one bit; values 262144 and 524288 were added later than 131072, so bit
        /// order is not member order.
        /// </summary>
        [EnumMember]
        None = 0,

        //Do not remove
        [Obsolete("Use New Emum values", true)]
        TaskCreation = 1,

        //Do not remove
        [Obsolete("Use New Emum values", true)]
        TaskCompletion = 2,

        //Do not remove
        [Obsolete("Use New Emum values", true)]
        TaskUpdate = 4,

        //Do not remove
        [Obsolete("Use New Emum values", true)]
        DecisionCreation = 8,

        //Do not remove
        [Obsolete("Use New Emum values", true)]
        DecisionUpdate = 16,

        //Do not remove
        [Obsolete("Use New Emum values", true)]
        MeetingCreation = 32,

        //Do not remove
        [Obsolete("Use New Emum values", true)]
        MeetingUpdate = 64,

        //Do not remove
        [Obsolete("Use New Emum values", true)]
        TaskAll = 7,

        //Do not remove
        [Obsolete("Use New Emum values", true)]
        DecisionAll = 24,

        //Do not remove
        [Obsolete("Use New Emum values", true)]
        MeetingAll = 96,

        //Do not remove
        [EnumMember]
        InitiatorItemUpdate = 128,

        //Do not remove
        [EnumMember]
        InitiatorStatusChange = 256,

        //Do not remove
        [EnumMember]
        InitiatorUserComplete = 512,

        //Do not remove
        [EnumMember]
        InitiatorItemComplete = 1024,

        //Do not remove
        [EnumMember]
        InitiatorUserSendComment = 262144,

        //Do not remove
        [EnumMember]
        RecipientItemNew = 2048,

        //Do not remove
        [EnumMember]
        RecipientInitiatorUpdate = 4096,

        //Do not remove
        [EnumMember]
        RecepientUserUpdate = 8192,

        //Do not remove
        [EnumMember]
        RecipientUserComplete = 16384,

        //Do not remove
        [EnumMember]
        RecipientItemComplete = 32768,

        //Do not remove
        [EnumMember]
        RecipientUserSendComment = 524288,

        /// <summary>
        /// [value:...] - Viewer as Recipient
        /// </summary>
        [EnumMember]
        ViewerAsRecipient = 65536,

        /// <summary>
        /// [value:...] - Send copy of all notifications to selected email
        /// </summary>
        [EnumMember]
        SendEmailsCopy = 131072,

        /// <summary>
        /// All is 255, which covers only the low eight bits and none of the newer options.
        /// </summary>
        [Obsolete("Use New Emum values", true)]
        All = 255
    }
}
