using System;

namespace SelraNia.Client.Common.Utils.Attachments {
    /// <summary>
    /// Exception that is thrown when an attachment size restriction limit was exceeded.
    /// </summary>
    [Serializable]
    public class AttachmentMaxSizeExceededException : Exception {
        private readonly long _bytesAllowed;
        private readonly long _bytesAttached;
        private readonly long _currentFileBytes;
        private readonly String _customMessage;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="bytesAllowed">The number of bytes that were allowed.</param>
        /// <param name="bytesAttached">The number of bytes the attachment(s) were actually.</param>
        /// <param name="currentFileBytes">Number of bytes the current file.</param>
        public AttachmentMaxSizeExceededException(long bytesAllowed, long bytesAttached, long currentFileBytes) : this(bytesAllowed, bytesAttached, currentFileBytes, null) {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="bytesAllowed">The number of bytes that were allowed.</param>
        /// <param name="bytesAttached">The number of bytes the attachment(s) were actually.</param>
        /// <param name="currentFileBytes">Number of bytes the current file.</param>
        /// <param name="customMessage">A custom message.</param>
        public AttachmentMaxSizeExceededException(long bytesAllowed, long bytesAttached, long currentFileBytes, string customMessage) {
            // These checks guarantee that BytesOverLimit is always positive and that
            // CurrentFileBytes is at least 1.
            if (bytesAllowed <= 0) {
                throw new ArgumentOutOfRangeException("bytesAllowed");
            }
            if (bytesAttached <= 0) {
                throw new ArgumentOutOfRangeException("bytesAttached");
            }
            // An attached size equal to the allowed size is rejected, because that would not be
            // over the limit.
            if (bytesAttached <= bytesAllowed) {
                throw new ArgumentException("bytesAttached must be greater than bytesAllowed.");
            }
            if (currentFileBytes <= 0) {
                throw new ArgumentOutOfRangeException("currentFileBytes");
            }
            _bytesAllowed = bytesAllowed;
            _bytesAttached = bytesAttached;
            _currentFileBytes = currentFileBytes;
            _customMessage = customMessage;
        }

        /// <summary>
        /// The number of bytes that were allowed.
        /// </summary>
        public long BytesAllowed { get { return _bytesAllowed; } }
        /// <summary>
        /// The number of bytes the attachment(s) were actually.
        /// </summary>
        public long BytesAttached { get { return _bytesAttached; } }

        /// <summary>
        /// Number of bytes the current file.
        /// </summary>
        public long CurrentFileBytes { get { return _currentFileBytes; } }

        /// <summary>
        /// Returns the number of bytes that exceeds the limit (BytesAttached - BytesAllowed).
        /// </summary>
        public long BytesOverLimit { get { return BytesAttached - BytesAllowed; } }
         
        /// <summary>
        /// May be null. When it is set, it is placed above the standard size message when the error
        /// is formatted.
        /// </summary>
        public String CustomMessage { get { return _customMessage; } }
    }
}
