using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using SelraNia.Client.Common.IPC;
using SelraNia.Common.Helpers;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Common.Utilities.Attachments;
using Messages = SelraNia.Shared.Resources.Messages;

namespace SelraNia.Client.Common.Utils.Attachments {
    /// <summary>
    /// Static helpers that attach files or links to an appender, check per-item and per-document
    /// size limits, and filter files by an extension whitelist.
    /// </summary>
    public static class AttachmentHelper {
        /// <summary>Attaches a list of attachments to an attachment appender interface, and returns an error message (if any).</summary>
        /// <param name="fileNames">The names of the files to attach.</param>
        /// <param name="displayTexts">The display texts of the attachments.</param>
        /// <param name="attachmentType">The type of attachments.</param>
        /// <param name="appender">The appender the attachments are added to.</param>
        /// <param name="documentAttachmentSize">The current attachment size of the whole document in bytes.</param>
        /// <param name="overDocSoftLimit">True if the total document attachment size (including the new attachments) is over the documents soft size limit</param>
        /// <param name="errorMessage">Error message where any and all errors will be concatenated. Null if none occured.</param>
        /// <param name="warningMessage">Warning message where any and all warnings will be concatenated, is not an error. Null if none occured.</param>
        /// <returns>True if no error occured (errorMessage is null), otherwise false.</returns>
        public static bool Attach(string[] fileNames, string[] displayTexts, AttachmentTypeEnum attachmentType, IAttachmentAppender appender,
            long documentAttachmentSize, out string errorMessage, out string warningMessage, out bool overDocSoftLimit) {
            // Arguments are checked before any out value is set, so an ArgumentException leaves
            // the caller's out variables unassigned.
            ExceptionHelper.ThrowIfArgumentNull(fileNames, "fileNames");
            if(fileNames.Length == 0) {
                throw new ArgumentException("File name array must not be empty.", "fileNames");
            }
            if(attachmentType == AttachmentTypeEnum.HIDDEN) {
                throw new ArgumentException("Attachment type must not be 'Hidden'.", "attachmentType");
            }
            ExceptionHelper.ThrowIfArgumentNull(appender, "appender");

            // The out values must be set before the loop because the loop may add no file at all
            // when every file fails.
            overDocSoftLimit = false;
            errorMessage = null;
            var errorMessages = new List<string>();
            var warningMessages = new List<string>();
            // Running size of this item. It starts with the size already on the appender and grows
            // by each file read, so each check sees the cumulative total.
            long totalAttachmentSize = 0;
            var maxAttachmentSizeExceeded = false;

            // Calculate existing attachment size.
            totalAttachmentSize += appender.GetExistingAttachmentSize();

            // for links
            var index = -1; 

            // Iterate over attachments.
            foreach(string file in fileNames) {
                index++;
                // Messages show only the file name. The full path is still used to open the file
                // and to add link and URL rows.
                string filename = Path.GetFileName(file);
                try {
                    // If the max size limit as already been exceeded once, there's no point in reading the file at all.
                    if(maxAttachmentSizeExceeded) {
                        errorMessages.Add(string.Format(Messages.Validations.AttachmentSizeLimitExceededByOtherFile, filename));
                        continue;
                    }

                    // Determine the implementation we want to attach.
                    var bytes = default(Byte[]);
                    // The implementation decides whether file content is read into bytes or only
                    // the path is passed on.
                    var implementation = AttachmentInfo.GetImplementation(attachmentType);
                    switch(implementation) {
                        case AttachmentImplementationEnum.Embedded:
                            {
                                // FileShare.ReadWrite lets a file open here even if another
                                // process has it open for writing. A process holding an exclusive
                                // lock still raises an IOException, which is caught below.
                                using(var fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) {
                                    bytes = BytesHelper.QuickStreamToBytes(fs);
                                    fs.Close();
                                }

                                // update/validate the size
                                totalAttachmentSize += bytes.Length;
                                var warningMsg = default(String);
                                // The document total is documentAttachmentSize plus the running
                                // item total. For example, with a 10 MB document, 2 MB existing
                                // and a 3 MB file, the item check uses 5 MB and the document check
                                // uses 15 MB. The size check throws before AddAttachmentRow, so a
                                // file over the limit is never added. overDocSoftLimit is
                                // overwritten for each file, so it holds the result of the last
                                // file checked.
                                ValidateAttachmentSize(totalAttachmentSize, bytes.Length, documentAttachmentSize + totalAttachmentSize, out overDocSoftLimit, out warningMsg);
                                // Each file can produce the same soft-limit text, so a warning is
                                // added only once.
                                if (warningMsg != null && !warningMessages.Contains(warningMsg)) warningMessages.Add(warningMsg); 

                                
                                // display text is sent for embedded files when the caller gives one
                                if (attachmentType == AttachmentTypeEnum.EMBEDDED && displayTexts != null) { 
                                    appender.AddAttachmentRow(filename, attachmentType, bytes, displayTexts[0]);
                                } else {
                                    appender.AddAttachmentRow(filename, attachmentType, bytes, null);
                                }
                                break;
                            }
                        case AttachmentImplementationEnum.Link:
                        case AttachmentImplementationEnum.Url:
                            {
                                // bytes is still null here. The row gets the full path, not the
                                // bare file name.
                                appender.AddAttachmentRow(file, attachmentType, bytes, displayTexts != null ? displayTexts[index] : null);
                                break;
                            }
                        default: {
                                // An unknown implementation falls into the general catch below, is
                                // reported as an unexpected error, and the loop goes on with the
                                // next file.
                                throw new NotSupportedException();
                            }
                    }
                } catch(AttachmentAlreadyExistsException ex) {
                    LogAttachmentError(ex, file);
                    errorMessages.Add(string.Format(Messages.Validations.AttachmentExist, filename));
                } catch(AttachmentMaxSizeExceededException ex) {
                    LogAttachmentError(ex, file);
                    errorMessages.Add(FormatAttachmentSizeLimitExceededMessage(ex, filename));
                    // After this, the remaining files are not read and each gets a "limit exceeded
                    // by another file" message.
                    maxAttachmentSizeExceeded = true;
                } catch(UnauthorizedAccessException ex) {
                    LogAttachmentError(ex, file);
                    errorMessages.Add(string.Format(Messages.Errors.AttachementSecurityError, filename));
                } catch(SecurityException ex) {
                    LogAttachmentError(ex, file);
                    errorMessages.Add(string.Format(Messages.Errors.AttachementSecurityError, filename));
                } catch(IOException ex) {
                    LogAttachmentError(ex, file);
                    // Detection depends on the exception message text. A message without this
                    // phrase gets the generic IO error text.
                    string attachmentErrorMessage = (ex.Message.Contains("used by another process") ? Messages.Errors.AttachmentFileInUse : Messages.Errors.AttachmentIOError);
                    errorMessages.Add(string.Format(attachmentErrorMessage, filename));
                } catch(Exception ex) {
                    LogAttachmentError(ex, file);
                    errorMessages.Add(string.Format(Messages.Errors.AttachmentUnexpectedError, filename));
                }
            } // end foreach

            // The title is used only when there are two or more errors. The method returns false
            // exactly when at least one error was recorded.
            errorMessage = FormatMessages(errorMessages, Messages.Errors.ErrorsEncounteredTitle + Environment.NewLine + Environment.NewLine);
            warningMessage = FormatMessages(warningMessages, null);
            return errorMessage == null;
        }

