using System;
using System.Linq;
using System.IO;
 

namespace SelraNia.Client.Presenters.Controls
{
    /// <summary>
    /// Remembers a temporary copy of an attachment and its write time when opened, so later edits
    /// to that copy can be detected.
    /// </summary>
    public class OpenAttachment
    {
        #region Properties

        /// <summary>
        /// Gets the temporary file path of the attachment.
        /// </summary>
        /// <value>The path.</value>
        public string Path
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets the original filename of the attachment.
        /// </summary>
        /// <value>The original filename.</value>
        public string OriginalFilename
        {
            get;
            protected set;
        }

        public long AttachID
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets the original modified date of the attachment.
        /// </summary>
        /// <value>The original modified date.</value>
        public DateTime OriginalModifiedDate
        {
            get;
            protected set;
        }

        #endregion //Properties

        /// <summary>
        /// Both path and originalFilename must be non-empty; null and empty strings alike raise
        /// ArgumentNullException.
        /// </summary>
        public OpenAttachment(string path, string originalFilename, long attachId)
        {
            if(String.IsNullOrEmpty(path)) throw new ArgumentNullException("path");
            if(String.IsNullOrEmpty(originalFilename)) throw new ArgumentNullException("originalFilename");

            Path = path;
            OriginalFilename = originalFilename;
            AttachID = attachId;

            // The baseline is read from disk at construction, so the file must already exist and
            // be fully written before this object is made.
            OriginalModifiedDate = File.GetLastWriteTime(path);
        }

        /// <summary>
        /// Determines whether the attachment is modified.
        /// </summary>
        /// <returns>True if the file was modified from the time it was opened.</returns>
        public bool IsModified()
        {
            // Only a strictly later write time counts; a save within the same timestamp tick, or a
            // restored older time, is reported as unmodified.
            return File.GetLastWriteTime(Path) > OriginalModifiedDate;
        }
    }
}
