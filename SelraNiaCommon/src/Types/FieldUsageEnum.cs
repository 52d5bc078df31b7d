namespace SelraNia.Common.Types
{

    /// <summary>
    /// Custom Field Usage enumeration types
    /// </summary>
    public enum FieldUsageEnum
    {
        /// <summary>
        /// [value:1] - visible only by creator and can be changed only by him
        /// </summary>
        CREATOR_ONLY = 1,

        /// <summary>
        /// [value:2] - visible by creator and recipients, can be changed by creator
        /// </summary>
        CREATOR_AND_RECIPIENTS = 2,

        /// <summary>
        /// [value:3] - visible to all and can be changed by recipients
        /// </summary>
        RECIPIENTS_PUBLIC = 3,

        /// <summary>
        /// [value:4] - visible to all and can be changed by recipients
        /// </summary>
        RECIPIENTS_PRIVATE = 4
    }
}
