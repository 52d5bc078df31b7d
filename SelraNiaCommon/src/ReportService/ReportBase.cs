/*
 * Builds an HTML report from a report definition and a set of document datasets. The documents
 * either come from a search run with the report definition or are passed in directly. Each
 * document's tables are trimmed to what the chosen fields need and turned into an XPath navigator.
 * The derived class builds an intermediate XML tree from those navigators, and a layout-specific
 * XSLT turns that tree into HTML. Setting Report and Documents re-runs field, navigator and
 * trimming setup, so Generate assigns both before CreateIntermediateXml runs. The resulting HTML
 * can be saved to a file, or written once per generation to a temporary file and opened, edited or
 * printed through the shell, while progress and failures go out through OnProgress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Xsl;
using SelraNia.Common.API;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Config;
using SelraNia.Common.DocPreview;
using SelraNia.Common.Entities;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Common.Utilities;
using SelraNia.Shared.Resources;
using Microsoft.Xml.XQuery;
using System.Xml.XPath;
using SelraNia.Shared.Resources.Enums;
using ActivityTypeEnum = SelraNia.Common.Types.ActivityTypeEnum;
using FieldDataTypeEnum = SelraNia.Common.Types.FieldDataTypeEnum;
using StatusEnum = SelraNia.Shared.Resources.Enums.StatusEnum;

namespace SelraNia.Common.ReportService
{
	/// <summary>
	/// 
	/// </summary>
	public abstract class ReportBase : IReport, IDisposable
	{
		/// <summary>
		/// 
		/// </summary>
		protected const string XQUERY_DOCUMENT_NAME = "xDoc";
		/// <summary>
		/// Filled in with a principal ID and evaluated from the document root in FormatValue to
		/// turn a PrincipalID element into that user's name.
		/// </summary>
		private const string PRINCIPAL_NAME_XPATH = "//Users[PrincipalID={0}]/PrincipalName";
		/// <summary>
		/// Filled in with the four-part assembly version and passed to the stylesheet as the
		/// "intro" parameter.
		/// </summary>
		private const string HTML_INTRO_STRING = "SelraNia Report Service version {0}";
		/// <summary>
		/// Logo settings read once in the constructor; GetXsltArguments passes each to the
		/// stylesheet only if it is a well-formed absolute URI, otherwise the parameter is not
		/// added at all.
		/// </summary>
		private readonly string logo1;
		private readonly string logo2;
		/// <summary>
		/// Character limit for plain-text descriptions in FormatValue; longer text is cut to this
		/// length and "..." is appended.
		/// </summary>
		private readonly int maxDescriptionSize;
		/// <summary>
		/// False only when the instance is a ViewlessReport; when true, FormatValue turns newlines
		/// in descriptions into "&lt;br /&gt;" tags.
		/// </summary>
		private readonly bool htmlLineBreak;
		/// <summary>
		/// 
		/// </summary>
		protected long userID;
		/// <summary>
		/// 
		/// </summary>
		protected string userName;

		/// <summary>
		/// Passed to ReportHelper.GetTransform to pick the XSLT that turns the intermediate XML
		/// into HTML.
		/// </summary>
		private LayoutType layout;
		/// <summary>
		/// 
		/// </summary>
		protected ReportOptions options;
		/// <summary>
		/// Assigned through the Report and Documents properties, whose setters rebuild fields or
		/// navigators and re-run OptimizeDocuments.
		/// </summary>
		private ReportDataSet report;
		private CDocDataSet[] documents;
		private HeavySearch search;
		/// <summary>
		/// An empty string means nothing has been generated; Generate resets it first and Save
		/// refuses to write while it is empty.
		/// </summary>
		private string html;
		/// <summary>
		/// Paths written by Save, each recorded once, so repeated saves to the same path add no
		/// duplicates.
		/// </summary>
		private ArrayList files;
		/// <summary>
		/// Temporary .htm path shared by Open, Edit and Print; written at most once per generation
		/// because each Generate resets saved to false.
		/// </summary>
		private string location;
		private string version;
		private bool saved;
		/// <summary>
		/// Makes Dispose(bool) run its cleanup only once.
		/// </summary>
		private bool disposed;
		/// <summary>
		/// 
		/// </summary>
		protected ReportEventHandler onProgress;

		/// <summary>
		/// 
		/// </summary>
		protected DataRow[] fields;
		/// <summary>
		/// 
		/// </summary>
		protected XPathNavigator[] navigators;
		/// <summary>
		/// 
		/// </summary>
		protected ReportCell[][] cells;
		/// <summary>
		/// 
		/// </summary>
		protected bool includeHeaderCells;

		/// <summary>
		/// Initializes a new instance of the <see cref="ReportBase"/> class. 
		/// </summary>
		/// <param name="layout">
		/// </param>
		/// <param name="userID">
		/// </param>
		/// <param name="userName">
		/// </param>
		public ReportBase(LayoutType layout, long userID, string userName)
		{
			this.layout = layout;
			this.userID = userID;
			this.userName = userName;

			// The search is created per report instance with the same user; its progress events
			// are forwarded to this report's subscribers by the handler attached below.
			this.search = new HeavySearch(userID, userName);
			this.files = new ArrayList();
			this.version = Assembly.GetExecutingAssembly().GetName().Version.ToString(4);
			this.saved = false;
			this.disposed = false;

			this.logo1 = GlobalSettings.Logic.SettingsLogic.Read<string>(SettingsKey.ReportLogo1);
			this.logo2 = GlobalSettings.Logic.SettingsLogic.Read<string>(SettingsKey.ReportLogo2);
			this.maxDescriptionSize = GlobalSettings.Logic.SettingsLogic.Read<int>(SettingsKey.MaxDescriptionSize);
			this.htmlLineBreak = !(this is ViewlessReport);

			this.cells = null;

			this.search.OnProgress += new ReportEventHandler(search_OnProgress);
		}

		#region Protected Methods

		/// <summary>
		/// 
		/// </summary>
		/// <returns>
		/// </returns>
		protected abstract XmlDocument CreateIntermediateXml();

		#endregion

		#region IReport Members

		/// <summary>
		/// 
		/// </summary>
		public ReportOptions Options
		{
			[DebuggerNonUserCode]
			get { return options; }

			[DebuggerNonUserCode]
			set { options = value; }
		}

		/// <summary>
		/// 
		/// </summary>
		public ReportDataSet Report
		{
			get
			{
				return report;
			}

			set
			{
				report = value;
				InitFields();
				// OptimizeDocuments returns early until both fields and documents exist, so
				// whichever of Report or Documents is assigned second is the one that triggers
				// trimming.
				OptimizeDocuments();
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public CDocDataSet[] Documents
		{
			get
			{
				return documents;
			}

			set
			{
				documents = value;
				// InitNavigators runs before OptimizeDocuments here, so each navigator's XML is
				// produced from the documents as they were when assigned.
				InitNavigators();
				OptimizeDocuments();
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public event ReportEventHandler OnProgress
		{
			add
			{
				this.onProgress += value;
			}

			remove
			{
				this.onProgress -= value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public string Html
		{
			get
			{
				return html;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public ReportCell[][] Cells
		{
			get { return cells; }
		}

		/// <summary>
		/// 
		/// </summary>
		public bool IncludeHeaderCells
		{
			get { return includeHeaderCells; }
			set { includeHeaderCells = value; }
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns>
		/// </returns>
		public bool Generate()
		{
			return Generate((IProgressHandler)null);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="handler">
		/// </param>
		/// <returns>
		/// </returns>
		public bool Generate(IProgressHandler handler)
		{
			// When documents are already set, the report is rebuilt from them without a new
			// search, and the progress handler is not used on that path.
			if (documents == null)
			{
				return Generate(report, handler);
			}
			else
			{
				return Generate(report, documents);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="report">
		/// </param>
		/// <returns>
		/// </returns>
		public bool Generate(ReportDataSet report)
		{
			return Generate(report, (IProgressHandler)null);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="report">
		/// </param>
		/// <param name="handler">
		/// </param>
		/// <returns>
		/// </returns>
		public bool Generate(ReportDataSet report, IProgressHandler handler)
		{
			bool searchCanceled = false;

			return Generate(report, handler, ref searchCanceled);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="report">
		/// </param>
		/// <param name="handler">
		/// </param>
		/// <param name="searchCanceled">
		/// </param>
		/// <returns>
		/// </returns>
		public bool Generate(ReportDataSet report, IProgressHandler handler, ref bool searchCanceled)
		{
			// Search failures are logged, reported through a ReportFailed event and turn into
			// false; a null result also returns false without further events.
			FireEvent(new ReportEventArgs(Captions.ReportSearching, 0));

			CDocDataSet[] results;

			try
			{
				results = search.GetSearchResults(report, handler, ref searchCanceled);
			}
			catch (Exception e)
			{
				FireError();
				ReportLog.Instance.Write(e, EventType.Error);
				return false;
			}

			if (results == null)
			{
				return false;
			}
			else
			{
				return Generate(report, results);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="report">
		/// </param>
		/// <param name="documents">
		/// </param>
		/// <exception cref="Exception">
		/// </exception>
		/// <returns>
		/// </returns>
		public virtual bool Generate(ReportDataSet report, CDocDataSet[] documents)
		{
			// Null arguments throw, while an empty document array only raises a ReportNoDocuments
			// event and returns false, leaving the previous html untouched.
			if (report == null)
			{
				throw new Exception("Report cannot be null.");
			}

			if (documents == null)
			{
				throw new Exception("Documents cannot be null.");
			}

			if (documents.Length == 0)
			{
				FireEvent(new ReportEventArgs(Captions.ReportNoDocuments, 0));
				return false;
			}

			bool success;
			XmlDocument intermediateXml;

			// Documents without a timeline get StartDate set to Entity.NULL_DATE; this changes the
			// caller's datasets before the report is built.
			foreach (CDocDataSet set in documents)
			{
				if (!set.HasTimeline)
				{
					set.PrimaryDoc.StartDate = Entity.NULL_DATE;
				}
			}

			// State is reset before the try so that a failed generation leaves html empty, which
			// makes Save throw and forces Open, Edit and Print to write a new temporary file.
			success = true;
			html = "";
			saved = false;

			try
			{
				FireEvent(new ReportEventArgs(Captions.ReportInitializing, 0));

				// Report must be set before Documents so fields already exist when the Documents
				// setter trims the datasets; CreateIntermediateXml then reads both fields and
				// navigators.
				Report = report;
				Documents = documents;
				intermediateXml = CreateIntermediateXml();

				FireEvent(new ReportEventArgs(Captions.ReportFinalizing, 100));

				html = TransformIntermediateXml(intermediateXml, ReportHelper.GetTransform(layout));
			}
			catch (Exception e)
			{
				// Any exception from setup, the derived class or the transform is logged and
				// reported as ReportFailed, and html stays empty because it is only assigned after
				// the transform succeeds.
				FireError();
				ReportLog.Instance.Write(e, EventType.Error);
				success = false;
			}

			if (success)
			{
				FireEvent(new ReportEventArgs(Captions.ReportFinished, 100));
			}

			return success;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="report">
		/// </param>
		/// <param name="docs">
		/// </param>
		public virtual bool Generate(ReportDataSet report, Doc[] docs)
		{
			return false;
		}

		/// <summary>
		/// Strips each document of data that no selected field uses, based on which built-in field
		/// names appear in the report. For example, a report whose only field is
		/// "ReportDescription" leaves each document with no custom fields, a single Docs row, and
		/// no parents, activities or attachments.
		/// </summary>
		private void OptimizeDocuments()
		{
			if (fields == null || fields.Length == 0 || documents == null || documents.Length == 0)
			{
				return;
			}

			bool hasCustoms = false;
			// Field names collected from the sorted field rows; custom fields are checked only as
			// a group through hasCustoms.
			List<string> names = new List<string>(fields.Length);

			foreach (ReportDataSet.ReportFieldsRow field in fields)
			{
				if (field.IsCustom)
				{
					hasCustoms = true;
				}

				names.Add(field.FieldName);
			}

			for (int i = 0; i < documents.Length; i++)
			{
				if (!hasCustoms)
				{
					// Custom field values are kept for every document as soon as any report field
					// is custom.
					documents[i].CustomFields.Clear();
				}

				if (!names.Contains("ReportDescription"))
				{
					documents[i].PrimaryDoc.DescriptionHTML = string.Empty;
					documents[i].PrimaryDoc.DescriptionText = string.Empty;
				}

				// Without "ReportSubItems", Docs is reduced to one row: the primary document's
				// values are copied first, then the table is cleared and a single row is re-added
				// from the copy.
				if (!names.Contains("ReportSubItems") && documents[i].Docs.Count > 1)
				{
					object[] values = new object[documents[i].Docs.Columns.Count];
					documents[i].PrimaryDoc.ItemArray.CopyTo(values, 0);
					documents[i].Docs.Clear();
					documents[i].Docs.Rows.Add(values);
				}

				if (!names.Contains("ReportLastParentDocument") && !names.Contains("ReportParentItems"))
				{
					documents[i].DocParents.Clear();
				}

				// Activities are needed by either activity field; when one is present, rows whose
				// type is in ActivityTypeList.Exclude are deleted and AcceptChanges commits the
				// deletions.
				if (!names.Contains("ReportActivities") && !names.Contains("ReportUserActivities"))
				{
					documents[i].Activities.Clear();
				}
				else
				{
					for (int j = 0; j <= documents[i].Activities.Rows.Count - 1; j++)
					{
						if (ActivityTypeList.Exclude.Contains((ActivityTypeEnum)documents[i].Activities[j].ActivityType))
						{
							documents[i].Activities[j].Delete();
						}
					}

					documents[i].Activities.AcceptChanges();
				}

				if (!names.Contains("ReportAttachments"))
				{
					documents[i].Attachments.Clear();
				}
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// 
		/// </summary>
		/// <param name="path">
		/// </param>
		/// <param name="overwrite">
		/// </param>
		public void Save(string path, bool overwrite)
		{
			// Requires a successful Generate; with overwrite false an existing file makes it throw
			// instead of writing.
			if (html == "")
			{
				throw new Exception("No report generated.");
			}

			if (!overwrite)
			{
				if (File.Exists(path))
				{
					throw new Exception("File already exists.");
				}
			}

			File.WriteAllText(path, html);

			if (!files.Contains(path))
			{
				files.Add(path);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public void Open()
		{
			// The first call after a generation writes the HTML to a new temporary .htm file;
			// later calls reuse that file and only start the shell verb.
			if (!saved)
			{
				location = TempFile.GetPath("htm");
				Save(location, true);
				saved = true;
			}

			StartProcess(location, "open", ProcessWindowStyle.Normal);
		}

		/// <summary>
		/// 
		/// </summary>
		public void Edit()
		{
			if (!saved)
			{
				location = TempFile.GetPath("htm");
				Save(location, true);
				saved = true;
			}

			StartProcess(location, "edit", ProcessWindowStyle.Normal);
		}

		/// <summary>
		/// 
		/// </summary>
		public void Print()
		{
			if (!saved)
			{
				location = TempFile.GetPath("htm");
				Save(location, true);
				saved = true;
			}

			// The print verb runs with a hidden window, while open and edit use a normal one.
			StartProcess(location, "print", ProcessWindowStyle.Hidden);
		}

		private void InitFields()
		{
			if (report == null)
			{
				fields = null;
				return;
			}

			// An empty filter returns every ReportFields row, ordered by SortIndex; this order
			// decides the order of the report's rows in derived layouts.
			fields = report.ReportFields.Select("", "SortIndex ASC");
		}

		/// <summary>
		/// Sets subclass to "RedDate" only for a DueDate element dated before today whose extracted
		/// status equals TaskNew or TaskInProgress; every other case gets "OneLine".
		/// </summary>
		private void PaintRedOverdueTasks(DateTime date, XPathNavigator navigator, out string subclass)
		{
			if (navigator.Name.Equals("DueDate") && date < DateTime.Today)
			{
				string status = ReportHelper.ExtractUserStatus(navigator);
				if (!string.IsNullOrEmpty(status))
				{
					if (status.Equals(StatusEnum.TaskNew) || status.Equals(StatusEnum.TaskInProgress))
					{
						subclass = "RedDate";
						return;
					}
				}
			}

			subclass = "OneLine";
		}

		/// <summary>
		/// Builds one navigator per document, at the same index as in documents, after sorting each
		/// document's Activities newest first by CreatedOn and its Rights by SortIndex ascending.
		/// </summary>
		private void InitNavigators()
		{
			if (documents == null)
			{
				return;
			}

			navigators = new XPathNavigator[documents.Length];

			for (int i = 0; i < documents.Length; i++)
			{
				SortTable(i, documents[i].Activities.TableName, documents[i].Activities.CreatedOnColumn.ColumnName, "DESC");
				SortTable(i, documents[i].Rights.TableName, documents[i].Rights.SortIndexColumn.ColumnName, "ASC");

				navigators[i] = GetDocumentNavigator(i);
			}
		}

		/// <summary>
		/// Sorts by selecting from a copy of the table, then clears the original and re-adds the
		/// rows in sorted order; an empty table is left alone.
		/// </summary>
		private void SortTable(int index, string tableName, string columnName, string sortOrder)
		{
			DataTable dt = documents[index].Tables[tableName];
			DataRow[] rows = dt.Copy().Select("", string.Format("{0} {1}", columnName, sortOrder));

			if (rows.Length > 0)
			{
				dt.Rows.Clear();

				for (int i = 0; i < rows.Length; i++)
				{
					dt.Rows.Add(rows[i].ItemArray);
				}
			}
		}

		/// <summary>
		/// The document dataset is serialised to XML by CDocPreview.DocToXml and loaded into a new
		/// XmlDocument, whose navigator starts at the root.
		/// </summary>
		private XPathNavigator GetDocumentNavigator(int index)
		{
			string xml = CDocPreview.DocToXml(documents[index]);
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);

			return doc.CreateNavigator();
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns>
		/// </returns>
		protected XsltArgumentList GetXsltArguments()
		{
			// All parameters use the empty namespace. name and description come from the first
			// ABReports row, so the report definition needs at least one such row; null values
			// become empty strings. The title combines the user name with the current time in the
			// culture's date-time pattern.
			XsltArgumentList list = new XsltArgumentList();
			list.AddParam("intro", "", string.Format(HTML_INTRO_STRING, version));
			list.AddParam("dir", "", CultureHelper.RightToLeft ? "rtl" : "ltr");

			if (Uri.IsWellFormedUriString(logo1, UriKind.Absolute))
			{
				list.AddParam("logo1", "", logo1);
			}

			if (Uri.IsWellFormedUriString(logo2, UriKind.Absolute))
			{
				list.AddParam("logo2", "", logo2);
			}

			list.AddParam("name", "", report.ABReports[0].IsNameNull() ? string.Empty : report.ABReports[0].Name);
			list.AddParam("description", "", report.ABReports[0].IsDescriptionNull() ? string.Empty : report.ABReports[0].Description);
			list.AddParam("title", "", string.Format(Captions.ReportTitleMask, userName, DateTime.Now.ToString(CultureHelper.CurrentDateTimePattern)));

			return list;
		}

		/// <summary>
		/// Reads the intermediate XML through reader settings from XsltTools, writes the transform
		/// output to a memory stream and decodes it as UTF-8.
		/// </summary>
		private string TransformIntermediateXml(XmlDocument input, XslCompiledTransform transform)
		{
			XmlReader reader = new XmlNodeReader(input);
			XmlReader xsltReader = XmlReader.Create(reader, XsltTools.CreateXmlReaderSettings());
			XsltArgumentList list = GetXsltArguments();
			string html;

			MemoryStream stream = new MemoryStream();
			StreamReader sr = new StreamReader(stream, Encoding.UTF8);
			XmlWriter writer = XmlWriter.Create(stream, XsltTools.CreateXmlWriterSettings(transform));

			transform.Transform(xsltReader, list, writer);
			// The stream must be rewound after writing, or ReadToEnd starts at the end and returns
			// an empty string.
			stream.Position = 0;
			html = sr.ReadToEnd();

			reader.Close();
			xsltReader.Close();
			writer.Close();

			sr.Close();
			sr.Dispose();

			stream.Close();
			stream.Dispose();

			return html;
		}

		/// <summary>
		/// UseShellExecute must be true for Verb to be honoured, so the file opens in whatever
		/// program the shell links to .htm files.
		/// </summary>
		private void StartProcess(string path, string verb, ProcessWindowStyle style)
		{
			ProcessStartInfo psi = new ProcessStartInfo();
			psi.Verb = verb;
			psi.WindowStyle = style;
			psi.FileName = path;
			psi.UseShellExecute = true;

			Process.Start(psi);
		}

		private void DeleteFiles()
		{
			for (int i = 0; i < files.Count; i++)
			{
				File.Delete(files[i].ToString());
			}
		}
		#endregion

		#region Protected Methods

		/// <summary>
		/// 
		/// </summary>
		/// <param name="root">
		/// </param>
		/// <returns>
		/// </returns>
		protected XmlDocument CreateXmlDocument(string root)
		{
			// Returns a document holding an XML declaration followed by one empty root element
			// with the given name, ready for AppendElement.
			XmlDocument doc = new XmlDocument();

			XmlNode declaration = doc.CreateNode(XmlNodeType.XmlDeclaration, "", "");
			doc.AppendChild(declaration);
			XmlElement node = doc.CreateElement("", root, "");
			doc.AppendChild(node);

			return doc;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="node">
		/// </param>
		/// <param name="tag">
		/// </param>
		/// <returns>
		/// </returns>
		protected XmlElement AppendElement(XmlElement node, string tag)
		{
			return AppendElement(node, tag, "");
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="node">
		/// </param>
		/// <param name="tag">
		/// </param>
		/// <param name="value">
		/// </param>
		/// <returns>
		/// </returns>
		protected XmlElement AppendElement(XmlElement node, string tag, string value)
		{
			// An empty value adds no text node, so the element is empty; the appended element is
			// returned so callers can nest further children under it.
			XmlElement element = node.OwnerDocument.CreateElement(tag);

			if (value != string.Empty)
			{
				XmlText text = node.OwnerDocument.CreateTextNode(value);
				element.AppendChild(text);
			}

			return (XmlElement)node.AppendChild(element);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="navigator">
		/// </param>
		/// <param name="subclass">
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// </exception>
		protected string FormatValue(XPathNavigator navigator, out string subclass)
		{
			// Chooses a format by value and element name. Values that look like dates, DATE-typed
			// fields and the listed date element names are parsed with DateTime.TryParse. A null
			// date becomes "", and DueDate, StartDate and OriginalDueDate show time as well when
			// CultureHelper.UseDateTime is set. If parsing fails, the value falls through to the
			// name checks below, and subclass stays null on every non-date path.
			subclass = null;
			string value;

			if (XsltTools.DateTimeRegex.IsMatch(navigator.Value)
				|| ((int)FieldDataTypeEnum.DATE).ToString().Equals(ReportHelper.ExtractFieldDataType(navigator))
				|| navigator.Name.Equals("DueDate")
				|| navigator.Name.Equals("StartDate")
				|| navigator.Name.Equals("ModifiedOn")
				|| navigator.Name.Equals("PublishedDate")
				|| navigator.Name.Equals("StatusDate")
				|| navigator.Name.Equals("DeletedOn")
				|| navigator.Name.Equals("OriginalDueDate"))
			{
				DateTime date;
				if (DateTime.TryParse(navigator.Value, out date))
				{
					value = date.IsNullDate() ? "" : (CultureHelper.UseDateTime
						&& (navigator.Name.Equals("DueDate") || navigator.Name.Equals("StartDate") || navigator.Name.Equals("OriginalDueDate"))
							? date.ToString(CultureHelper.CurrentDateTimePattern)
							: date.ToString(CultureHelper.CurrentDatePattern));

					PaintRedOverdueTasks(date, navigator, out subclass);
					return value;
				}
			}

			if (navigator.Name.Equals("PrincipalID"))
			{
				// A clone is moved to the root so the caller's navigator keeps its position; with
				// no matching user, e.g. for ID 42, the text becomes "User #42".
				XPathNavigator root = navigator.Clone();
				root.MoveToRoot();
				XPathNavigator node = root.SelectSingleNode(string.Format(PRINCIPAL_NAME_XPATH, navigator.Value));
				value = (node == null) ? string.Format("User #{0}", navigator.Value) : node.Value;
			}
			else if (navigator.Name.StartsWith("Description"))
			{
				string rawvalue = null;
				try
				{
					// HTML descriptions are converted to plain text; if conversion throws, the
					// error is logged and the raw value is used without truncation.
					rawvalue = HtmlTool.ConvertToText(navigator.Value, HtmlTool.Method.Regex);
				}
				catch (Exception e)
				{
					Log.GetLog().Error(e);
				}
				
				if (rawvalue == null)
				{
					value = navigator.Value;
				}
				else
				{					
					// With a limit of 10 and 25 characters of text, the result is the first 10
					// characters followed by "...".
					value = rawvalue.Length > maxDescriptionSize ? rawvalue.Substring(0, maxDescriptionSize) + "..." : rawvalue;
				}

				if (!string.IsNullOrEmpty(value) && htmlLineBreak)
				{
					value = value.Replace(Environment.NewLine, "<br />");
				}
			}
			else if (navigator.Name.Equals("ActualWorkDuration"))
			{
				// Unparsable durations and the Entity.NULL_FLOAT marker both become an empty
				// string; other numbers keep their original text.
				value = navigator.Value;
				float timeValue;
				if (float.TryParse(navigator.Value, out timeValue))
				{
					if (timeValue == Entity.NULL_FLOAT)
					{
						value = string.Empty;
					}
				}
				else
				{
					value = string.Empty;
				}
			}
			else
			{
				value = navigator.Value;
			}

			return value;
		}

		private bool XmlValueIsDate(string value)
		{
			if (!string.IsNullOrEmpty(value)
				&& value.Length == 29
				&& value[4] == '-'
				&& value[7] == '-'
				&& value[10] == 'T'
				&& value[13] == ':'
				&& value[16] == ':'
				&& value[19] == '.'
				&& value[23] == '+'
				&& value[26] == ':')
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="element">
		/// </param>
		/// <param name="navigator">
		/// </param>
		/// <exception cref="ArgumentException">
		/// </exception>
		protected void AddDocumentLink(XmlElement element, XPathNavigator navigator)
		{
			// The Link attribute is set only when a document ID can be extracted; description
			// cells also get LinkStyle "NoLink".
			string link = CreateLink(navigator);

			if (link != null)
			{
				element.SetAttribute("Link", link);

				if (navigator.Name.StartsWith("Description"))
				{
					element.SetAttribute("LinkStyle", "NoLink");
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="navigator">
		/// </param>
		/// <returns>
		/// </returns>
		protected string CreateLink(XPathNavigator navigator)
		{
			// Returns null when the extracted document ID does not parse as a long, so the caller
			// adds no link.
			string link = null;

			string strDocID = ReportHelper.ExtractDocumentID(navigator);
			long docID;
			if (long.TryParse(strDocID, out docID))
			{
				link = ReportHelper.BuildDocumentLink(userID, docID);
			}

			return link;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="index">
		/// </param>
		protected void FireEvent(int index)
		{
			// The message shows a 1-based position while the percentage uses the 0-based index
			// over the navigator count: index 3 of 4 navigators shows position 4 at 75%.
			// navigators must already be built.
			double currentIndex = index + 1;
			double totalCount = navigators.Length;
			string format = Captions.ReportProcessing;

			FireEvent(new ReportEventArgs(string.Format(format, currentIndex), (int)Math.Round(index / totalCount * 100)));
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="args">
		/// </param>
		protected void FireEvent(ReportEventArgs args)
		{
			// Does nothing without subscribers; handlers run on the calling thread.
			if (onProgress != null)
			{
				onProgress(this, args);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns>
		/// </returns>
		protected bool IsHtmlColumnsAutoFit()
		{
			return GlobalSettings.Logic.SettingsLogic.Read<bool>(SettingsKey.HtmlColumnsAutoFit);
		}

		/// <summary>
		/// 
		/// </summary>
		protected void FireError()
		{
			FireEvent(new ReportEventArgs(Captions.ReportFailed, 0));
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="row">
		/// </param>
		/// <returns>
		/// </returns>
		protected bool HasLink(ReportDataSet.ReportFieldsRow row)
		{
			// Description fields always get links even if the field row is not marked as a link.
			return row.IsLink || row.FieldName.EndsWith("Description");
		}
		#endregion

		#region Event Handlers

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender">
		/// </param>
		/// <param name="e">
		/// </param>
		private void search_OnProgress(object sender, ReportEventArgs args)
		{
			// Relays search progress so subscribers see one stream of events for search and
			// generation.
			FireEvent(args);
		}

		#endregion

		/// <summary>
		/// 
		/// </summary>
		protected static readonly string TRANSACTION_TIMESTAMP = (-1).ToString();

		#region IDisposable Members

		/// <summary>
		/// 
		/// </summary>
		/// <param name="disposing">
		/// </param>
		protected virtual void Dispose(bool disposing)
		{
			try
			{
				// Cleanup runs once; a finalizer call (disposing false) only sets the flag. With
				// disposing true, the report dataset and every document dataset are disposed,
				// including those passed to Generate, so callers must not use them afterwards.
				// Exceptions are logged and swallowed, and a failure before the flag is set leaves
				// the instance undisposed.
				if (this.disposed)
				{
					return;
				}

				if (disposing)
				{
					if (this.report != null)
					{
						this.report.Dispose();
					}

					if (this.documents != null)
					{
						foreach (CDocDataSet set in documents)
						{
							set.Dispose();
						}

						this.documents = null;
					}

					this.fields = null;
					this.navigators = null;
					this.html = null;
				}

				this.disposed = true;
			}
			catch (Exception e)
			{
				try
				{
					Log.GetLog().Error("Error", e);
				}
				catch { } // can't  really do any thing here....
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			// Cleanup has already run, so the finalizer is not needed.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// 
		/// </summary>
		~ReportBase()
		{
			this.Dispose(false);
		}
		#endregion
	}
}
