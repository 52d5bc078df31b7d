using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using System.Xml.Xsl;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Helpers;
using SelraNia.Common.Logging;
using static SelraNia.Common.Logging.Log;
using SelraNia.Common.ReportService;
using SelraNia.Common.Utilities;
using SelraNia.Common.LocalDatabase;

namespace SelraNia.Common.DocPreview
{
    public class CDocPreviewManipulator
    {
        /// <summary>
        /// Matches a target="_self" attribute together with the whitespace before it, so removing
        /// it leaves no double space behind.
        /// </summary>
        private static readonly Regex targetRegex = new Regex(@"\s*target=""_self""", RegexOptions.Compiled | RegexOptions.IgnoreCase);
        private const string TARGET_REGEX_PATTERN = @"\s*target=""_self""";

        /// <summary>
        /// Lazy parts make each match stop at the nearest "&lt;/a&gt;", so several links on one
        /// line are handled as separate matches.
        /// </summary>
        private static readonly Regex attachmentRegex =
            new Regex("http:\\/\\/[^<]*?\\/+Attachment\\.aspx\\?accountID=(?<AccountID>\\d+)\\&.*?" +
                      "documentID=(?<DocID>\\d+)\\&.*?attachmentID=(?<AttachmentID>\\d+).*?>(?<Name>.+?)<\\/a>", RegexOptions.IgnoreCase | RegexOptions.Multiline);

        private const string ATTACHMENT_LINK_FORMAT =
            "Attachment.aspx?accountID={0}&documentID={1}&attachmentID={2}&attachmentName={3}\" target=\"_blank\">{4}</a>";

        private const string ATTACHMENT_REGEX_PATTERN =
                "http:\\/\\/[^<]*?\\/+Attachment\\.aspx\\?accountID=(?<AccountID>\\d+)\\&.*?" +
                "documentID=(?<DocID>\\d+)\\&.*?attachmentID=(?<AttachmentID>\\d+).*?>(?<Name>.+?)<\\/a>";

        private static readonly Regex previewRegex =
            new Regex("http:\\/\\/[^<]*\\/+Views/ItemPreview\\.aspx"
                + "\\?UserID=(?<UserID>\\d+)\\&ItemID=(?<ItemID>\\d+)\\&" +
                  "LastActivityID=(?<LastActivityID>[-]{0,1}\\d+)\\&ActivityCount=(?<ActivityCount>[-]{0,1}\\d+)" +
                  "\\&Timestamp=(?<Timestamp>\\d+)'?>(?<Name>[^<]+)<\\/a>", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Multiline);

        /// <summary>
        /// Replacement for a preview match: it ends the href with a single quote and adds
        /// target='_self'. The final loop in ConvertToWebPreview skips tags that already have a
        /// target, so these links keep _self there.
        /// </summary>
        private const string PREVIEW_LINK_FORMAT =
            "Views/ItemPreview.aspx?UserID={0}&ItemID={1}&LastActivityID={2}&ActivityCount={3}&Timestamp={4}' target='_self'>{5}</a>";

        private const string PREVIEW_REGEX_PATTERN =
            "http:\\/\\/[^<]*\\/+Views/ItemPreview\\.aspx"
            + "\\?UserID=(?<UserID>\\d+)\\&ItemID=(?<ItemID>\\d+)\\&" +
                  "LastActivityID=(?<LastActivityID>[-]{0,1}\\d+)\\&ActivityCount=(?<ActivityCount>[-]{0,1}\\d+)" +
                  "\\&Timestamp=(?<Timestamp>\\d+)'?>(?<Name>[^<]+)<\\/a>";

