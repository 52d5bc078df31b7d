using System;

namespace SelraNia.Client.Common.Utils.Attachments {
    /// <summary>
    /// Exception that an attachment appender throws when the item already holds an attachment of
    /// that name.
    /// </summary>
    [Serializable]
    public class AttachmentAlreadyExistsException : Exception {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fileName">The name of the attachment that is already there.</param>
        public AttachmentAlreadyExistsException(string fileName)
            : base(string.Format("The attachment '{0}' already exists.", fileName)) {
        }

        protected AttachmentAlreadyExistsException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) {
        }
    }
}
