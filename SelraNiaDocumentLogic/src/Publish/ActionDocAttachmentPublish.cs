/*
 * Builds publish data for an action document sent as an attachment. CreateDataForPublish first
 * runs the base preparation. It then gets the document bytes by protecting the document,
 * serializing extender variables, saving and reading the file, and finally restoring protection
 * and the TrackRevisions setting. When the settings mark the document as DM, the file bytes are
 * replaced by a short ASCII link built from the document name, and Link becomes a fixed file name.
 */
using System;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Common.Logging;
using SelraNia.Document.Logic.Helpers;
using SelraNia.Client.Resources;
using SelraNia.Shared.Resources;

namespace SelraNia.Document.Logic.Publish
{
    /// <summary>
    /// <para>The class for publish actiondoc to attachment</para>
    /// </summary>
    public class ActionDocAttachmentPublish : BaseActionDocPublish
    {
        public ActionDocAttachmentPublish(DocumentLogic documentLogic)
            : base(documentLogic)
        { }

        private byte[] GetDocumentBytes()
        {
            // Restore TrackRevisions afterwards.
            bool oldVal = _docLogic.DocExtender.TrackRevisions;

            try
            {
                // Unprotect runs only if this call returned true; when settings disable protection
                // nothing is protected but the result is still true, so Unprotect is still called.
                bool bProtectSucceed = TryProtectDocument();
                try
                {
                    // Write extender data to host data.
                    _docLogic.DocExtender.DocVariableFacade.SerializeChangedItems();

                    // Save current document first.
                    if (!SaveDocument())
                    {
                        // A failed save ends the publish; CreateDataForPublish catches this
                        // exception and returns false without showing a message.
                        throw new PublishCancelledException();
                    }
                    return _docLogic.DocExtender.GetDocumentFile();
                }
                finally
                {
                    if ( bProtectSucceed ) TryUnprotectDocument();
                }
            }
            finally
            {
                _docLogic.DocExtender.TrackRevisions = oldVal;
            }
        }

        private bool TryProtectDocument()
        {
            try
            {
                if (!ClientProxy.Instance.ABSettings.Document.DisableProtection)
                {
                    _docLogic.DocExtender.Protect();
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.ClientLog.Warn("Error while trying to protect the document.", ex);
                return false;
            }
        }

        private bool TryUnprotectDocument()
        {
            try
            {
                _docLogic.DocExtender.Unprotect();
                return true;
            }
            catch (Exception ex)
            {
                Log.ClientLog.Warn("Error while trying to protect the document.", ex);
                return false;
            }
        }

        public override bool CreateDataForPublish()
        {
            // If the base preparation fails, no document bytes are read.
            if (!base.CreateDataForPublish())
                return false;

            try
            {
                _publishData.DocumentFile = GetDocumentBytes();

                _publishData.Link = _docLogic.DocExtender.GetName();
                if (ClientProxy.Instance.ABSettings.Document.IsDM)
                {
                    // In DM mode the link name and the bytes read above are overwritten; if the
                    // document name has no '#', DocumentFile ends up null.
                    _publishData.Link = "Doc.drf";
                    byte[] file=GetDMFile();
                    _publishData.DocumentFile = file;
                    _docLogic.DocExtender.DocVariableFacade.SerializeCommonData();
                }
            }
            catch (PublishCancelledException)
            {
                return false;
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Couldn't get document file", ex);
                // Any other failure is logged and shown to the user, and the publish is reported
                // as not done.
                LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), Properties.Resources.CouldntGetDocumentFile,
                                         Captions.SelraNia, SelraNia.Client.UI.MessageBoxExLib.MessageBoxExButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return false;
            }

            return true;
        }

        protected override bool SaveDocToTempPath
        {
            get
            {
                // True only when the extender returns a null or empty path.
                return (String.IsNullOrEmpty(_docLogic.DocExtender.GetPath()));
            }
        }
        public string GetDMLink(string library, string docNumber)
        {
            // For example, library "LIB" and number "123" give "Document;LIB;123;R".
            return "Document;" + library + ";" + docNumber + ";R";
        }

        public byte[] GetDMFile()
        {
            string filename = _docLogic.DocExtender.GetName();
            // Parses names of the form library#number. For "LIB-#123-4" the split gives "LIB-" and
            // "123-4"; trailing dashes are trimmed from the library and the number is cut at its
            // first dash, so the result is the ASCII bytes of "Document;LIB;123;R".
            if (!string.IsNullOrEmpty(filename) && filename.Contains("#"))
            {
                string[] arrFilename = filename.Split(new string[] {"#"},
                                                       StringSplitOptions.None);

                if (arrFilename.Length > 1)
                {
                    string library=arrFilename[0].TrimEnd(new char[]{'-'});
                    string number=arrFilename[1];
                    number = number.Split(new char[]{'-'},2)[0];
                  
                        
                    string dmLink=GetDMLink(library,number);
                    return System.Text.Encoding.ASCII.GetBytes(dmLink);
                }
            }
            // Names that are empty or contain no '#' yield null.
            return null;
        }
    }
}
