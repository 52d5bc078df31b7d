/*
 * Classifies every attachment type along two independent axes: how the attachment is stored
 * (embedded content, link or URL) and which context it belongs to (action mail, action document,
 * template, print preview or notification). Both switches list the known types explicitly and
 * throw NotImplementedException for anything else, so a new AttachmentTypeEnum member must be
 * added to both before it can be used here.
 */
using System;
using SelraNia.Common.Entities;

namespace SelraNia.Common.Types
{
    public static class AttachmentInfo
    {
        #region Public Methods

        /// <summary>
        /// For example, DOT_TEMPLATE_LINK maps to Link here and to DotTemplate in GetContext, while
        /// Notification maps to Embedded here and to notification there.
        /// </summary>
        public static AttachmentImplementationEnum GetImplementation(AttachmentTypeEnum type)
        {
            switch (type)
            {
                case AttachmentTypeEnum.HIDDEN:
                case AttachmentTypeEnum.EMBEDDED: 
                case AttachmentTypeEnum.DOCUMENT_EMBEDDED:
                case AttachmentTypeEnum.DOT_TEMPLATE_EMBEDDED:
                case AttachmentTypeEnum.DOT_PREVIEW_EMBEDDED:
                case AttachmentTypeEnum.DOT_NOTIFICATION_EMBEDDED:
                case AttachmentTypeEnum.Document:
                case AttachmentTypeEnum.Notification:
                    return AttachmentImplementationEnum.Embedded;
                
                case AttachmentTypeEnum.LINK: 
                case AttachmentTypeEnum.DOCUMENT_LINK : 
                case AttachmentTypeEnum.DOT_TEMPLATE_LINK:
                case AttachmentTypeEnum.FileTemplate:
                    return AttachmentImplementationEnum.Link;

                case AttachmentTypeEnum.URL: 
                case AttachmentTypeEnum.DOT_TEMPLATE_URL: 
                case AttachmentTypeEnum.UrlTemplate:
                    return AttachmentImplementationEnum.Url;

                default: 
                    throw new NotImplementedException(String.Format("The implementation of type '{0}' is unknown.", type));
            }
        }

        public static AttachmentContextEnum GetContext(AttachmentTypeEnum type)
        {
            switch (type)
            {
                case AttachmentTypeEnum.EMBEDDED:
                case AttachmentTypeEnum.LINK: 
                case AttachmentTypeEnum.URL: 
                    return AttachmentContextEnum.ActionMail;

                // HIDDEN is grouped with the document types here, while GetImplementation groups
                // it with EMBEDDED; the two methods group types differently, so neither result can
                // be derived from the other.
                case AttachmentTypeEnum.HIDDEN: 
                case AttachmentTypeEnum.DOCUMENT_EMBEDDED: 
                case AttachmentTypeEnum.DOCUMENT_LINK: 
                    return AttachmentContextEnum.ActionDoc;

                case AttachmentTypeEnum.DOT_TEMPLATE_EMBEDDED: 
                case AttachmentTypeEnum.DOT_TEMPLATE_LINK: 
                case AttachmentTypeEnum.DOT_TEMPLATE_URL:
                case AttachmentTypeEnum.Document:
                case AttachmentTypeEnum.FileTemplate:
                case AttachmentTypeEnum.UrlTemplate:
                    return AttachmentContextEnum.DotTemplate;

                case AttachmentTypeEnum.DOT_PREVIEW_EMBEDDED:
                    return AttachmentContextEnum.printPreview;

                case AttachmentTypeEnum.DOT_NOTIFICATION_EMBEDDED:
                case AttachmentTypeEnum.Notification:
                    return AttachmentContextEnum.notification;

                default: 
                    throw new NotImplementedException(String.Format("The context of type '{0}' is unknown.", type));
            }
        }

        #endregion
    }
}
