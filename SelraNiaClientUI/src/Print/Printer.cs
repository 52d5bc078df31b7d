/*
 * Turns document data sets into HTML and either prints it through the Windows shell or saves it to
 * files. The static Print, GetPrintHtml and EndPrint handle one document and pick its HTML by
 * type. The instance Print fills a PrinterDialog from the CDocPreview section settings and, after
 * OK, stores the user's choices back in that preview. It then builds and saves the HTML, and
 * prints it unless the user chose a file. Most routes end in SaveHtml and then PrintHtml on the
 * same path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using SelraNia.Common.DocPreview;
using SelraNia.Common.Logging;
using SelraNia.Common.ReportService;
using SelraNia.Client.UI.MessageBoxExLib;

namespace SelraNia.Client.UI.Print
{
    /// <summary>
    ///   Factory object with which different views can be prepared for documents 
    ///   and sent to the printers
    /// </summary>
    public class Printer
    {
        /// <summary>
        /// Base name for per-document output in a folder; a number from 1 is appended, giving
        /// Document1, Document2 and so on.
        /// </summary>
        private const string DOC_NAME = "Document";
        /// <summary>
        /// Added after each document when printing separately into one file, so each document
        /// starts on a new printed page.
        /// </summary>
        private const string PAGE_BREAK = "<br style=\"page-break-after: always\">";
        private const string WORD_CHARSET = "charset=utf-8";

        /// <summary>
        /// Matches a charset declaration up to the next quote, space or &gt;. Print replaces only
        /// the first match with WORD_CHARSET, so the Office HTML is labelled UTF-8, the encoding
        /// File.WriteAllText uses.
        /// </summary>
        private static Regex regex = new Regex("charset=[^\"^ ^>]+", RegexOptions.Compiled);
        /// <summary>
        /// Builds each document's HTML and holds the section settings; because it is kept between
        /// calls, the last dialog choices are shown again next time.
        /// </summary>
        private CDocPreview preview;

        public Printer() : this(true)
        {
        }

        public Printer(bool showMailInfo)
        {
            preview = new CDocPreview(showMailInfo, false);
        }

        public CDocPreview Preview
        {
            get { return preview; }
            set { preview = value; }
        }

        /// <summary>
        ///   Simple interface to print a single document
        /// </summary>
        public static void Print(CDocDataSet cDocDS)
        {
            // A null data set prints nothing. The first document in Docs decides the format: quick
            // docs, then Office documents with non-empty description HTML, then the host print
            // preview for all others.
            if (cDocDS != null)
            {
                string suggestedFileContents = "";
                if (cDocDS.IsQuickDoc())
                {
                    suggestedFileContents = CDocPreview.QuickDocPrintPreview(cDocDS);
                }
                else if (cDocDS.Docs[0].DocType == (int)DocTypeEnum.OfficeDoc &&
                    !cDocDS.Docs[0].IsDescriptionHTMLNull() && !string.IsNullOrEmpty(cDocDS.Docs[0].DescriptionHTML))
                {
                    suggestedFileContents = regex.Replace(cDocDS.Docs[0].DescriptionHTML, WORD_CHARSET, 1);
                }
                else
                {
                    suggestedFileContents = CDocPreview.HostPreview(cDocDS, PreviewHost.Print);
                }

                string filename = TempFile.GetPath("htm");
                SaveHtml(filename, suggestedFileContents);
                PrintHtml(filename);
            }
        }

        /// <summary>
        /// Makes the same choice as the static Print but returns the HTML, or an empty string for
        /// null input; EndPrint prints it later.
        /// </summary>
        public static string GetPrintHtml(CDocDataSet cDocDS)
        {
            string suggestedFileContents = "";
            if (cDocDS != null)
            {
                if (cDocDS.IsQuickDoc())
                {
                    suggestedFileContents = CDocPreview.QuickDocPrintPreview(cDocDS);
                }
                else if (cDocDS.Docs[0].DocType == (int)DocTypeEnum.OfficeDoc &&
                         !cDocDS.Docs[0].IsDescriptionHTMLNull() && !string.IsNullOrEmpty(cDocDS.Docs[0].DescriptionHTML))
                {
                    suggestedFileContents = regex.Replace(cDocDS.Docs[0].DescriptionHTML, WORD_CHARSET, 1);
                }
                else
                {
                    suggestedFileContents = CDocPreview.HostPreview(cDocDS, PreviewHost.Print);
                }
            }
            return suggestedFileContents;
        }

        public static void EndPrint(string html)
        {
            if (!string.IsNullOrEmpty(html))
            {
                string filename = TempFile.GetPath("htm");
                SaveHtml(filename, html);
                PrintHtml(filename);
            }
        }

        public void Print(List<CDocDataSet> docList)
        {
            // The dialog updates its values on any close, but they are copied back only after OK,
            // so Cancel leaves the preview unchanged.
            var printerDialog = new PrinterDialog();
            printerDialog.TopGeneralDetails = preview.TopGeneralDetails;
            printerDialog.TopAdditionalDetails = preview.TopAdditionalDetails;
            printerDialog.TopDescription = preview.TopDescription;
            printerDialog.TopLatestActivities = preview.TopLatestActivities;
            printerDialog.TopAttachments = preview.TopAttachments;
            printerDialog.TopRelatedDocuments = preview.TopRelatedDocuments;
            printerDialog.TopUserStatus = preview.TopUserStatus;

            if (printerDialog.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }

            preview.TopGeneralDetails = printerDialog.TopGeneralDetails;
            preview.TopAdditionalDetails = printerDialog.TopAdditionalDetails;
            preview.TopDescription = printerDialog.TopDescription;
            preview.TopLatestActivities = printerDialog.TopLatestActivities;
            preview.TopAttachments = printerDialog.TopAttachments;
            preview.TopRelatedDocuments = printerDialog.TopRelatedDocuments;
            preview.TopUserStatus = printerDialog.TopUserStatus;

            // When printing separately to a folder, each document goes to the preview with a
            // numbered path. When printing separately to the printer, all documents are joined
            // with page breaks and printed once. Otherwise the documents are joined without breaks
            // into either the chosen file, which is not printed, or a temp file, which is.
            if (printerDialog.PrintSeparately)
            {
                if (printerDialog.PrintToFile)
                {
                    string folder = printerDialog.PrintPath;
                    for (int i = 0; i < docList.Count; i++)
                    {
                        preview.GetHtml(Path.Combine(folder, DOC_NAME + (i + 1)), docList[i]);
                    }
                }
                else
                {
                    string filename = SelraNia.Common.ReportService.TempFile.GetPath(printerDialog.FileType);
                    SaveHtml(filename, DocsToHtml(docList, true));
                    PrintHtml(filename);
                }
            }
            else
            {
                // PrintPath is read once, because each read opens a save dialog.
                string filename = printerDialog.PrintToFile
                                      ? printerDialog.PrintPath
                                      : SelraNia.Common.ReportService.TempFile.GetPath(printerDialog.FileType);

                SaveHtml(filename, DocsToHtml(docList, false));

                if (printerDialog.PrintToFile == false)
                {
                    PrintHtml(filename);
                }
            }
        }

        /// <summary>
        /// With separately set, a break follows every document, including the last: two documents
        /// give doc1, break, doc2, break.
        /// </summary>
        private string DocsToHtml(List<CDocDataSet> docList, bool separately)
        {
            var docBuilder = new StringBuilder();

            foreach (CDocDataSet docDS in docList)
            {
                docBuilder.Append(preview.GetHtml(docDS));

                if (separately)
                {
                    docBuilder.Append(PAGE_BREAK);
                }
            }
            return docBuilder.ToString();
        }

        /// <summary>
        /// Write errors are shown to the user and not rethrown, so callers still go on to
        /// PrintHtml.
        /// </summary>
        private static void SaveHtml(string path, string contents)
        {
            try
            {
                File.WriteAllText(path, contents);
            }
            catch (Exception ex)
            {
                SelraNia.Client.UI.MessageBoxExLib.LocalizedMessageBox.Show(ex.Message, "Error", MessageBoxExButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs the shell print verb for the file's type in a hidden window; if that raises
        /// Win32Exception, the error is logged and rundll32 prints the file through mshtml's
        /// PrintHTML instead.
        /// </summary>
        private static void PrintHtml(string path)
        {
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo();
                psi.Verb = "print";
                psi.WindowStyle = ProcessWindowStyle.Hidden;
                psi.FileName = path;
                psi.UseShellExecute = true;
                System.Diagnostics.Process.Start(psi);
            }
            catch (Win32Exception ex)
            {
                Log.ClientLog.Error("Failed to Print the requested file", ex);
                System.Diagnostics.Process.Start("rundll32.exe", Environment.ExpandEnvironmentVariables("%windir%\\System32\\mshtml.dll,PrintHTML \"" + path + "\""));
            }
        }
    }
}