        /// <summary>Formats a List of strings into a string.</summary>
        /// <param name="messages">Messages to concatenate.</param>
        /// <param name="title">The title to include in a list of many messages.</param>
        private static String FormatMessages(List<String> messages, String title) {
            var formattedMessage = default(String);
            if(messages.Count != 0) { // if no messages, return null
                if(messages.Count == 1) {
                    formattedMessage = messages[0]; // no title for one error
                } else {
                    var message = new StringBuilder();
                    if(!string.IsNullOrEmpty(title)) {
                        message.Append(title);
                    }
                    for(var index=0; index<=messages.Count - 1; index++) {
                        message.Append(messages[index]);
                        if (index < (messages.Count - 1)) {
                            message.Append(Environment.NewLine);
                            message.Append(Environment.NewLine);
                        }
                    }
                    formattedMessage = message.ToString();
                }
            }
            return formattedMessage;
        }

        /// <summary>Logs an attachment error.</summary>
        /// <param name="ex">Exception to log.</param>
        /// <param name="filename">File that caused the error.</param>
        private static void LogAttachmentError(Exception ex, string filename) {
            Log.ClientLog.Error(string.Format("Error while trying to attach the file '{0}'.", filename), ex);
        }

        /// <summary>Formats an attachment error message for when a maximum attachment size limit has been exceeded.</summary>
        /// <param name="ex">Exception that encapsulates the data why the exception occured.</param>
        /// <param name="filename">File that caused the error.</param>
        private static String FormatAttachmentSizeLimitExceededMessage(AttachmentMaxSizeExceededException ex, string filename) {
            // The size values are formatted for display. For example, allowed 10 MB and attached
            // 12 MB give 2 MB over the limit.
            var erroMessage = string.Format(Messages.Validations.AttachmentSizeLimitExceeded,
                filename,
                BytesHelper.FormatBytes(ex.CurrentFileBytes),
                BytesHelper.FormatBytes(ex.BytesAllowed),
                BytesHelper.FormatBytes(ex.BytesOverLimit));
            // The custom message, if any, goes on its own line above the standard text.
            if (! string.IsNullOrEmpty(ex.CustomMessage)) { // insert a custom message as well
                erroMessage = ex.CustomMessage + Environment.NewLine +  erroMessage;
            }
            return erroMessage;
        }