        /// <summary>
        /// Creates WEB preview from HTML preview. Changes links to .asp requests to ABWeb.asp requests.
        /// </summary>
        /// <param name="htmlPreview"></param>
        /// <param name="webAccessUrl">Contains the url to ABWeb</param>
        /// <param name="itemLinkTarget"></param>
        /// <returns></returns>
        public static string ConvertToWebPreview(string htmlPreview, string webAccessUrl, string itemLinkTarget, string redirectUrlForLinks)
        {
            // An empty string is refused as well as null, with ArgumentNullException in both
            // cases.
            if (string.IsNullOrEmpty(htmlPreview)) throw new ArgumentNullException("htmlPreview");

            // Existing _self targets are removed first so those links get target="_blank" from the
            // loop at the end; the _self targets that ConvertToWebActivityLinks adds come later
            // and stay.
            htmlPreview = targetRegex.Replace(htmlPreview, String.Empty);

            // find activity links and the correct format
            int selraNiaLinkIndex;
            int protocolBegin = "selrania://".Length;
            for (selraNiaLinkIndex = htmlPreview.IndexOf("selrania://"); selraNiaLinkIndex > -1;
                 selraNiaLinkIndex = htmlPreview.IndexOf("selrania://", selraNiaLinkIndex + 1))
            {
                // Assumes each link is closed by a double quote; a link with no closing quote is
                // skipped.
                int protocolEnd = htmlPreview.IndexOf("\"", selraNiaLinkIndex);
                if (protocolEnd == -1) continue;
                string abLink = htmlPreview.Substring(selraNiaLinkIndex, protocolEnd - selraNiaLinkIndex);
           
                int domainBegin = protocolBegin;
                int domainEnd = abLink.IndexOf('/', protocolBegin) + 1;
                string domain = abLink.Substring(domainBegin, domainEnd - 1 - domainBegin);
                long userId = -1;
                long.TryParse(domain, out userId);

                string idstr = abLink.Substring(domainEnd, abLink.Length - domainEnd);
                long itemId = -1;
                long.TryParse(idstr, out itemId);
                if (itemId != -1)
                {
                    string httplink = PathHelper.CreateViewItemUrl(userId, itemId, webAccessUrl, redirectUrlForLinks);
                    // The double quotes are part of the searched text, so only a whole attribute
                    // value is replaced, together with every identical occurrence at once; the new
                    // URL is wrapped in single quotes instead.
                    htmlPreview = htmlPreview.Replace("\"" + abLink + "\"", "'"+httplink+"'");

                }
            }

            if (webAccessUrl == null)
            {
                webAccessUrl = string.Empty;
            }

            // Matches are taken from the text as it stands now. Each replacement uses
            // String.Replace on the whole matched text, so when one link appears several times,
            // the first match rewrites all of its copies.
            MatchCollection matches = attachmentRegex.Matches(htmlPreview);

            foreach (Match match in matches)
            {
                string newpath = webAccessUrl +
                         string.Format(ATTACHMENT_LINK_FORMAT, match.Groups["AccountID"].Value,
                                        match.Groups["DocID"].Value, match.Groups["AttachmentID"].Value,
                                        System.Web.HttpUtility.UrlEncode(match.Groups["Name"].Value),
                                        match.Groups["Name"].Value);

                htmlPreview = htmlPreview.Replace(match.Value, newpath);
            }

            // Runs after the attachment pass and before the target loop, which skips these links
            // because of the _self target added here.
            htmlPreview = ConvertToWebActivityLinks(htmlPreview, webAccessUrl);

            // set target='_blank' to every link
            for (int hrefi = htmlPreview.IndexOf(@"<a ", StringComparison.InvariantCultureIgnoreCase); hrefi > -1; /*skip*/)
            {
                int closetagi = htmlPreview.IndexOf(">", hrefi, StringComparison.InvariantCultureIgnoreCase);
                if(htmlPreview.IndexOf("target=", hrefi, closetagi - hrefi, StringComparison.InvariantCultureIgnoreCase) == -1
                    && htmlPreview.IndexOf("href=\"#", hrefi, closetagi - hrefi, StringComparison.InvariantCultureIgnoreCase) == -1)
                {
                    string targetnew = "target=\"_blank\"";
                    // hrefi + 3 is the first character after '<a ', so the new attribute goes
                    // before the existing ones: '<a href="x">' becomes '<a target="_blank"
                    // href="x">'. A space is added unless one already follows.
                    if (htmlPreview[hrefi + 3] != ' ')
                        targetnew += " ";
                    htmlPreview = htmlPreview.Insert(hrefi + 3, targetnew);
                }
                // The next search starts 15 characters, the length of target="_blank", past the
                // '>' found before any insertion. The length check keeps IndexOf from getting a
                // start beyond the end of the string, and reaching the end stops the loop.
                hrefi = htmlPreview.Length > closetagi + 15? htmlPreview.IndexOf(@"<a ", closetagi + 15, StringComparison.InvariantCultureIgnoreCase) : -1;
            }

            return htmlPreview;
        }

