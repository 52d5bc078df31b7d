/*
 * Resolves an action type's Word template attachment to a local file, writes bytes to temporary
 * files, and checks that a template file fits the action type it is attached to. Template
 * resolution reads the type through ClientProxy's cache and, for embedded data, fetches the bytes
 * from the entity API. Embedded data and URL content are copied to temp files, while Link entries
 * are used as paths directly. Validation first checks the file extension, then opens the file with
 * Aspose.Words and compares the template ID stored in its document variables. The temp files
 * created here are not deleted by this code, so whoever receives a path owns that file.
 */
using System;
using System.IO;
using System.Net;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Meeting;
using SelraNia.Common.Meeting.DocumentVariables;
using SelraNia.Common.Types;
using SelraNia.Shared.Resources;
using AttachmentImplementationEnum = SelraNia.Common.Types.AttachmentImplementationEnum;
using Messages = SelraNia.Shared.Resources.Messages;

namespace SelraNia.Client.Logic.Utils
{
    public static class AttachmentHelper
    {
        /// <summary>
        /// These are compared against the trimmed, lowercased path in ValidateDotTemplatePath.
        /// </summary>
        private static readonly string[] _wordTemplateExtensions = new string[]
            { 
                ".dot",
                ".dotx",
                ".dotm"
            };

        /// <summary>
        /// Adds the user as a USER row with name and email from the delegate agent API, but only
        /// when doc.Users has no row for that ID, so repeated calls add no duplicates.
        /// </summary>
        public static void ValidateUserCanAddTheAttachment(CDocDataSet doc, long userID)
        {
            if (doc.Users.FindByPrincipalID(userID) == null)
            {
                string userName = ClientProxy.Instance.DelegateAgentAPI.GetUserName(userID);
                string userEmail=ClientProxy.Instance.DelegateAgentAPI.GetUserEmail(userID);
                doc.Users.AddUsersRow(userID, 0, userName, (int) PrincipalTypeEnum.USER,string.Empty,string.Empty, userEmail);
            }
        }

        /// <summary>
        /// Same as the overload below, but the resolved file name is discarded.
        /// </summary>
        public static string GetActionTypeDotTemplatePath(long userId, long typeId)
        {
            string filename;
            var typeDS = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userId, typeId);
            return GetActionTypeDotTemplatePath(userId, typeDS, out filename);
        }