        /// <summary>Validates attachment sizes..</summary>
        /// <param name="itemAttachmentSize">The total (over all attachments, or just the current one) size of the item's attachments in bytes</param>
        /// <param name="currentFileBytes">Number of bytes the current file.</param>
        /// <param name="documentAttachmentSize">The attachment size of the whole document (i.e. including attachment size of subdocuments). </param>
        /// <param name="overDocumentSoftLimit">True if the soft limit has been exceeded, otyerwise false</param>
        /// <param name="warningMessage">String containing a warning message that says that the soft limit as been exceeded</param>
        public static void ValidateAttachmentSize(long itemAttachmentSize, long currentFileBytes, long documentAttachmentSize, out Boolean overDocumentSoftLimit, out String warningMessage) {
            overDocumentSoftLimit = false;
            warningMessage = null;
          
            // check file size limit
            long maxAttachmentBytes = GetMaxAttachmentBytes();
            // The comparison is strict, so a total equal to the maximum is allowed. This also
            // meets the exception's rule that the attached size must exceed the allowed size.
            if (itemAttachmentSize > maxAttachmentBytes) {
                // The exception constructor rejects currentFileBytes of zero or less with an
                // ArgumentOutOfRangeException.
                throw new AttachmentMaxSizeExceededException(maxAttachmentBytes, itemAttachmentSize, currentFileBytes);
            }

            // check document size limit
            Int32 hardLimit; Int32 softLimit;
            Boolean hardLimitExceeded; Boolean softLimitExceeded;
            String message;

            CheckDocumentSizeLimit(documentAttachmentSize, out hardLimit, out softLimit, out hardLimitExceeded, out softLimitExceeded, out message);
            if (hardLimitExceeded) {
                // The hard-limit message becomes the exception's CustomMessage and appears above
                // the standard size text.
                throw new AttachmentMaxSizeExceededException(hardLimit, documentAttachmentSize, currentFileBytes, message);
            }
            overDocumentSoftLimit = softLimitExceeded;
            warningMessage = message;
        }

        /// <summary>
        /// The setting is in megabytes. For example, 25 gives 25 × 1024 × 1024 = 26,214,400 bytes.
        /// </summary>
        public static long GetMaxAttachmentBytes() {
            return IpcProxyHelper.ClientSettings.FilesAndFolders.MaximumAttachmentSize * 1024 * 1024;
        }


