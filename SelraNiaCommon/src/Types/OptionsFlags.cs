/*
 * Serializable bit flags, exposed to data contracts, for per-item owner permissions and behaviors.
 * Each member is a single bit from 0x01 to 0x800, so options combine with OR; for example,
 * TASK_OWNER_CAN_CLOSE | TASK_OWNER_CAN_FORWARD is 0x05.
 */
namespace SelraNia.Common.Types
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Options flags
    /// </summary>
    /// <remarks>Do not remove any values as they are used on the client side</remarks>
    [System.Serializable]
    [System.Flags]
    [DataContract]
    public enum OptionsFlags
    {
        /// <summary>
        /// Every member carries EnumMember, so data contract serialization can write each one by
        /// name.
        /// </summary>
        [EnumMember]
        NONE = 0x0,
        [EnumMember]
        TASK_OWNER_CAN_CLOSE = 0x01,
        [EnumMember]
        TASK_OWNER_CAN_REJECT = 0x02,
        [EnumMember]
        TASK_OWNER_CAN_FORWARD = 0x04,
        [EnumMember]
        TASK_OWNER_CAN_MODIFY_CC = 0x08,
        [EnumMember]
        TASK_ANCESTOR_PRIVATE = 0x10,
        /// <summary>
        /// The three parent-member options are separate bits, so the type itself does not prevent
        /// more than one from being set.
        /// </summary>
        [EnumMember]
        TASK_PARENT_MEMBER_ALL = 0x20,
        [EnumMember]
        TASK_PARENT_MEMBER_NONE = 0x40,
        [EnumMember]
        TASK_PARENT_MEMBER_SPECIFIC = 0x80,
        [EnumMember]
        MEETING_CC_CAN_MODIFY_CC = 0x100,
        [EnumMember]
        REQUIRE_RESPONSE_ON_COMPLETE = 0x200,
        [EnumMember]
        TASK_DONT_COPY_SUBJECT = 0x400,
        [EnumMember]
        TASK_OWNER_CAN_CHANGE_DATES = 0x800
    }
}
