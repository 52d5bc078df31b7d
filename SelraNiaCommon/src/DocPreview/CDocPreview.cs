/*
 * Turns a CDocDataSet item into preview HTML by serializing a copy of it to XML, post-processing
 * that XML, and running it through a compiled XSLT stylesheet. The static constructor resolves the
 * default, editable and quick-document stylesheet paths, compiles them into the shared transform
 * cache, and reads link and feature settings. Instance fields hold display options, chiefly the
 * Top* section values, which GetArguments passes to the stylesheet as parameters. The static
 * preset methods create an instance, set those values and call GetHtml. Quick documents use their
 * own stylesheet, and their sub-item rows are trimmed and their descriptions shortened before
 * serialization.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Resources;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Threading;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Utilities;
using SelraNia.Common.Entities;
using SelraNia.Common.Helpers;
using System.Diagnostics;
using SelraNia.Common.API;
using SelraNia.Common.Config;
using SelraNia.Common.Logging;
using System.Data;
using SelraNia.Common.Types;
using NEnumHelper = SelraNia.Shared.Resources.Enums;

namespace SelraNia.Common.DocPreview
{
		public class CDocPreview
		{
				public const int TransactionTimestamp = -1;
				public const string PlaceHolderHeader = "<!--HEADER-->";
				public const string PlaceHolderFooter = "<!--FOOTER-->";

				/// <summary>
				/// Patterns used by FixRichHTML: BodyRegEx captures the word in the body tag's dir
				/// attribute, with optional quotes, and ABDIVWrapper detects a SelraNiaWrapper DIV
				/// that has already been inserted.
				/// </summary>
				private const string BodyRegEx = "<BODY.*?dir=\\\"{0,1}(\\w+)\\\"{0,1}.*?>";
				private const string ABDIVWrapper = "<DIV.*?class=\"{0,1}SelraNiaWrapper\"{0,1}.*?dir=(\\w+).*?>";
				private const string BodyStartRegEx = "<BODY.*?>";
				private const string BodyEndRegEx = "</BODY.*?>";

				/// <summary>
				/// ushort.MaxValue is the default for every section value that GetArguments passes
				/// to the stylesheet; presets lower individual sections to 0, 1 or a small count.
				/// </summary>
				private const ushort defaultTopGeneralDetails = ushort.MaxValue;
				private const ushort defaultTopAdditionalDetails = ushort.MaxValue;
				private const ushort defaultTopDescription = ushort.MaxValue;
				private const ushort defaultTopLatestActivities = ushort.MaxValue;
				private const ushort defaultTopAttachments = ushort.MaxValue;
				private const ushort defaultTopRelatedDocuments = ushort.MaxValue;
				private const ushort defaultTopUserStatus = ushort.MaxValue;
				private const ushort defaultTopSubItems = ushort.MaxValue;
				//For QuickDoc Element	                                      
				private const ushort DEFAULT_QADE_DESCRIPTION_LINE_COUNT = 3;
				/// <summary>
				/// GetQADEDescription inserts a line break after every 79 non-newline characters
				/// and appends this suffix when it cuts the text short.
				/// </summary>
				private const ushort defaultQADEDescriptionLineLength = 79;
				private const string defaultQADEDescriptionSuffix = "...";

				/// <summary>
				/// Passed to the stylesheet as the UserID parameter and used as the user for the
				/// custom-template lookup in GetArguments; it stays 0 unless set.
				/// </summary>
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				protected long userID = 0;
				/// <summary>
				/// Lock object taken by GetCompiledTransform around checking the cache and loading
				/// a missing transform.
				/// </summary>
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				private object syncRoot = new Object();
				/// <summary>
				/// Maps the keys "default", "editable" and "QD" to their resolved stylesheet paths;
				/// the static constructor fills it and compiles every entry up front.
				/// </summary>
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				private static Dictionary<string, string> defaultXslTransformPaths = new Dictionary<string, string>();
				private static string defaultXslTransformPath = null;
				private static string defaultEditableEmailTransformPath = null;
				private static string defaultQADEXslTransformPath = null;
				private static string defaultWebUIXslTransformPath = null;
				private static string defaultWebUIQADEXslTransformPath = null;
				/// <summary>
				/// Cache keys for the three preloaded stylesheets. Ad-hoc stylesheets are cached
				/// under their file path instead.
				/// </summary>
				private static string defaultXslTransform = "default";
				private static string defaultEditableEmailTransform = "editable";
				private static string defaultQADEXslTransform = "QD";

				/// <summary>
				/// Each of the three stylesheet paths is read from a settings key first. If the
				/// read throws or the expanded file does not exist, the catch block uses the
				/// application-settings path. If that file is also missing, the exception escapes
				/// the static constructor, so every later use of the type fails with a
				/// TypeInitializationException.
				/// </summary>
				static CDocPreview()
				{
						bool fileFound = false;
						try
						{
								string xsltPath = GlobalSettings.Logic.SettingsLogic.Read<string>(SettingsKey.TaskPreviewXSLT);
								defaultXslTransformPath = EnvironmentVariableUtility.ExpandPath(xsltPath, out fileFound);
								if (!fileFound)
								{
										throw new FileNotFoundException(string.Format("Cannot find file '{0}'.", xsltPath));
								}
						}
						catch
						{
								defaultXslTransformPath = EnvironmentVariableUtility.ExpandPath(Properties.Settings.Default.PreviewTransformPath, out fileFound);
								if (!fileFound)
								{
										throw new FileNotFoundException(string.Format("Cannot find file '{0}'.", Properties.Settings.Default.PreviewTransformPath));
								}
						}

						defaultXslTransformPaths.Add(defaultXslTransform, defaultXslTransformPath);

						try
						{
								string editableEmailPath = GlobalSettings.Logic.SettingsLogic.Read<string>(SettingsKey.EditableEmailPreview);
								defaultEditableEmailTransformPath = EnvironmentVariableUtility.ExpandPath(editableEmailPath, out fileFound);
								if (!fileFound)
								{
										throw new FileNotFoundException(string.Format("Cannot find file '{0}'.", editableEmailPath));
								}
						}
						catch
						{
								defaultEditableEmailTransformPath = EnvironmentVariableUtility.ExpandPath(Properties.Settings.Default.EditablePreviewTransformPath, out fileFound);
								if (!fileFound)
								{
										throw new FileNotFoundException(string.Format("Cannot find file '{0}'.", Properties.Settings.Default.EditablePreviewTransformPath));
								}
						}

						defaultXslTransformPaths.Add(defaultEditableEmailTransform, defaultEditableEmailTransformPath);

						try
						{
								string qadePath = GlobalSettings.Logic.SettingsLogic.Read<string>(SettingsKey.DocPreviewXSLT);
								defaultQADEXslTransformPath = EnvironmentVariableUtility.ExpandPath(qadePath, out fileFound);
								if (!fileFound)
								{
										throw new FileNotFoundException(string.Format("Cannot find file '{0}'.", qadePath));
								}
						}
						catch
						{
								defaultQADEXslTransformPath = EnvironmentVariableUtility.ExpandPath(Properties.Settings.Default.PreviewQADETransformPath, out fileFound);
								if (!fileFound)
								{
										throw new FileNotFoundException(string.Format("Cannot find file '{0}'.", Properties.Settings.Default.PreviewQADETransformPath));
								}
						}

						defaultXslTransformPaths.Add(defaultQADEXslTransform, defaultQADEXslTransformPath);

						// The WebUI paths are not checked here; fileFound is ignored. A missing
						// file surfaces only later, as the FileNotFoundException thrown by
						// GetHtml(doc, xsltUri).
						defaultWebUIXslTransformPath = EnvironmentVariableUtility.ExpandPath(Properties.Settings.Default.PreviewWebUITransformPath, out fileFound);
						defaultWebUIQADEXslTransformPath = EnvironmentVariableUtility.ExpandPath(Properties.Settings.Default.PreviewWebUIQADETransformPath, out fileFound);

						// Compiles the three registered stylesheets now, so the first preview does
						// not pay the compile cost.
						LoadTransform(defaultXslTransformPaths);

						attachmentLink = GlobalSettings.Logic.SettingsLogic.Read<string>(SettingsKey.AttachmentLink);
						documentLink = GlobalSettings.Logic.SettingsLogic.Read<string>(SettingsKey.DocumentLink);
						itemPreviewLink = GlobalSettings.Logic.SettingsLogic.Read<string>(SettingsKey.ItemPreviewLink);
						// The user image link is optional. If reading it fails, the error is only
						// traced, the field stays null, and GetArguments then leaves out the
						// ImageHandlerLink parameter.
						try
						{
								userImageLink = GlobalSettings.Logic.SettingsLogic.Read<string>(SettingsKey.UserImageLink);
						}
						catch (Exception ex)
						{
								Trace.TraceError(ex.Message);
						}
						allowChangeFromUser = GlobalSettings.Logic.SettingsLogic.Read<bool>(SettingsKey.AllowChangeFromUser);
						allowSplitItem = GlobalSettings.Logic.SettingsLogic.Read<bool>(SettingsKey.AllowSplitItem);
						useDateTime = GlobalSettings.Logic.SettingsLogic.Read<bool>(SettingsKey.UseDateTime);
				}

				/// <summary>
				/// Static field initializers run before the static constructor body, whatever their
				/// position in the file, so this cache already exists when the constructor calls
				/// LoadTransform.
				/// </summary>
				private static readonly CDocPreviewTransforms transforms = new CDocPreviewTransforms();

				/// <summary>
				/// Mail info shown, more-link hidden, and every section at ushort.MaxValue.
				/// </summary>
				public CDocPreview()
						: this(true, false, defaultTopGeneralDetails, defaultTopAdditionalDetails, defaultTopDescription, defaultTopLatestActivities, defaultTopAttachments, defaultTopRelatedDocuments, defaultTopUserStatus)
				{
				}
				public CDocPreview(bool showMailInfo, bool showMoreLink)
						: this(showMailInfo, showMoreLink, defaultTopGeneralDetails, defaultTopAdditionalDetails, defaultTopDescription, defaultTopLatestActivities, defaultTopAttachments, defaultTopRelatedDocuments, defaultTopUserStatus)
				{
				}

				private ushort topGeneralDetails;
				private ushort topAdditionalDetails;
				private ushort topDescription;
				private ushort topLatestActivities;
				private ushort topAttachments;
				private ushort topRelatedDocuments;
				private ushort topUserStatus;
				private ushort topSubItems = defaultTopSubItems;
				private bool showMailInfo = false;
				private bool showMoreLink = false;
				/// <summary>
				/// These static readonly values are overwritten by the static constructor, which
				/// assigns them from settings.
				/// </summary>
				private static readonly bool allowChangeFromUser = false;
				private static readonly bool allowSplitItem = false;
				public static readonly bool useDateTime;

				private static readonly string attachmentLink = null;
				private static readonly string documentLink = null;
				private static readonly string itemPreviewLink = null;
				private static readonly string userImageLink = null;
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				private PreviewHost host = PreviewHost.Browser;
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				private bool showAttachmentLink = true;

				/// <summary>
				/// TopSubItems is not a parameter here; it keeps its field default of
				/// ushort.MaxValue until set through the property.
				/// </summary>
				public CDocPreview(bool showMailInfo, bool showMoreLink, ushort topGeneralDetails, ushort topAdditionalDetails, ushort topDescription, ushort topLatestActivities, ushort topAttachments, ushort topRelatedDocuments, ushort topUserStatus)
				{

						this.ShowMailInfo = showMailInfo;
						this.ShowMoreLink = showMoreLink;
						this.TopGeneralDetails = topGeneralDetails;
						this.TopAdditionalDetails = topAdditionalDetails;
						this.TopDescription = topDescription;
						this.TopLatestActivities = topLatestActivities;
						this.TopAttachments = topAttachments;
						this.TopRelatedDocuments = topRelatedDocuments;
						this.TopUserStatus = topUserStatus;
				}

				public static string AttachmentLink
				{
						[DebuggerNonUserCode]
						get { return attachmentLink; }
				}

				public static string DocumentLink
				{
						[DebuggerNonUserCode]
						get { return documentLink; }
				}
				public bool ShowAttachmentLink
				{
						[DebuggerNonUserCode]
						get { return showAttachmentLink; }
						[DebuggerNonUserCode]
						set { showAttachmentLink = value; }
				}

				public long UserID
				{
						[DebuggerNonUserCode]
						get { return userID; }
						[DebuggerNonUserCode]
						set { userID = value; }
				}

				public PreviewHost Host
				{
						[DebuggerNonUserCode]
						get { return host; }
						[DebuggerNonUserCode]
						set { host = value; }
				}

				public bool ShowMailInfo
				{
						[DebuggerNonUserCode]
						get { return showMailInfo; }
						[DebuggerNonUserCode]
						set { showMailInfo = value; }
				}

				public bool ShowMoreLink
				{
						[DebuggerNonUserCode]
						get { return showMoreLink; }
						[DebuggerNonUserCode]
						set { showMoreLink = value; }
				}

				public ushort TopGeneralDetails
				{
						[DebuggerNonUserCode]
						get { return topGeneralDetails; }

						[DebuggerNonUserCode]
						set { topGeneralDetails = value; }
				}

				public ushort TopAdditionalDetails
				{
						[DebuggerNonUserCode]
						get { return topAdditionalDetails; }

						[DebuggerNonUserCode]
						set { topAdditionalDetails = value; }
				}

				public ushort TopDescription
				{
						[DebuggerNonUserCode]
						get { return topDescription; }

						[DebuggerNonUserCode]
						set { topDescription = value; }
				}

				public ushort TopLatestActivities
				{
						[DebuggerNonUserCode]
						get { return topLatestActivities; }

						[DebuggerNonUserCode]
						set { topLatestActivities = value; }
				}

				public ushort TopAttachments
				{
						[DebuggerNonUserCode]
						get { return topAttachments; }

						[DebuggerNonUserCode]
						set { topAttachments = value; }
				}

				public ushort TopRelatedDocuments
				{
						[DebuggerNonUserCode]
						get { return topRelatedDocuments; }

						[DebuggerNonUserCode]
						set { topRelatedDocuments = value; }
				}

				public ushort TopSubItems
				{
						[DebuggerNonUserCode]
						get { return topSubItems; }

						[DebuggerNonUserCode]
						set { topSubItems = value; }
				}

				public ushort TopUserStatus
				{
						[DebuggerNonUserCode]
						get { return topUserStatus; }

						[DebuggerNonUserCode]
						set { topUserStatus = value; }
				}

				/// <summary>
				/// Uses a default-configured instance, limits quick-document descriptions to three
				/// lines, and adds no IsQD column.
				/// </summary>
				public static string DocToXml(CDocDataSet doc)
				{
						CDocPreview temp = new CDocPreview();
						return temp.DocToXml(doc, true, false);
				}

				/// <summary>
				/// Builds the XML passed to the stylesheet. All row edits and added columns go to a
				/// copy, so the caller's dataset is left untouched. Status codes and date-time
				/// values in the resulting text are then rewritten for the current culture.
				/// </summary>
				private string DocToXml(CDocDataSet doc, bool limitQuickDocDescription, bool AddIsQdToXml)
				{
						string xml = "";

						using (CDocDataSet copy = (CDocDataSet)doc.Copy())
						{
								// Quick documents keep their sub-item rows with shortened
								// descriptions. For all other items the plain DescriptionText is
								// cleared on every row, so only the HTML description is
								// serialized.
								if (doc.IsQuickDoc())
								{
										FormatQADEDataSet(copy, doc, limitQuickDocDescription);
								}
								else
								{
										for (int i = 0; i < copy.Docs.Count; i++)
										{
												copy.Docs[i].DescriptionText = null;
										}
										copy.Docs.AcceptChanges();
								}
								// Only the editable path asks for this column; it is set on the
								// primary row alone.
								if (AddIsQdToXml)
								{
										DataColumn isQD = copy.Docs.Columns.Add("IsQD", typeof(bool));
										copy.PrimaryDoc[isQD.Ordinal] = copy.IsQuickDoc();
								}

								DataSetHelper.NormalizeTransactions(copy);

								// Adds a display text per activity. User activities with rich text
								// become "author name: plain text", with line breaks turned into
								// <br/>. All other activities, and user activities without rich
								// text, use SysText unchanged.
								copy.Activities.Columns.Add("RichPlainDescription", typeof(string));
								foreach (var act in copy.Activities)
								{
										if (act.ActivityType == (short)ActivityTypeEnum.User)
										{
												if (string.IsNullOrEmpty(act.RichDescription))
												{
														act["RichPlainDescription"] = act.SysText;
												}
												else
												{
														var plainDescription = HtmlTool.ConvertToText(act.RichDescription, HtmlTool.Method.Regex, HtmlTool.Options.FormatList).Replace(Environment.NewLine, "<br/>");

														act["RichPlainDescription"] = string.Format("{0}: {1}", copy.Users.FindByPrincipalID(act.CreatedBy).PrincipalName, plainDescription);
												}
										}
										else
										{
												act["RichPlainDescription"] = act.SysText;
										}
								}

								foreach (var attachment in copy.Attachments)
								{
										attachment.GetValidUri();
								}

								// Reduces the primary description to its body content, wrapped in
								// a direction-aware DIV (see FixRichHTML), before it is embedded
								// in the XML.
								copy.PrimaryDoc.DescriptionHTML = FixRichHTML(copy.PrimaryDoc.DescriptionHTML);

								copy.Docs.Columns.Add("RichPlainDescription", typeof(string));
								// Plain-text form of the description, with line breaks as <br/>,
								// for templates that cannot render rich HTML; it falls back to
								// DescriptionText when there is no HTML (cleared above for items that are not quick documents).
								copy.PrimaryDoc["RichPlainDescription"] = string.IsNullOrEmpty(copy.PrimaryDoc.DescriptionHTML) ? copy.PrimaryDoc["DescriptionText"] as string : HtmlTool.ConvertToText(copy.PrimaryDoc.DescriptionHTML, HtmlTool.Method.Regex, HtmlTool.Options.FormatList).Replace(Environment.NewLine, "<br/>");

								//Remove namespace
								xml = XsltTools.NamespaceRegex.Replace(copy.GetXml(), "", 1);
						}

						// Both the Status and UserStatus elements hold StatusEnum codes, so the
						// same enum is translated under each tag name.
						TranslateEnumValues(typeof(StatusEnum), NEnumHelper.StatusEnum.ResourceManager, "Status", ref xml);
						TranslateEnumValues(typeof(StatusEnum), NEnumHelper.StatusEnum.ResourceManager, "UserStatus", ref xml);

						// Support timestamps (dateTime) in edit/ preview forms.
						StringBuilder xmlBuilder = new StringBuilder(xml);
						// Each date-time match is parsed and rewritten as the current culture's
						// date pattern, a space, and its time pattern. StringBuilder.Replace
						// changes every occurrence at once, so a repeated value is converted at
						// its first match. A value that DateTime.Parse rejects throws, and the
						// caller's catch block handles it.
						foreach (Match datetime in XsltTools.DateTimeRegex.Matches(xml))
						{
								DateTime dateValue = DateTime.Parse(datetime.Value);
								string dateString = dateValue.ToString(CultureHelper.CurrentDatePattern) + " " + dateValue.ToString(CultureHelper.CurrentTimePattern);
								xmlBuilder.Replace(datetime.Value, dateString);
						}

						xml = xmlBuilder.ToString();
						return xml;
				}

				/// <summary>
				/// Renders with GetHtml(doc) and writes the result to the file, wrapping any write
				/// error in a generic exception that keeps the original as InnerException.
				/// </summary>
				public void GetHtml(string outputFileName, CDocDataSet doc)
				{
						string htmlText = this.GetHtml(doc);

						try
						{
								File.WriteAllText(outputFileName, htmlText);
						}
						catch (Exception ex)
						{
								throw new Exception("Could not write output file.", ex);
						}
				}

				public void GetHtml(string outputFileName, CDocDataSet doc, string xsltUri)
				{
						string htmlText = this.GetHtml(doc, xsltUri);

						try
						{
								File.WriteAllText(outputFileName, htmlText);
						}
						catch (Exception ex)
						{
								throw new Exception("Could not write output file.", ex);
						}
				}

				public string GetHtml(CDocDataSet doc)
				{
						return this.GetHtml(doc, true);
				}

				/// <summary>
				/// Temporarily zeroes the general, additional and description values, renders with
				/// the WebUI stylesheet, and restores the previous values in finally. The instance
				/// is therefore unchanged afterwards, even if rendering throws.
				/// </summary>
				public string GetWebUIViewHtml(CDocDataSet doc)
				{
						ushort topGeneralDetailsTemp = topGeneralDetails;
						ushort topAdditionalDetailsTemp = topAdditionalDetails;
						ushort topDescriptionsTemp = topDescription;

						topGeneralDetails = 0;
						topAdditionalDetails = 0;
						topDescription = 0;
						try
						{
								return this.GetDefaultWebUIViewHtml(doc);
						}
						finally
						{
								topGeneralDetails = topGeneralDetailsTemp;
								topAdditionalDetails = topAdditionalDetailsTemp;
								topDescription = topDescriptionsTemp;
						}
				}
				/// <summary>
				/// Same as the overload above, but also overrides the latest-activities value for
				/// this one call and restores it afterwards.
				/// </summary>
				public string GetWebUIViewHtml(CDocDataSet doc, ushort activities)
				{
						ushort topLatestActivitiesTemp = topLatestActivities;
						this.topLatestActivities = activities;
						try
						{
								return this.GetWebUIViewHtml(doc);
						}
						finally
						{
								this.topLatestActivities = topLatestActivitiesTemp;
						}
				}
				public string GetFullWebUIViewHtml(CDocDataSet doc)
				{
						return GetDefaultWebUIViewHtml(doc);
				}
				/// <summary>
				/// Picks the WebUI quick-document or standard stylesheet path and renders through
				/// GetHtml(doc, xsltUri), which compiles and caches that path on first use.
				/// </summary>
				public string GetDefaultWebUIViewHtml(CDocDataSet doc)
				{
						string xslPath = doc.IsQuickDoc() ? defaultWebUIQADEXslTransformPath : defaultWebUIXslTransformPath;
						return this.GetHtml(doc, xslPath);
				}

				/// <summary>
				/// Returns null when the dataset has no primary row. Otherwise it renders with the
				/// editable stylesheet and adds the IsQD column to the XML.
				/// </summary>
				public string GetEditbleHtml(CDocDataSet doc, bool limitQuickDocDescription)
				{
						if (doc.PrimaryDoc == null)
						{
								return null;
						}

						return this.GetHtml(doc, GetCompiledTransform(defaultEditableEmailTransform, defaultEditableEmailTransformPath), limitQuickDocDescription, true);
				}

				/// <summary>
				/// Quick documents use the QD stylesheet, and the flag decides whether sub-item
				/// descriptions are cut to three lines. Other items use the default stylesheet, and
				/// the flag has no effect for them.
				/// </summary>
				public string GetHtml(CDocDataSet doc, bool limitQuickDocDescription)
				{
						if (doc.PrimaryDoc == null)
						{
								return null;
						}

						if (doc.IsQuickDoc())
						{
								return this.GetHtml(doc, GetCompiledTransform(defaultQADEXslTransform, defaultQADEXslTransformPath), limitQuickDocDescription, false);
						}

						return this.GetHtml(doc, GetCompiledTransform(defaultXslTransform, defaultXslTransformPath));
				}

				/// <summary>
				/// The file must exist. The path serves as both cache key and file path, so each
				/// distinct stylesheet file is compiled once per process.
				/// </summary>
				public string GetHtml(CDocDataSet doc, string xsltUri)
				{
						string result = "";

						if (!File.Exists(xsltUri))
						{
								throw new FileNotFoundException("Can't find XSL transformation.", xsltUri);
						}

						XsltSettings xs = new XsltSettings(true, false);
						XslCompiledTransform xslTransform = GetCompiledTransform(xsltUri, xsltUri);
						result = this.GetHtml(doc, xslTransform);
						return result;
				}

				/// <summary>
				/// The path comes only from application settings, with no settings-key lookup
				/// first, and a missing file throws before any rendering.
				/// </summary>
				public string GetHtmlForWordReports(CDocDataSet doc)
				{
						bool fileFound = false;
						string htmlTransformPath = EnvironmentVariableUtility.ExpandPath(Properties.Settings.Default.WordActivitiesPreviewTransformPath, out fileFound);
						if (!fileFound)
						{
								throw new FileNotFoundException(string.Format("Cannot find file '{0}'.", Properties.Settings.Default.WordActivitiesPreviewTransformPath));
						}

						return this.GetHtml(doc, GetCompiledTransform(htmlTransformPath, htmlTransformPath));
				}

				/// <summary>
				/// Returns the cached transform for the key, loading it from the path on a cache
				/// miss.
				/// </summary>
				private XslCompiledTransform GetCompiledTransform(string key, string path)
				{
						lock (syncRoot)
						{
								if (transforms[key] == null)
								{
										LoadTransform(key, path);
								}
						}
						return transforms[key];
				}

				private static void LoadTransform(Dictionary<string, string> paths)
				{
						foreach (string key in paths.Keys)
						{
								LoadTransform(key, paths[key]);
						}
				}

				/// <summary>
				/// Compiles one stylesheet and registers it under the key. The folder path, with a
				/// trailing backslash added, is passed as the reader's base URI so that relative
				/// includes and imports inside the stylesheet resolve against its own folder.
				/// </summary>
				private static void LoadTransform(string key, string path)
				{
						XslCompiledTransform xslTransform = new XslCompiledTransform();
						string folderPath = Path.GetDirectoryName(path);
						if (!folderPath.EndsWith("\\"))
						{
								folderPath += "\\";
						}
						TextReader transformReader = new StreamReader(path);
						XmlReader transformXmlReader = XmlReader.Create(transformReader, XsltTools.CreateXmlReaderSettings(), folderPath);
						xslTransform.Load(transformXmlReader, XsltTools.CreateXsltSettings(), new XmlUrlResolver());
						transforms.Add(key, xslTransform);
						transformReader.Close();
						transformReader.Dispose();
						transformXmlReader.Close();
				}

				private string GetHtml(CDocDataSet doc, XslCompiledTransform xslTransform)
				{
						return GetHtml(doc, xslTransform, true, false);
				}

				/// <summary>
				/// The core rendering step: doc to XML, then XML through the transform into a
				/// memory stream, then that stream read back as UTF-8 text. Any exception is logged
				/// and its message is returned in place of HTML, so callers get a string rather
				/// than an exception.
				/// </summary>
				private string GetHtml(CDocDataSet doc, XslCompiledTransform xslTransform, bool limitQuickDocDescription, bool AddIsQdToXml)
				{
						string result = "";
						try
						{
								// Aligns the UI culture with the formatting culture; the change
								// stays on the thread after the call. The resource lookups in
								// TranslateEnumValues use the UI culture, so enum names come out
								// in the same language as the dates.
								if (Thread.CurrentThread.CurrentCulture.Name != Thread.CurrentThread.CurrentUICulture.Name)
								{
										Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
								}

								string xmlDoc = this.DocToXml(doc, limitQuickDocDescription, AddIsQdToXml);

								TextReader xmlDocReader = new StringReader(xmlDoc);
								XmlReader xmlReader = XmlReader.Create(xmlDocReader, XsltTools.CreateXmlReaderSettings());

								MemoryStream temporaryStream = new MemoryStream();
								XmlWriter temporaryWriter = XmlWriter.Create(temporaryStream, XsltTools.CreateXmlWriterSettings(xslTransform));
								// Gets the parameters from the virtual GetArguments before
								// transforming, so a subclass can add or change what the
								// stylesheet receives.
								XsltArgumentList arguments = this.GetArguments(doc);
								xslTransform.Transform(xmlReader, arguments, temporaryWriter);

								System.IO.StreamReader sr = new System.IO.StreamReader(temporaryStream, Encoding.UTF8);
								// Rewinds the stream, which the writer left at its end, so the
								// reader starts from the first byte.
								temporaryStream.Position = 0;
								result = sr.ReadToEnd();

								xmlDocReader.Close();
								xmlDocReader.Dispose();
								xmlReader.Close();
								temporaryWriter.Close();
								temporaryStream.Close();
								temporaryStream.Dispose();
								sr.Close();
								sr.Dispose();
						}
						catch (Exception ex)
						{
								// Logs the failure with the item's DocID; a failure inside the
								// logging itself is swallowed by TryToLogException.
								this.TryToLogException(ex, doc);
								result = ex.Message;
						}
						return result;
				}

				/// <summary>
				/// Replaces numeric codes inside &lt;tag&gt;…&lt;/tag&gt; elements with localized
				/// enum names. For each match, the first run of digits is parsed. If it is a
				/// defined value of the enum, its name is looked up in the resource manager. The
				/// resource text is used when present; otherwise the plain enum name is used. For
				/// example, &lt;Status&gt;3&lt;/Status&gt; becomes
				/// &lt;Status&gt;name&lt;/Status&gt;, where name is the resource text for value 3.
				/// Undefined or non-numeric values are left unchanged.
				/// </summary>
				public static void TranslateEnumValues(System.Type type, ResourceManager resourceManager, string tag, ref string text)
				{
						// No Singleline option, so a match stays within one line of text.
						Regex tagRegex = new Regex(string.Format("<{0}>.*</{1}>", tag, tag));
						Regex regex = new Regex(@"\d+");

						string enumValue;
						string resourceValue;

						int value;
						string name;
						string name2;
						string localizedName;
						StringBuilder textBuilder = new StringBuilder(text);
						foreach (System.Text.RegularExpressions.Match tagMatch in tagRegex.Matches(text))
						{
								enumValue = regex.Match(tagMatch.Value).Value;

								if (int.TryParse(enumValue, out value) && System.Enum.IsDefined(type, value))
								{
										name = System.Enum.GetName(type, value);

										name2 = resourceManager.GetString(name);

										// enumValue consists only of digits, so replacing the
										// digit run inside it with the resource string simply
										// yields that string.
										localizedName = name2 == null ? name : regex.Replace(enumValue, name2);

										// Replaces every occurrence of the whole matched element
										// text, not just this one match position.
										textBuilder.Replace(tagMatch.ToString(), tagMatch.Value.Replace(enumValue, localizedName));
								}
						}
						text = textBuilder.ToString();
				}

				/// <summary>
				/// Builds the stylesheet parameters, all in the empty namespace. They include
				/// culture direction and language, display flags, links, every Top* value, the
				/// dataset's activity counters, the host as an integer, and UseDateTime as 1 or 0.
				/// </summary>
				protected virtual XsltArgumentList GetArguments(CDocDataSet doc)
				{
						XsltArgumentList arguments = new XsltArgumentList();
						arguments.AddParam("dir", "", CultureHelper.RightToLeft ? "rtl" : "ltr");
						arguments.AddParam("lang", "", CultureHelper.IsoLanguageName);
						arguments.AddParam("UserID", "", userID);
						arguments.AddParam("MailInfo", "", showMailInfo);
						arguments.AddParam("MoreLink", "", showMoreLink);
						arguments.AddParam("AllowChangeFromUser", "", allowChangeFromUser);
						arguments.AddParam("AllowSplitItem", "", allowSplitItem);
						if (showAttachmentLink)
						{
								arguments.AddParam("AttachmentLink", "", attachmentLink);
						}
						arguments.AddParam("DocumentLink", "", documentLink);
						arguments.AddParam("ItemPreviewLink", "", itemPreviewLink);
						// The parameter is added only when the setting was read successfully in
						// the static constructor.
						if (userImageLink != null)
						{
								arguments.AddParam("ImageHandlerLink", "", userImageLink);
						}
						arguments.AddParam("GeneralDetails", "", topGeneralDetails);
						arguments.AddParam("AdditionalDetails", "", topAdditionalDetails);
						arguments.AddParam("Description", "", topDescription);
						arguments.AddParam("LatestActivities", "", topLatestActivities);
						arguments.AddParam("Attachments", "", topAttachments);
						arguments.AddParam("RelatedDocuments", "", topRelatedDocuments);
						arguments.AddParam("UserStatus", "", topUserStatus);
						arguments.AddParam("TopDisplayedActivities", "", doc.TopDisplayedActivities);
						arguments.AddParam("CurrentActivities", "", doc.CurrentActivities);
						arguments.AddParam("TotalActivities", "", doc.TotalActivities);
						arguments.AddParam("PreviewHost", "", (int)host);
						// The global UseDateTime setting applies unless the item has a custom
						// template with a positive Duration. In that case the value is true only
						// when Duration equals DurationType.DateTime. A failed template lookup is
						// logged, and the global value is kept.
						bool useDateTimeIsSeleced = useDateTime;
						try
						{
								if (doc.PrimaryDoc.CustomTemplateID > 0)
								{
										Template template = TemplateCache.GetTemplate(userID, doc.PrimaryDoc.CustomTemplateID);
										if (template != null)
										{
												if (template.Duration > 0)
												{
														useDateTimeIsSeleced = template.Duration == (int)DurationType.DateTime;
												}
										}
								}
						}
						catch (Exception ex)
						{
								Log.GetLog().Error("Failed to get useDateTime for user " + userID + " and template: " + doc.PrimaryDoc.CustomTemplateID, ex);
						}
						arguments.AddParam("UseDateTime", "", useDateTimeIsSeleced ? 1 : 0);
						return arguments;
				}

				/// <summary>
				/// Changes rows only when the copy has more than one row. It rebuilds the rows as
				/// the primary row followed by at most TopSubItems Task-type rows from the
				/// original, oldest CreatedOn first. Rows of any other type are dropped. Each
				/// sub-item's description is then shortened. With TopSubItems = 0, only the primary
				/// row remains.
				/// </summary>
				private void FormatQADEDataSet(CDocDataSet docCopy, CDocDataSet doc, bool limitDescription)
				{
						if (docCopy.Docs.Count > 1)
						{
								docCopy.Docs.Clear();
								docCopy.Docs.ImportRow(doc.PrimaryDoc);

								CDocDataSet.DocsRow[] subDocs = (CDocDataSet.DocsRow[])doc.Docs.Select(string.Format("DocType = {0}", (int)DocTypeEnum.Task), "CreatedOn ASC");

								if (subDocs != null && subDocs.Length > 0)
								{
										int i = 0;
										foreach (CDocDataSet.DocsRow drDoc in subDocs)
										{
												// Stops importing once TopSubItems rows have been
												// added.
												if (i >= this.TopSubItems) { break; }

												docCopy.Docs.ImportRow(drDoc);
												i++;
										}
								}
								foreach (CDocDataSet.DocsRow drItem in docCopy.Docs.Rows)
								{
										// The primary row's description is left at full length;
										// only sub-item descriptions go through
										// GetQADEDescription.
										if (drItem.DocID != docCopy.PrimaryDoc.DocID)
										{
												drItem.DescriptionText = GetQADEDescription(drItem.DescriptionText, limitDescription);
										}
								}
						}
				}

				/// <summary>
				/// Null or empty text is returned as it is. When limiting is on, maxLines is 3;
				/// when it is off, maxLines stays -1 and the loop never stops early.
				/// </summary>
				private static string GetQADEDescription(string descriptionText, bool limitDescriptionToDefault)
				{
						if (string.IsNullOrEmpty(descriptionText))
						{
								return descriptionText;
						}
						int maxLines = -1;

						if (limitDescriptionToDefault)
						{
								maxLines = DEFAULT_QADE_DESCRIPTION_LINE_COUNT;
						}

						string result = string.Empty;

						string[] splitedLines = descriptionText.Split(new string[] { System.Environment.NewLine }, StringSplitOptions.None);
						int splitLineCount = splitedLines.Length;

						int linesCount = 0, charCount = 0, descCharCount = 0;
						int descriptionTextLength = descriptionText.Length;

						//Case 1: QD description does not contain new line charecters and it is shorter than limits.
						if (splitLineCount == 0 && descriptionTextLength < defaultQADEDescriptionLineLength)
						{
								result = descriptionText;
						}
						else if (splitLineCount == 0 && descriptionTextLength >= defaultQADEDescriptionLineLength)
						{
								result = descriptionText.Substring(defaultQADEDescriptionLineLength) + defaultQADEDescriptionSuffix;
						}
						else
						{
								//Case 2: QD description is less than limits (3 lines) but contains new line charecters.
								while (charCount < descriptionTextLength)
								{
										// Each '\n' counts as one line. Each run of 79 other
										// characters gets a NewLine inserted and also counts as a
										// line.
										if (limitDescriptionToDefault && linesCount >= maxLines)
										{
												break;
										}
										if (descriptionText[charCount].Equals('\n'))
										{
												result = result + descriptionText[charCount];
												linesCount++;
												descCharCount = 0;
										}

										else
										{
												result = result + descriptionText[charCount].ToString();
												++descCharCount;
												// Wraps after the 79th character of the current
												// line. If the next character is '\r', charCount
												// jumps two places, plus the loop increment, past
												// the characters that follow.
												if (descCharCount == 79)
												{
														result = result + Environment.NewLine;
														if (charCount + 1 < descriptionTextLength)
														{
																if (descriptionText[charCount + 1].Equals('\r'))//QD rich editor generates '\r' after new line charecter
																		charCount = charCount + 2;
														}
														linesCount++;
														descCharCount = 0;
												}
												// On the last allowed line, a '\r' right after the
												// current character counts as an extra line, so the
												// next pass stops the loop.
												if (linesCount == maxLines - 1)
												{
														// This case where the description string contains the numbers lines expected exactly but it may continue
														if (!descriptionText[charCount].Equals('\r'))
														{
																if (charCount + 1 < descriptionTextLength)
																{
																		if (descriptionText[charCount + 1].Equals('\r'))
																				linesCount++;
																}
														}
												}
										}
										charCount++;
								}
						}
						//Case 4: QD description contains 3 lines or more.
						if (charCount < descriptionTextLength - 1)
						{
								// Runs when the loop stopped before the last character. For
								// example, a 300-character text with no line breaks and limiting
								// on keeps three 79-character lines (237 characters plus the
								// inserted breaks), and then its last three characters are
								// replaced by the suffix.
								result = result.Substring(0, result.Length - 3);
								result = result + defaultQADEDescriptionSuffix;
						}
						return result;
				}

				/// <summary>
				/// Returns the content between the body tags. If the body tag carries a dir
				/// attribute and no SelraNiaWrapper DIV is present, the content is wrapped in such
				/// a DIV, with that direction and the admin font settings. For example,
				/// "&lt;html&gt;&lt;body dir=rtl&gt;x&lt;/body&gt;&lt;/html&gt;" becomes "&lt;DIV
				/// style=\"font-family:…\" class=\"SelraNiaWrapper\" dir=rtl&gt;x&lt;/DIV&gt;". Any
				/// exception is logged, and the input is returned unchanged.
				/// </summary>
				public static string FixRichHTML(string html)
				{
						string result = html;
						StringBuilder sb = new StringBuilder();
						bool isRtlOk = false;

						try
						{
								if (string.IsNullOrEmpty(html))
								{
										return result;
								}

								Regex bodyRegexOptions = new Regex(BodyRegEx, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
								Match bodyRegex = bodyRegexOptions.Match(html);
								Regex bodyStartRegexOptions = new Regex(BodyStartRegEx, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
								Match bodyStartRegex = bodyStartRegexOptions.Match(html);
								Regex bodyEndRegexOptions = new Regex(BodyEndRegEx, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
								Match bodyEndRegex = bodyEndRegexOptions.Match(html);
								Regex ABDIVWrapperRegexOptions = new Regex(ABDIVWrapper, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
								Match ABDIVWrapperRegex = ABDIVWrapperRegexOptions.Match(html);

								if (bodyRegex != null && bodyRegex.Success && !ABDIVWrapperRegex.Success)
								{
										string dir = bodyRegex.Groups[1].Value;

										// Setting body inner div font name and size from ADMIN control panel
										string editorFontAndSize = GlobalSettings.Logic.SettingsLogic.Read<string>(SettingsKey.EditorFontAndSizeDefaults);
										string size = "12";
										string name = "Tahoma";

										// The setting must be exactly "name,size". Any other
										// shape, or a null value, keeps the Tahoma 12pt defaults.
										if (editorFontAndSize != null)
										{
												string[] editorFontAndSizeArr = editorFontAndSize.Split(',');

												if (editorFontAndSizeArr.Length == 2)
												{
														name = editorFontAndSizeArr[0];
														size = editorFontAndSizeArr[1];
												}
										}

										sb = sb.Append(string.Format("<DIV style=\"font-family:" + name + "; font-size:" + size + "pt\" class=\"SelraNiaWrapper\" dir={0}>", dir));
								}
								else if (ABDIVWrapperRegex != null && ABDIVWrapperRegex.Success)
								{
										// if the flag was assigned to true the <div class=SelraNiaWrapper></div> must not be empty
										isRtlOk = true;
								}

								// When no body tag matches, Index is 0 and Value is empty, so the
								// content starts at position 0.
								int startIndex = bodyStartRegex.Index + bodyStartRegex.Value.Length;
								// When no closing body tag matches, Index is 0 and endIndex
								// becomes 0, so the content runs to the end of the string.
								// Otherwise endIndex is the number of characters from the closing
								// tag onward, which the Substring call below leaves out.
								int endIndex = html.Length - (bodyEndRegex.Index == 0 ? html.Length : bodyEndRegex.Index);

								// if the flag was assigned to trrue the <div class=SelraNiaWrapper></div> must not be empty
								// or some of the data inside will not be displayed.
								if (ABDIVWrapperRegex != null && ABDIVWrapperRegex.Success && !isRtlOk)
								{
										// if the ABDIVWrapper is found then the destination item started and data can be taken from this index
										startIndex = ABDIVWrapperRegex.Index + ABDIVWrapperRegex.Length;
								}
								sb = sb.Append(html.Substring(startIndex, html.Length - startIndex - endIndex));

								// The closing DIV is appended only in the case where the opening
								// wrapper DIV was written above.
								if (bodyRegex != null && bodyRegex.Success)
								{
										if (ABDIVWrapperRegex == null || !ABDIVWrapperRegex.Success)
										{
												sb = sb.Append("</DIV>");
										}
								}

								result = sb.ToString();
						}
						catch (Exception ex)
						{
								Log.GetLog().Error("Failed to fix directions in HTML. Using the HTML as is.", ex);
						}

						return result;
				}

				/// <summary>
				/// Returns false instead of throwing when logging fails, for example when the
				/// dataset has no primary row. This keeps the error path in GetHtml from raising a
				/// second exception.
				/// </summary>
				private bool TryToLogException(Exception ex, CDocDataSet ds)
				{
						bool result = true;
						try
						{
								Log.GetLog().Error(string.Format("Error while trying to get HTML preview for item #{0}.", ds.PrimaryDoc.DocID), ex);
						}
						catch
						{
								result = false;
						}

						return result;
				}

				/// <summary>
				/// Renders with user ID 0, so the instance's default userID is kept.
				/// </summary>
				public static string HostPreview(CDocDataSet doc, PreviewHost host)
				{
						return HostPreview(doc, host, 0);
				}

				/// <summary>
				/// Sets the general, additional, description, attachments and related sections to
				/// 1, and activities and sub-items to the maximum. A positive userid replaces the
				/// default user. The user-status section is set to 1 only when the first row's
				/// status is NotRead; otherwise it uses the maximum.
				/// </summary>
				public static string HostPreview(CDocDataSet doc, PreviewHost host, long userid)
				{
						CDocPreview preview = new CDocPreview();
						preview.ShowMailInfo = true;
						preview.TopGeneralDetails = 1;
						preview.TopAdditionalDetails = 1;
						preview.TopDescription = 1;
						preview.TopLatestActivities = defaultTopLatestActivities;
						preview.TopSubItems = defaultTopSubItems;
						preview.userID = userid > 0 ? userid : preview.userID;
						preview.TopAttachments = 1;
						preview.TopRelatedDocuments = 1;
						if (doc.Docs.Rows.Count > 0 && doc.Docs[0].Status == (short)StatusEnum.NotRead)
						{
								preview.TopUserStatus = 1;
						}
						else
						{
								preview.TopUserStatus = defaultTopUserStatus;
						}
						preview.Host = host;
						return preview.GetHtml(doc);
				}

				/// <summary>
				/// Thin variants show only the general details (value 1). Every other section
				/// except user status is set to 0.
				/// </summary>
				public static string HostPreviewThin(CDocDataSet doc, PreviewHost host)
				{
						return HostPreviewThin(doc, false, host);
				}

				public static string HostPreviewThin(CDocDataSet doc, bool showMoreLink, PreviewHost host)
				{
						return HostPreviewThin(doc, showMoreLink, 0, host);
				}

				public static string HostPreviewThin(CDocDataSet doc, bool showMoreLink, long userID, PreviewHost host)
				{
						CDocPreview preview = new CDocPreview();
						preview.UserID = userID;
						preview.ShowMailInfo = true;
						// Assigns the field directly; this is the same as going through the
						// ShowMoreLink property.
						preview.showMoreLink = showMoreLink;
						preview.TopGeneralDetails = 1;
						preview.TopAdditionalDetails = 0;
						preview.TopDescription = 0;
						preview.TopLatestActivities = 0;
						preview.TopAttachments = 0;
						preview.TopRelatedDocuments = 0;
						preview.TopUserStatus = defaultTopUserStatus;
						preview.TopSubItems = 0;
						preview.Host = host;
						return preview.GetHtml(doc);
				}

				/// <summary>
				/// Full details and description, up to 4 latest activities, and no attachments or
				/// related documents.
				/// </summary>
				public static string Preview(CDocDataSet doc)
				{
						CDocPreview preview = new CDocPreview();
						preview.ShowMailInfo = true;
						preview.TopGeneralDetails = defaultTopGeneralDetails;
						preview.TopAdditionalDetails = defaultTopAdditionalDetails;
						preview.TopDescription = defaultTopDescription;
						preview.TopLatestActivities = 4;
						preview.TopAttachments = 0;
						preview.TopRelatedDocuments = 0;
						preview.TopUserStatus = defaultTopUserStatus;
						preview.TopSubItems = defaultTopSubItems;
						return preview.GetHtml(doc);
				}
				/// <summary>
				/// General details at 1 and additional details at the maximum; every other section,
				/// including user status and sub-items, is 0.
				/// </summary>
				public static string DetailsPreview(CDocDataSet doc)
				{
						CDocPreview preview = new CDocPreview();
						preview.ShowMailInfo = true;
						preview.TopGeneralDetails = 1;
						preview.TopAdditionalDetails = defaultTopAdditionalDetails;
						preview.TopDescription = 0;
						preview.TopLatestActivities = 0;
						preview.TopAttachments = 0;
						preview.TopRelatedDocuments = 0;
						preview.TopUserStatus = 0;
						preview.TopSubItems = 0;
						return preview.GetHtml(doc);
				}
				/// <summary>
				/// All details and user status at the maximum; description, activities,
				/// attachments, related documents and sub-items at 0.
				/// </summary>
				public static string UserStatusPreview(CDocDataSet doc)
				{
						CDocPreview preview = new CDocPreview();
						preview.ShowMailInfo = true;
						preview.TopGeneralDetails = defaultTopGeneralDetails;
						preview.TopAdditionalDetails = defaultTopAdditionalDetails;
						preview.TopDescription = 0;
						preview.TopLatestActivities = 0;
						preview.TopAttachments = 0;
						preview.TopRelatedDocuments = 0;
						preview.TopUserStatus = defaultTopUserStatus;
						preview.TopSubItems = 0;
						return preview.GetHtml(doc);
				}
				/// <summary>
				/// The same settings as QuickDocEmailPreview, except that sub-item descriptions are
				/// limited to three lines here.
				/// </summary>
				public static string QuickDocPrintPreview(CDocDataSet doc)
				{
						CDocPreview preview = new CDocPreview();
						preview.ShowMailInfo = true;
						preview.TopGeneralDetails = defaultTopGeneralDetails;
						preview.TopAdditionalDetails = defaultTopAdditionalDetails;
						preview.TopDescription = defaultTopDescription;
						preview.TopLatestActivities = 0;
						preview.TopAttachments = defaultTopAttachments;
						preview.TopRelatedDocuments = defaultTopRelatedDocuments;
						preview.TopUserStatus = defaultTopUserStatus;
						preview.TopSubItems = defaultTopSubItems;
						return preview.GetHtml(doc, true);
				}

				/// <summary>
				/// Like the print preview, but sub-item descriptions are kept at full length
				/// because the flag is false.
				/// </summary>
				public static string QuickDocEmailPreview(CDocDataSet doc)
				{
						CDocPreview preview = new CDocPreview();
						preview.ShowMailInfo = true;
						preview.TopGeneralDetails = defaultTopGeneralDetails;
						preview.TopAdditionalDetails = defaultTopAdditionalDetails;
						preview.TopDescription = defaultTopDescription;
						preview.TopLatestActivities = 0;
						preview.TopAttachments = defaultTopAttachments;
						preview.TopRelatedDocuments = defaultTopRelatedDocuments;
						preview.TopUserStatus = defaultTopUserStatus;
						preview.TopSubItems = defaultTopSubItems;
						return preview.GetHtml(doc, false);
				}
		}
}