        private static void CheckDocumentSizeLimit(Int64 documentAttachmentSize, 
                                                   out Int32 hardLimit, out Int32 softLimit, 
                                                   out Boolean hardLimitExceeded, out Boolean softLimitExceeded, 
                                                   out String message) {
            hardLimitExceeded = false;
            softLimitExceeded = false;
            message = null;
 
            hardLimit = IpcProxyHelper.ClientSettings.Document.GetDocSizeHardLimitInBytes();
            softLimit = IpcProxyHelper.ClientSettings.Document.GetDocSizeSoftLimitInBytes();

            hardLimit = 0; // Set to 0 to disable.
            softLimit = 0; // Set to 0 to disable.
            
            // With both limits at zero, neither flag is set and message stays null, so the caller
            // gets no warning and no exception.
            if (hardLimit > 0 || softLimit > 0) { // limits active
                // Going over the hard limit also counts as going over the soft limit. The
                // hard-limit check is made first.
                if (hardLimit > 0 && documentAttachmentSize > hardLimit) { // hard limit exceeded
                    hardLimitExceeded = true;
                    softLimitExceeded = true;
                    message = Messages.Errors.DocumentSizeLimitExceeded + " " + Messages.Errors.ConsiderAddingAttachmentsAsLinks;
                } else if (softLimit > 0 && documentAttachmentSize > softLimit) {
                    softLimitExceeded = true; 
                    message = Messages.Errors.DocumentSizeIncreasing + " " + Messages.Errors.ConsiderAddingAttachmentsAsLinks;
                }
            }
        }

        /// <summary>
        /// Removes files whose extension is not in the comma-separated whitelist and returns their
        /// names joined by ", ", or "" when none were removed. A "*" entry allows every file. The
        /// extension is lowercased but whitelist entries are not, so entries match only if given in
        /// lowercase and without a dot. For example, with "doc,pdf", "Report.PDF" is kept and
        /// "setup.exe" is removed.
        /// </summary>
        public static string RemoveAttachmentsNotInWhiteList(ref string[] fileNames, 
                                                             ref string[] displayTexts,
                                                             AttachmentTypeEnum attachmentType, 
                                                             string attachmentsWhiteList) {
            var filesRemoved = "";

            var fileNamesList = fileNames.ToList();
            var displayTextList = displayTexts != null ? displayTexts.ToList() : null;

            var allowedExtensions = attachmentsWhiteList.Split(new []{","}, StringSplitOptions.RemoveEmptyEntries).ToList();

            if (! allowedExtensions.Contains("*")) { 
                var seperator = "";
                // The loop runs backwards so that RemoveAt does not shift the positions of items
                // still to be visited.
                for (int index = fileNames.Length - 1; index >= 0; index--) {
                    var filename = fileNames[index];
                    // The extension is whatever follows the last dot in the whole string, and
                    // empty parts are dropped. So "name." yields "name", and a name with no dot
                    // yields the whole string.
                    var splittedFilename = filename.Split(new[] { "." }, StringSplitOptions.RemoveEmptyEntries).ToList();;
                    if (splittedFilename != null && splittedFilename.Count > 0) {
                        var extension = splittedFilename[splittedFilename.Count - 1];
                        if (!allowedExtensions.Contains(extension.ToLower())) {
                            filesRemoved += seperator + filename;
                            seperator = ", ";
                            fileNamesList.RemoveAt(index);
                            // Display texts are trimmed only for URL, keeping them aligned with
                            // the file names. For other types displayTexts is returned unchanged.
                            if (attachmentType == AttachmentTypeEnum.URL && displayTextList != null) {
                                displayTextList.RemoveAt(index);
                            }
                        }
                    }
                }
                fileNames = fileNamesList.ToArray();
                if (attachmentType == AttachmentTypeEnum.URL && displayTextList != null) {
                    displayTexts = displayTextList.ToArray();
                }
            }
            return filesRemoved;
        }
    }
}