        /// <summary>
        /// Change links to .asp requests to ABWeb.asp requests. 
        /// Used only when printing, maping to ItemPreview.aspx fromat links
        /// </summary>
        /// <param name="html"></param>
        /// <param name="webAccessUrl">Contains the url to ABWeb</param>
        /// <returns></returns>
        /// <remarks>Format like: 
        /// Views/ItemPreview.aspx?UserID=100000&ItemID=163578694&LastActivityID=1&ActivityCount=8&Timestamp=-62135596800
        /// </remarks>
        public static string ConvertToWebActivityLinks(string html, string webAccessUrl)
        {
            // Matches are found in the unchanged input while replacements go into the builder.
            // Each match's text is searched for afresh, so every identical copy of it is
            // rewritten.
            StringBuilder htmlsb = new StringBuilder(html);

            MatchCollection matches = previewRegex.Matches(html);

            foreach (Match match in matches)
            {
                string newpath = webAccessUrl +
                         string.Format(
                             PREVIEW_LINK_FORMAT, match.Groups["UserID"].Value,
                             match.Groups["ItemID"].Value, match.Groups["LastActivityID"].Value,
                             match.Groups["ActivityCount"].Value, match.Groups["Timestamp"].Value,
                             match.Groups["Name"].Value);
                htmlsb.Replace(match.Value, newpath); //just nicer looking replacement
            }

            return htmlsb.ToString();
        }

    }


    /// <summary>
    /// Derived printers choose the fit-to-page tags, the logo link, how print data is prepared and
    /// how HTML is fitted; this class handles the options, XSLT rendering and temporary files.
    /// </summary>
    public abstract class BaseCDocPrinter : CDocPreview, IDisposable
    {
        protected const string FILE_EXTENSION = "html";
        protected const string PRINT_XSLT_PATH = @"%CommonProgramFiles%\SelraNia\Preview\Print.xslt";
        protected const string FIT_TO_PAGE_HTML_TAGS = @"TABLE,TBODY,COL,TR,TD";
        protected const string FIT_TO_PAGE_HTML_TAG_IDS = @"AB_Description,AB_Activity";

        /// <summary>
        /// Resolved once per process from PRINT_XSLT_PATH by EnvironmentVariableUtility.ExpandPath
        /// and shared by every printer instance.
        /// </summary>
        protected static readonly string _printXsltPath;

        protected string _printLogoLink;
        /// <summary>
        /// Holds every file written by CreatePreviewFile. Files are added with keepFile false so
        /// that Dispose removes them.
        /// </summary>
        protected readonly TempFileCollection _tempFiles;

        protected List<string> _fitToPageHtmlTags;
        protected List<string> _fitToPageHtmlTagIds;
        protected PrintOptions _options;


        static BaseCDocPrinter()
        {
            bool valueChanged;
            _printXsltPath = EnvironmentVariableUtility.ExpandPath(PRINT_XSLT_PATH, out valueChanged);
        }

        /// <summary>
        /// userID is set before Init because Init calls abstract members, whose overrides run
        /// before the derived constructor body and must not rely on state set there. options must
        /// not be null, since SetOptions reads its properties.
        /// </summary>
        protected BaseCDocPrinter(long userID, PrintOptions options)
        {
            _tempFiles = new TempFileCollection();
            this.userID = userID;
            Init(options);
        }

        protected abstract string GetCustomFitToPageHtmlTags();
        protected abstract CDocDataSet EnsurePrintData(long userId, CDocDataSet data, PrintOptions options);
        protected abstract string FitHtmlToPage(string html);
        protected abstract string CreatePrintLogoLink();


        private void Init(PrintOptions options)
        {
            // A null from the override falls back to "TABLE,TBODY,COL,TR,TD"; an empty string
            // gives an empty list, which turns fit-to-page off in CreatePreviewFile.
            _fitToPageHtmlTags = CreateListFromCsv(GetCustomFitToPageHtmlTags() ?? FIT_TO_PAGE_HTML_TAGS);
            _fitToPageHtmlTagIds = CreateListFromCsv(FIT_TO_PAGE_HTML_TAG_IDS);
            _printLogoLink = CreatePrintLogoLink();
            SetOptions(options);
        }