        public static string GetActionTypeDotTemplatePath(long userId, long typeId, out string fileName)
        {
            var typeDS = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userId, typeId);
            return GetActionTypeDotTemplatePath(userId, typeDS, out fileName);
        }

        /// <summary>
        /// Returns null, with fileName null, when typeDS is null or has no DotTemplate attachment.
        /// If several qualify, the loop keeps overwriting, so the last one wins. An empty name
        /// throws before any file is created.
        /// </summary>
        public static string GetActionTypeDotTemplatePath(long userId, CTemplateDataset typeDS, out string fileName)
        {
            string tmpFilename = null;
            fileName = null;

            if (typeDS == null)
            {
                return tmpFilename;
            }

            foreach (CTemplateDataset.TemplateAttachmentsRow attach in typeDS.TemplateAttachments)
            {
                var attachType = (AttachmentTypeEnum)attach.AttachType;
                if (AttachmentInfo.GetContext(attachType) != AttachmentContextEnum.DotTemplate) continue;

                var fName = attach.Name;
                if (string.IsNullOrEmpty(fName))
                {
                    throw new Exception(string.Format("File name for ActionType attachment is empty. AttachID = {0}.", attach.AttachID));
                }

                switch (AttachmentInfo.GetImplementation(attachType))
                {
                    case AttachmentImplementationEnum.Embedded:
                    {
                        // Embedded: writes the downloaded bytes to a temp file that keeps the
                        // stored name's extension, so "plan.dotx" becomes a temp path ending in
                        // ".dotx".
                        tmpFilename = CreateTempFile(ClientProxy.Instance.EntityAPI.GetAttachmentData(userId, attach.AttachID), Path.GetExtension(fName));
                        fileName = fName;
                        break;
                    }
                    case AttachmentImplementationEnum.Link:
                    {
                        // Link: the stored name is already the path, so nothing is copied.
                        tmpFilename = fName;
                        fileName = fName;
                        break;
                    }
                    case AttachmentImplementationEnum.Url:
                    {
                        // Url: the stored name is a URL whose content is downloaded to a temp
                        // file.
                        tmpFilename = CreateTempFileFromURL(fName);
                        fileName = fName;
                        break;
                    }
                }
            }

            return tmpFilename;
        }

        public static string CreateTempFileFromURL(string url)
        {
            string ext = Path.GetExtension(url);
            return CreateTempFileFromURL(url, ext);
        }

        public static string CreateTempFileFromURL(string url, string extension)
        {
            if (string.IsNullOrEmpty(url))
            {
                throw new ArgumentNullException("url");
            }

            try
            {
                using (var webClient = new WebClient())
                {
                    // Handle local network credentials
                    webClient.Credentials = CredentialCache.DefaultCredentials;

                    // Download bytes and save to temp file
                    return CreateTempFile(webClient.DownloadData(url), extension);
                }
            }
            catch (Exception ex)
            {
                // Any failure while downloading or writing is rethrown with the URL in the
                // message, followed by a blank line and the inner message; the original exception
                // is kept as InnerException. A null or empty URL is rejected before the try and is
                // not wrapped.
                throw new Exception(string.Format(Messages.Errors.CouldNotDownloadFile, url) + Environment.NewLine + Environment.NewLine + ex.Message, ex);
            }
        }

        public static string CreateTempFile(byte[] bytes, string extension)
        {
            // GetTempFileName creates an empty .tmp file. Appending an extension gives a different
            // path, so "tmpA1.tmp" plus "dotx" becomes "tmpA1.tmp.dotx". A null extension writes
            // into the .tmp file itself.
            string path = Path.GetTempFileName();
            if (extension != null)
            {
                if (!extension.StartsWith("."))
                {
                    path = path + ".";
                }
                path = path + extension;
            }
            File.WriteAllBytes(path, bytes);
            return path;
        }

        /// <summary>
        /// The check is case-insensitive after trimming, so " Plan.DOTX " passes while "plan.docx"
        /// throws InvalidWordTemplate. The content check only runs when the extension passes.
        /// </summary>
        public static void ValidateDotTemplatePath(long typeId, string path, AttachmentImplementationEnum impl)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            path = path.Trim();

            var isDotTemplate = false;
            foreach (var ext in _wordTemplateExtensions)
            {
                if (path.ToLower().EndsWith(ext))
                {
                    isDotTemplate = true;
                    break;
                }
            }

            if (!isDotTemplate)
            {
                throw new Exception(string.Format(Messages.Errors.InvalidWordTemplate, path));
            }

            ValidateDotTemplateContent(typeId, path, impl);
        }

        public static void ValidateDotTemplateContent(long typeId, string attachmentPath, AttachmentImplementationEnum impl)
        {
            string file = null;
            // Embedded and Link paths are read as local files, and a Url is downloaded first. Any
            // other value leaves file null, which makes the read in GetDocumentData throw.
            switch (impl)
            {
                case AttachmentImplementationEnum.Embedded:
                case AttachmentImplementationEnum.Link:
                {
                    file = attachmentPath;
                    break;
                }
                case AttachmentImplementationEnum.Url:
                {
                    file = CreateTempFileFromURL(attachmentPath);
                    break;
                }
            }

            ValidateDotTemplateContent(typeId, file);
        }

        /// <summary>
        /// Throws MismatchingWordTemplate when any Meeting item carries a nonzero CustomTemplateID
        /// that differs from typeId. An ID of 0 is accepted, and a file without document variables
        /// passes.
        /// </summary>
        public static void ValidateDotTemplateContent(long typeId, string fullPath)
        {
            var doc = GetDocumentData(fullPath);
            if (doc != null)
            {
                foreach (DocumentItem docItem in doc.DocumentItems)
                {
                    if (docItem.ItemType == DocTypeEnum.Meeting)
                    {
                        long templId = docItem.Datasource.PrimaryDoc.CustomTemplateID;
                        if (templId != 0 && templId != typeId)
                        {
                            throw new Exception(Messages.Errors.MismatchingWordTemplate);
                        }
                    }
                }
            }
        }

        public static DocumentData GetDocumentData(string fullPath)
        {
            // The whole file is read into memory, so Aspose works on the stream and the file
            // itself is not held open.
            using (var aspStream = new MemoryStream(File.ReadAllBytes(fullPath)))
            {
                var reader = new AsposeVariablesReaderWriter(new Aspose.Words.Document(aspStream));
                var docVarManager = new DocumentVariableManager(reader);

                // Null tells the caller that the document has no variables, and
                // ValidateDotTemplateContent skips the check in that case.
                if (!docVarManager.VariablesExist())
                {
                    return null;
                }

                return docVarManager.GetDocumentData();
            }
        }
    }
}
