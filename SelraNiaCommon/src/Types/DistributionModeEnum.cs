namespace SelraNia.Common.Types
{

    /// <summary>
    /// Enumeration for the mode of distribution applied when ab.Documents, ab.Template
    /// or ab.DistributionMode Business Entities are being send.
    /// </summary>
    /// <remarks>
    /// This is mainly used in case of template where the user has the option of creating a document
    /// from the template using any of the following three methods:
    /// <list type="ordinal">
    /// <item><description>Send to themselves via email</description></item>
    /// <item><description>Send to their Favourites</description></item>
    /// <item><description>Send to specific users/groups</description></item>
    /// </list>
    /// <para>
    /// For the purpose of new document creation, the <see ref="DistributionModeEnum"/> is also applicable.
    /// Users usually have the option of creating a document and then send it via email or publish it to specific
    /// users.This is the <see ref="DistributionModeEnum.DOC_SEND_TO_USER"/> mode of distribution.
    /// </para>
    /// When a value of DistributionModeEnum is used it is set to ab.Documents.DistributionMode
    /// or ab.Templates.TemplateDistributionMode properties.
    /// </remarks>
    public enum DistributionModeEnum
    {
        /// <summary>
        /// NONE is 0 and means no distribution mode; the send modes are 1 to 3.
        /// </summary>
        NONE = 0,
        DOC_SEND_TO_USER = 1,
        TEMPLATE_SEND_TO_FAVORITES = 2,
        TEMPLATE_SEND_TO_SPECIFIC_USERS = 3
    }
}