        /// <summary>
        /// The abstract EnsurePrintData receives the current _options, which the constructor has
        /// already set through SetOptions. GetHtml then renders the prepared data with the print
        /// XSLT.
        /// </summary>
        public string CreatePreview(CDocDataSet data)
        {
            ExceptionHelper.ThrowIfArgumentNull(data, "data");

            CDocDataSet dataToPrint = EnsurePrintData(userID, data, _options);
            string html = GetHtml(dataToPrint, _printXsltPath);
            return html;
        }

        /// <summary>
        /// The given options replace the stored ones for this call and every later one, including
        /// the base class's Top* limits.
        /// </summary>
        public string CreatePreview(CDocDataSet data, PrintOptions options)
        {
            SetOptions(options);
            return CreatePreview(data);
        }

        /// <summary>
        /// Fitting errors are logged and the unfitted HTML is written, so a preview file is
        /// produced either way. The file is added to _tempFiles before it is written, so Dispose
        /// deletes it.
        /// </summary>
        public string CreatePreviewFile(CDocDataSet data)
        {
            // Passing _options back through SetOptions only re-applies the current options.
            string html = CreatePreview(data, _options);
            string file = TempFile.GetPath(FILE_EXTENSION);

            if (_options.FitToPage && _fitToPageHtmlTags.Count > 0)
            {
                try
                {
                    html = FitHtmlToPage(html);
                }
                catch (Exception ex)
                {
                    ClientLog.Error("Failed to fit HTML to page.", ex);//top level preview should not be failed
                }
            }

            _tempFiles.AddFile(file, false);
            File.WriteAllText(file, html);

            return file;
        }

        /// <summary>
        /// Works like the dataset overload but takes HTML produced elsewhere; only the FitToPage
        /// option is consulted.
        /// </summary>
        public string CreatePreviewFile(string preview)
        {
            string file = TempFile.GetPath(FILE_EXTENSION);

            if (_options.FitToPage && _fitToPageHtmlTags.Count > 0)
            {
                try
                {
                    preview = FitHtmlToPage(preview);
                }
                catch (Exception ex)
                {
                    ClientLog.Error("Failed to fit HTML to page.", ex);//top level preview should not be failed
                }
            }

            _tempFiles.AddFile(file, false);
            File.WriteAllText(file, preview);

            return file;
        }

        /// <summary>
        /// True when the trimmed text starts with a digit and does not end with '%'. "120px" and "
        /// 12 " give true; "50%", "auto", "" and null give false.
        /// </summary>
        protected static bool IsSizeAbsolute(string size)
        {
            if (size == null)
            {
                return false;
            }

            char[] chrs = size.Trim().ToCharArray();
            return chrs.Length > 0 && Char.IsDigit(chrs[0]) && chrs[chrs.Length - 1] != '%';
        }


        public string CreatePreviewFile(CDocDataSet data, PrintOptions options)
        {
            SetOptions(options);
            return CreatePreviewFile(data);
        }

        public void PrintDetails(string file)
        {
            // Double quotes are removed so the path stays one quoted argument; a null file becomes
            // an empty path.
            string safeFile = (file ?? string.Empty).Replace("\"", string.Empty);
            var p = Process.Start("rundll32.exe",
                Environment.ExpandEnvironmentVariables(@"%windir%\System32\mshtml.dll,PrintHTML """ + safeFile + @""""));
            // Blocks until the started process is waiting for input.
            p.WaitForInputIdle();
        }

        public void ShowPreview(string file)
        {
            string safeFile = (file ?? string.Empty).Replace("\"", string.Empty);
            // Starts the browser with no home page and returns at once without waiting for it.
            Process.Start("IExplore.exe", "-nohome \"" + safeFile + "\"");
        }

        public void SetOptions(PrintOptions options)
        {
            _options = options;
            // 0xFFFF, the largest ushort, stands for no limit, and a switched-off option gives 0.
            // For example, ItemDisplayUpdates with ItemNumUpdates 10 sets TopLatestActivities to
            // 10.
            TopLatestActivities = options.ItemDisplayUpdates ? (ushort)options.ItemNumUpdates : (ushort)0;
            TopAttachments = options.ItemDisplayAttachments ? (ushort)0xFFFF : (ushort)0;
            TopAdditionalDetails = options.ItemDisplayAttributes ? (ushort)0xFFFF : (ushort)0;
            TopSubItems = options.SubItemDisplaySubItems ? (ushort)0xFFFF : (ushort)0;
            // Related documents are shown exactly when sub items are.
            TopRelatedDocuments = TopSubItems;
        }

        /// <summary>
        /// Works on a copy made with DataSet.Copy, so the caller's dataset keeps its rows; every
        /// argument must be non-null. Activities come from getActivitiesMethod. Sub items come
        /// first from getItemFromCacheMethod and, when the cached copy is stale, from
        /// getItemFromServerMethod.
        /// </summary>
        public static CDocDataSet EnsurePrintData(Int64 userID, CDocDataSet data, PrintOptions options,
            GetCDocDelegate getActivitiesMethod, GetCDocDelegate<CDocDataSet> getItemFromCacheMethod, 
            GetCDocDelegate<CDocDataSet> getItemFromServerMethod)
        {            
            if (data == null) throw new ArgumentNullException("data");
            if (options == null) throw new ArgumentNullException("options");
            if (getActivitiesMethod == null) throw new ArgumentNullException("getActivitiesMethod");
            if (getItemFromCacheMethod == null) throw new ArgumentNullException("getItemFromCacheMethod");
            if (getItemFromServerMethod == null) throw new ArgumentNullException("getItemFromServerMethod");

            CDocDataSet ds =  (CDocDataSet)data.Copy();

            // Setup process relations
            DataColumn RelationColumn = new DataColumn(ds.Docs.DocIDColumn.ColumnName);
            // The added column has the same name as Docs.DocID and records which document each
            // activity row belongs to. Activities must not already have a column with that name,
            // or Add throws.
            ds.Activities.Columns.Add(RelationColumn);

            // The primary item's activities are fetched again when the count held is known (not
            // -1) and below ItemNumUpdates. With 3 held and 10 wanted they are refetched; with -1
            // or 12 held, the existing rows are only tagged with the primary DocID.
            if (ds.CurrentActivities != -1 && ds.CurrentActivities < options.ItemNumUpdates)
            {
                ds.Activities.Clear();
                //there is a limit in amount of updates/activities in response so it cann't be applied here. So updates count should be limited after receiving properly number of updates.
                CDocDataSet tempds = getActivitiesMethod(new ItemRef(userID, ds.PrimaryDoc.DocID));
                CDocDataSet.CopyActivities(ds.PrimaryDoc.DocID, tempds, ds);
            }
            else
            {
                foreach (CDocDataSet.ActivitiesRow r in ds.Activities)
                {
                    r[RelationColumn] = ds.PrimaryDoc.DocID;
                }
            }

            ds.Activities.AcceptChanges();
            DataSetHelper.NormalizeTransactions(ds, options.ItemNumUpdates);

            // If need to display sub items
            if (options.SubItemDisplaySubItems || options.ItemDisplayUpdates || options.SubItemDisplayAttributes || options.SubItemDisplayResponseFields)
                for (int i = 1; i < ds.Docs.Count; i++)
                {
                    CDocDataSet.DocsRow drow = ds.Docs[i];

                    // Get sub item
                    if (drow.DocID >= 0)
                    {
                        // Get sub item
                        CDocDataSet dschild = getItemFromCacheMethod(new ItemRef(userID, drow.DocID));

                        // A sub item that is missing from the cache is logged and skipped; the
                        // server is not asked for it.
                        if (dschild == null)
                        {
                            ClientLog.WarnFormat("Item #{0} not found.", drow.DocID);
                            continue;
                        }

                        // Check if cached data has been updated
                        if (dschild.PrimaryDoc.TStamp < drow.TStamp)
                        {
                            dschild = getItemFromServerMethod(new ItemRef(userID, drow.DocID));
                        }

                        // Process sub item updates and responses
                        if (options.SubItemDisplayUpdates)
                        {
                            // Uses the same refetch rule as the primary item, with
                            // SubItemNumUpdates. The sub item's activities are added to ds next to
                            // the primary item's, not in their place. The limit is applied to the
                            // fetched set in one branch and to the child set in the other, in both
                            // cases before copying.
                            if (dschild.CurrentActivities != -1 && dschild.CurrentActivities < options.SubItemNumUpdates)
                            {
                                CDocDataSet tempds = getActivitiesMethod(new ItemRef(userID, dschild.PrimaryDoc.DocID));
                                DataSetHelper.NormalizeTransactions(tempds, options.SubItemNumUpdates);
                                CDocDataSet.CopyActivities(dschild.PrimaryDoc.DocID, tempds, ds);
                            }
                            else
                            {
                                DataSetHelper.NormalizeTransactions(dschild, options.SubItemNumUpdates);
                                CDocDataSet.CopyActivities(dschild, ds);
                            }

                            ds.Activities.AcceptChanges();
                        }

                        if (options.ItemDisplayAttributes || options.SubItemDisplayResponseFields)
                        {
                            // Fixup user data
                            foreach (CDocDataSet.CustomFieldsRow CustomFieldRow in dschild.CustomFields)
                                if (ds.Users.FindByPrincipalID(CustomFieldRow.PrincipalID) == null)
                                    ds.Users.ImportRow(dschild.Users.FindByPrincipalID(CustomFieldRow.PrincipalID));

                            // Fixup custom fields
                            foreach (CDocDataSet.CustomFieldsRow CustomFieldRow in dschild.CustomFields)
                                if (ds.CustomFields.FindByDocIDFieldIDPrincipalID(dschild.PrimaryDoc.DocID, CustomFieldRow.FieldID, CustomFieldRow.PrincipalID) == null)
                                    ds.CustomFields.Rows.Add(dschild.PrimaryDoc.DocID, CustomFieldRow.FieldID, CustomFieldRow.PrincipalID,
                                                                CustomFieldRow.IsStringValueNull() ? DBNull.Value : (object)CustomFieldRow.StringValue,
                                                                CustomFieldRow.IsIntValueNull() ? DBNull.Value : (object)CustomFieldRow.IntValue,
                                                                CustomFieldRow.IsFloatValueNull() ? DBNull.Value : (object)CustomFieldRow.FloatValue,
                                                                CustomFieldRow.IsDateValueNull() ? DBNull.Value : (object)CustomFieldRow.DateValue,
                                                                CustomFieldRow.FieldName, CustomFieldRow.FieldDisplayString,
                                                                CustomFieldRow.FieldUsage, CustomFieldRow.FieldDataType);

                            ds.CustomFields.AcceptChanges();
                        }
                    }
                }

            // Marks all added rows as unchanged before the copy is returned.
            ds.AcceptChanges();
            return ds;
        }

        /// <summary>
        /// ItemResponseFields is set only for ItemPrintOptions, so DocPrintOptions always passes 0.
        /// For the other flags 0xFFFF means show all and 0 means hide. SubItemUpdates carries the
        /// count itself, such as 10, or 0 when sub-item updates are off. A null logo link is passed
        /// as an empty string.
        /// </summary>
        protected override XsltArgumentList GetArguments(CDocDataSet doc)
        {
            XsltArgumentList xlst = base.GetArguments(doc);
            var itemOptions = _options as ItemPrintOptions;
            int itemResponseFields = 0;

            if (itemOptions != null)
            {
                itemResponseFields = itemOptions.ItemDisplayResponseFields ? 0xFFFF : 0;
            }

            xlst.AddParam("ItemResponseFields", String.Empty, itemResponseFields);
            xlst.AddParam("SubItemAttributes", String.Empty, _options.SubItemDisplayAttributes ? (object)(ushort)0xFFFF : 0);
            xlst.AddParam("SubItemResponseFields", String.Empty, _options.SubItemDisplayResponseFields ? (object)(ushort)0xFFFF : 0);
            xlst.AddParam("SubItemUpdates", String.Empty, _options.SubItemDisplayUpdates ? _options.SubItemNumUpdates : 0);
            xlst.AddParam("PrintLogoLink", String.Empty, _printLogoLink ?? "");

            return xlst;
        }

        /// <summary>
        /// Splits on commas, drops empty entries, then trims: "TABLE, TD,,TR" gives TABLE, TD and
        /// TR. "A, ,B" keeps an empty string, because the blank entry is trimmed only after empty
        /// entries are removed.
        /// </summary>
        private static List<string> CreateListFromCsv(string csv)
        {
            string[] split = csv.Split(new[]{',' }, StringSplitOptions.RemoveEmptyEntries);
            return new List<string>(Array.ConvertAll(split, x => x.Trim()));
        }


        /// <summary>
        /// Deletes every file that CreatePreviewFile returned, so a browser or print job still
        /// reading one of them must finish first.
        /// </summary>
        public void Dispose()
        {
            _tempFiles.Delete();
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Pair of user and document IDs passed to the fetch delegates that EnsurePrintData takes.
        /// </summary>
        public struct ItemRef
        {
            public long UserID;
            public long DocID;
            public ItemRef(long userId, long docId)
            {
                UserID = userId;
                DocID = docId;
            }
        }

        /// <summary>
        /// Both delegates fetch an item's dataset by ItemRef. EnsurePrintData uses the non-generic
        /// one for activities and the generic one for cached and server copies of sub items.
        /// </summary>
        public delegate CDocDataSet GetCDocDelegate(ItemRef itemRef);
        public delegate T GetCDocDelegate<out T>(ItemRef itemRef);
    }

    public static class PreviewRulesHelper
    {
        /// <summary>
        /// Hides items by rewriting opening tags written exactly as '&lt;tag class="X" style="'.
        /// hideRule closes the class value and puts its style first, so '&lt;tr class="42"
        /// style="color:red"&gt;' becomes '&lt;tr class="42" style="visibility: hidden;
        /// color:red"&gt;'. Tags in any other form are left as they are. display: none removes the
        /// element from the layout, while visibility: hidden keeps its space. Null or empty fields
        /// return html unchanged.
        /// </summary>
        public static string HideFields(string html, List<string> fields, bool displayNone = false)
        {
            string hideRule = displayNone ? "\" style=\"display: none; " : "\" style=\"visibility: hidden; ";

            if (fields != null && fields.Count > 0)
            {
                foreach (string rule in fields)
                {
                    long id;
                    //fields and attributes
                    if (long.TryParse(rule, out id))
                    {
                        html = html.Replace("<tr class=\"" + id + "\" style=\"", "<tr class=\"" + id + hideRule);
                        html = html.Replace("<td class=\"" + id + "\" style=\"", "<td class=\"" + id + hideRule);
                    }
                    else if (rule.StartsWith("AttachID"))//attachments
                    {
                        html = html.Replace("<tr class=\"" + rule + "\" style=\"", "<tr class=\"" + rule + hideRule);
                    }
                    else
                    {
                        //for static fields
                        switch (rule)
                        {
                            case "TO":
                                html = html.Replace("<td class=\"RecipientsText\" style=\"", "<td class=\"RecipientsText" + hideRule);
                                html = html.Replace("<td class=\"MainTableLeftPart RecipientsTD\" style=\"", "<td class=\"MainTableLeftPart RecipientsTD" + hideRule);
                                break;
                            case "CC":
                                html = html.Replace("<td class=\"ViewersText\" style=\"", "<td class=\"ViewersText" + hideRule);
                                html = html.Replace("class=\"CCTD\" style=\"", "class=\"CCTD" + hideRule);
                                break;
                            case "Description":
                                html = html.Replace("<div class=\"DescriptionText\" style=\"", "<div class=\"DescriptionText" + hideRule); // DescriptionHTML
                                html = html.Replace("<td id=\"AB_Description\" style=\"", "<td id=\"AB_Description" + hideRule);
                                break;
                            case "Subject":
                                html = html.Replace("class=\"ItemSubject\" style=\"", "class=\"ItemSubject" + hideRule);
                                html = html.Replace("<td class=\"" + rule + "Text\" style=\"", "<td class=\"" + rule + "Text" + hideRule);
                                break;
                            case "StartDate":
                                html = html.Replace("<td class=\"" + rule + "Text\" style=\"", "<td class=\"" + rule + "Text" + hideRule);
                                html = html.Replace("<td class=\"MainTableRightPart StartDateTD\" style=\"", "<td class=\"MainTableRightPart StartDateTD" + hideRule);
                                break;
                            case "DueDate":
                                html = html.Replace("<td class=\"" + rule + "Text\" style=\"", "<td class=\"" + rule + "Text" + hideRule);
                                html = html.Replace("<td class=\"MainTableRightPart DueDateTD\" style=\"", "<td class=\"MainTableRightPart DueDateTD" + hideRule);
                                break;
                            // Any other name hides its '{name}Text' cell and, as in the
                            // Description case, the AB_Description cell.
                            default:
                                html = html.Replace("<td class=\"" + rule + "Text\" style=\"", "<td class=\"" + rule + "Text" + hideRule);
                                html = html.Replace("<td id=\"AB_Description\" style=\"", "<td id=\"AB_Description" + hideRule);
                                break;
                        }
                    }
                }
            }

            return html;
        }

    }
}
