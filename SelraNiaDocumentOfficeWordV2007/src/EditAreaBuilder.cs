/*
 * Fills a Word template with field values and packages the result as a bookmarked WordML edit
 * area, using Aspose.Words instead of a running Word instance. A caller first loads a template
 * with InitBuilder or CreateNoneArea, then sets placeholders, then reads AreaWml or AreaFile. Each
 * placeholder is found twice: once by replacing it with itself to count matches, then again with
 * this object as the IReplacingCallback, which writes the value through the shared
 * DocumentBuilder. Fields shared between ReplacePlaceHolder and Replacing (_replaceValue,
 * _createCustomFieldsTable, _customFieldsTable) carry state across that callback, and FinalizeArea
 * trims what is left before saving.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Aspose.Words;
using Aspose.Words.Tables;
using Aspose.Words.Properties;
using System.IO;
using SelraNia.Document.Common;
using SelraNia.Document.Common.Interfaces.Host;
using SelraNia.Document.Office.Word.V2007.Helpers;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Linq;
using SelraNia.Common.Logging;

namespace SelraNia.Document.Office.Word.V2007
{
	public class EditAreaBuilder : IEditAreaBuilder, IDisposable, IReplacingCallback
	{
		private DocumentBuilder _documentBuilder;
		private Aspose.Words.Document _document;
		private MemoryStream _documentStream = null;
		private Table _customFieldsTable=null;
		private bool _createCustomFieldsTable = false;
		private string _replaceValue = string.Empty;
		private string _guid;
		private bool _isHeaderEditArea;
		private bool _addSafetyString;
		private bool _shouldBuildCustomFieldsTable = false;
		private string _descriptionHtml = string.Empty;
		private string _updatesHtml = string.Empty;
		private bool _contentRightToLeft;
		private bool _isNoneFormat;
		private CultureInfo _abtCulture = null;
        private Aspose.Words.Font _customFieldsPalceHolderFont = null;
        #region IEditAreaBuilder Members

        public const string DescriptionBookmarkName = "descriptionBookmark";
        public const string UpdatesBookmarkName = "updatesBookmark";
        public const string ABT_LANGUAGE = "ABLanguage";
        public const string ENGLISH_CULTURE = "en-US";

        /// <summary>
        /// Guards the fields that ReplacePlaceHolder sets for the Replacing callback. The lock is
        /// re-entered on the same thread when AddCustomField builds the table through a nested
        /// ReplacePlaceHolder call, which a C# lock allows.
        /// </summary>
        private object _lock = new object();

		public string AreaWml
		{
			get
			{
				return GetAreaWml();
			}
		}

		public string AreaFile
		{
			get
			{
				return CreateAreaFile();
			}
		}

		public string AreaGuid
		{
			get
			{
				return _guid;
			}
		}

		public string DescriptionHtml
		{
			get
			{
				return _descriptionHtml;
			}
		}

		public string UpdatesHtml
		{
			get
			{
				return _updatesHtml;
			}
		}

		public bool IsHeaderEditArea
		{
			get { return _isHeaderEditArea; }
		}

		public bool ContentRightToLeft
		{
			get { return _contentRightToLeft; }
		}

		public bool IsNoneFormat
		{
			get { return _isNoneFormat; }
		}

	    /// <summary>
	    /// Read lazily because the placeholder text depends on it and the template's custom
	    /// properties are only present after loading.
	    /// </summary>
	    public CultureInfo AbtCulture
	    {
		    get 
			{ 
				if (_abtCulture == null)
				{
					CreateAbtCulture();
				}
				return _abtCulture; 
			}
	    }

	    /// <summary>
	    /// Loads the whole template file into memory so Aspose reads from a MemoryStream that this
	    /// builder owns and closes in Dispose. Must run before any placeholder method, since they
	    /// all use _document.
	    /// </summary>
	    public void InitBuilder(string guid,IEditAreaTemplate template, bool rtl, bool isHeaderEditArea, bool buildCustomFieldsTable)
		{
			ExceptionHelper.ThrowIfArgumentNullOrEmpty(guid, "guid");
			ExceptionHelper.ThrowIfArgumentNull(template, "template");

			byte[] memStreamBuffer = File.ReadAllBytes(template.Path);
			_documentStream = new MemoryStream(memStreamBuffer);
			
			_document = new Aspose.Words.Document(_documentStream);
			_documentBuilder = new DocumentBuilder(_document);
			_guid = guid;
			_isHeaderEditArea = isHeaderEditArea;
			_addSafetyString = false;
			_shouldBuildCustomFieldsTable = buildCustomFieldsTable;
		}

		/// <summary>
		/// Creates working edit area for none format template.
		/// </summary>
		/// <param name="guid">The GUID.</param>
		/// <param name="noneTemplatePath">none template path</param>
		public void CreateNoneArea(string guid, string noneTemplatePath)
		{
			_guid = guid;

			byte[] memStreamBuffer = File.ReadAllBytes(noneTemplatePath);
			_documentStream = new MemoryStream(memStreamBuffer);

			_document = new Aspose.Words.Document(_documentStream);
			_documentBuilder = new DocumentBuilder(_document);

			_addSafetyString = true;
			_isNoneFormat = true;
		}

		public bool ContainStatusField()
		{
			// Replacing the placeholder with itself leaves the text unchanged and only yields the
			// match count, so a count above zero means the template holds a Status field.
			string status = TemplateFieldTypePlaceHolders.GetTemplateFieldPlaceHolder(TemplateFieldType.Status, AbtCulture);
            return (_document.Range.Replace(status, status, true, true) > 0);
		}

		public bool ContainPlaceHolder(TemplateFieldType fieldType)
		{

			string placeHolder = TemplateFieldTypePlaceHolders.GetTemplateFieldPlaceHolder(fieldType, AbtCulture);
            return (_document.Range.Replace(placeHolder, placeHolder, true, true) > 0);
		}

		public void SetPlaceHolder(TemplateFieldType fieldType, string value)
		{
			ReplacePlaceHolder(fieldType, null, value, false);
		}

		public void SetPlaceHolder(string customFieldName, string value)
		{
			ReplacePlaceHolder(TemplateFieldType.CustomFields, customFieldName, value, false);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Saves as WordML and decodes only ms.Length bytes, because GetBuffer returns the stream's
		/// whole internal array, which can be longer than the written data.
		/// </summary>
		private string GetAreaWml()
		{
			FinalizeArea();

			string wMLStirng;
			using (MemoryStream ms = new MemoryStream())
			{
				_document.Save(ms, Aspose.Words.SaveFormat.WordML);
				byte[] buffer = ms.GetBuffer();
				wMLStirng = Encoding.UTF8.GetString(buffer, 0, (int)ms.Length);

				// remove the <?xml version="1.0" encoding="utf-8" standalone="yes"?><?mso-application progid="Word.Document"?> 
				// in the top of the string, cause the error behavior when adding area to document.
				string toReplace = "<?xml version=\"1.0\" encoding=\"utf-8\" standalone=\"yes\"?><?mso-application progid=\"Word.Document\"?>";
				if (wMLStirng.StartsWith(toReplace))
				{
					// Removes the declaration prefix plus one further character after it.
					wMLStirng = wMLStirng.Remove(0, toReplace.Length + 1);
				}
			}

			return wMLStirng;
		}

		/// <summary>
		/// Writes the finalized area to a temporary path with an .xml extension and returns that
		/// path to the caller.
		/// </summary>
		private string CreateAreaFile()
		{
			FinalizeArea();

			string tmpFile = Path.ChangeExtension(Path.GetTempFileName(),".xml");
			_document.Save(tmpFile, Aspose.Words.SaveFormat.WordML);
            return tmpFile;
        }

		/// <summary>
		/// Finalize the area by removing unreplaced placeholders and surrounding the content with a bookmark.
		/// </summary>
		private void FinalizeArea()
		{
			if (_customFieldsTable == null)
	        {
		        RemoveCustomFieldsPlaceHolder();
	        }
			else
			{
				_customFieldsTable.FirstRow.Remove();
			}
            RemoveSingleCustomFieldPlaceHolders();
			SurroundWithBookmark();

			// Records whether the first body paragraph is right-to-left after finalizing, so
			// ContentRightToLeft is only meaningful once the area has been read.
			_contentRightToLeft = _document.FirstSection.Body.FirstParagraph.ParagraphFormat.Bidi;
        }

		private void RemoveCustomFieldsPlaceHolder()
		{
			//remove customField place holder.
			ReplacePlaceHolder(TemplateFieldType.CustomFields, null, string.Empty, false);
		}

		private void RemoveSingleCustomFieldPlaceHolders()
        {
            // Builds a placeholder pattern with a character class in place of the field name, so
            // it matches any custom field placeholder whose name uses these characters. Each match
            // is then erased paragraph by paragraph.
            string regexPattern = TemplateFieldTypePlaceHolders.GetTemplateFieldPlaceHolder("[/\\w\\s\\u0008\\(\\)\\+\\$\\^\\.\\\"\\&\\[\\]\\-\\*\\%\\#\\{\\}\\``'\\\\]*", AbtCulture);

            NodeCollection nodeCollection = _document.GetChildNodes(NodeType.Paragraph, true);
            Regex regex = new Regex(regexPattern);

            foreach (Node paragraph in nodeCollection)
            {
                paragraph.Range.Replace(regex, string.Empty);
            }
        }

		/// <summary>
		/// Surrounds the document with bookmark.
		/// </summary>
		private void SurroundWithBookmark()
		{
			string bookmarkName = BookmarkHelper.GetBookmarkNameByGuid(_guid, BookmarkType.Item);
            _documentBuilder.MoveToDocumentStart();

            if (_addSafetyString)
            {
                WriteSafetyString(true);
            }

			_documentBuilder.StartBookmark(bookmarkName);
			_documentBuilder.MoveToDocumentEnd();
			_documentBuilder.EndBookmark(bookmarkName);

            if (_addSafetyString)
            {
                WriteSafetyString(false);
            }
        }

        /// <summary>
        /// Writes the safety string to the area.
        /// </summary>
        /// <param name="spaceBefore">if set to <c>true</c> a space is written at the beginning of range else it is written at the end.</param>
        private void WriteSafetyString(bool spaceBefore)
        {
            if (spaceBefore)
            {
                _documentBuilder.Font.Color = Color.Black;
                _documentBuilder.Write(" ");
            }
            _documentBuilder.Font.Color = Color.White;
            _documentBuilder.Write("_");
            if (!spaceBefore)
            {
                _documentBuilder.Font.Color = Color.Black;
                _documentBuilder.Write(" ");
            }
        }

		/// <summary>
		/// Performs a thread safe replace on the string.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="fieldType">Type of the field.</param>
		/// <param name="customFieldName">Name of the custom field.</param>
		private void ReplacePlaceHolder(TemplateFieldType fieldType, string customFieldName, string value, bool createCustomFieldsTable)
		{
			string fieldPlaceHolder;

			if (customFieldName != null)
			{ 
				fieldPlaceHolder = TemplateFieldTypePlaceHolders.GetTemplateFieldPlaceHolder(customFieldName, AbtCulture);
			}
			else
			{
				fieldPlaceHolder = TemplateFieldTypePlaceHolders.GetTemplateFieldPlaceHolder(fieldType, AbtCulture);
			}
			Regex match = new Regex(Regex.Escape(fieldPlaceHolder));

			lock (_lock)
			{
				// A custom field name that is not in the template is added as a new table row
				// instead of being replaced in place.
				if (_document.Range.Replace(match, fieldPlaceHolder) == 0 && customFieldName != null)
				{
					// If the replace did not succeeded then this is a new custom field that needs to be added
					AddCustomField(customFieldName, value);
					return;
				}

				if (createCustomFieldsTable && _shouldBuildCustomFieldsTable)
				{
					_createCustomFieldsTable = true;
				}
				else
				{
					_replaceValue = (value == null ? string.Empty : value);
				}
				// Replacing returns Skip, so Aspose inserts nothing; all text changes come from
				// the callback writing through the builder.
				_document.Range.Replace(match, this, false);
				if (!_createCustomFieldsTable)
				{
					ReplacePlaceHolderOnShapes(value, fieldPlaceHolder);
				}
				// Reset after every call so that a later plain replacement is not taken for a
				// table request.
				_createCustomFieldsTable = false;
			}

		}

		#endregion [Private Methods]

		#region IReplacingCallback Members

		/// <summary>
		/// This method is called during a find and replace operation each time a match is found.
		/// </summary>
		/// <param name="e">The arguments of the current match.</param>
		/// <returns>
		/// Return ReplaceAction that specifies an action to take on the match.
		/// </returns>
		/// <remarks>
		/// You can perform additional actions outside of the	replace action to the matched element. As this callback is called during the	replace operation the document is temporarily in read-only mode		and you will not be able	to make any modifications on the document.
		/// </remarks>
		public ReplaceAction Replacing(ReplacingArgs e)
		{
            Run run = (Run)e.MatchNode;

            //Helper run used to take the font properties from the match run
            //placed before the matched run
            Run newRun = new Run(e.MatchNode.Document, string.Empty);
            newRun.Font.Bidi = run.Font.Bidi;

            SplitPlaceHolderRun(e.Match.Value, run, newRun);
            _documentBuilder.MoveTo(run);

            if (_createCustomFieldsTable && _customFieldsTable == null)
            {
                // Keeps the placeholder's font so that AddCustomField can copy it onto the name
                // and value runs of each row.
                _customFieldsPalceHolderFont = run.Font;
                BuildCustomFieldsTable();
            }
            else if (e.Match.Value == TemplateFieldTypePlaceHolders.GetTemplateFieldPlaceHolder(TemplateFieldType.Description, AbtCulture))
            {
                HandleDescriptionValue();
            }
            else if (e.Match.Value == TemplateFieldTypePlaceHolders.GetTemplateFieldPlaceHolder(TemplateFieldType.Updates, AbtCulture))
            {
                HandleUpdatesValue(run, newRun);
            }
            else
            {
                HandleRegularValue(run, newRun);
            }

            return ReplaceAction.Skip;
		}

        /// <summary>
        /// When the value is empty, the whole paragraph is dropped only if, once the placeholder is
        /// split out, it has no text left other than the paragraph mark. Otherwise the paragraph
        /// stays with the placeholder removed.
        /// </summary>
        private void HandleRegularValue(Run firstRun, Run secondRun)
        {
            if (string.IsNullOrEmpty(_replaceValue))
            {
                if (firstRun.ParentParagraph.Range.Text.Replace("\r", "") == _replaceValue)
                {
                    firstRun.ParentParagraph.Remove();
                    firstRun.Remove();
                    secondRun.Remove();
                }
            }
            else
            {
				WriteHebrewEnglish( _replaceValue);
            }
        }

		/// <summary>
		/// Text with both Hebrew letters and Latin letters is written word by word with its own
		/// Bidi flag, split on single spaces, and each word gets a trailing space. For example, a
		/// Hebrew word followed by "abc" gives two runs, the first right-to-left, and ends in a
		/// space.
		/// </summary>
		public void WriteHebrewEnglish(string text)
		{
			bool isHebrewText = ContainsHebrewCharacters(text);
			bool isEnglishText = ContainsNonHebrewCharacters(text);

			if(isHebrewText && isEnglishText)
			{
				string[] words = text.Split(' ');

				foreach (string word in words)
				{
                    bool isRtl = false;
                    if(ContainsHebrewCharacters(word))
                        isRtl = true;
			
                    _documentBuilder.Font.Bidi = isRtl;
                    // Copies the font name and size into their complex-script forms, so
                    // right-to-left runs look the same as Latin runs.
                    _documentBuilder.Font.NameBi = _documentBuilder.Font.Name;
                    _documentBuilder.Font.SizeBi = _documentBuilder.Font.Size;
				    _documentBuilder.Write(word + " ");
				}
				
			}
			else
			{
                bool isRtl = false;
                if(isHebrewText)
                    isRtl = true;

                _documentBuilder.Font.Bidi = isRtl;
                _documentBuilder.Font.NameBi = _documentBuilder.Font.Name;
                _documentBuilder.Font.SizeBi = _documentBuilder.Font.Size;
                _documentBuilder.Write(text);
			}
		}

		/// <summary>
		/// Only ASCII Latin letters count; digits and punctuation alone give false, so such text is
		/// written with Bidi off unless it holds Hebrew.
		/// </summary>
		private bool ContainsNonHebrewCharacters(string word)
		{
            foreach (char c in word)
            {
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z'))
                    return true;
            }

			return false;
		}

		private bool ContainsHebrewCharacters(string word)
		{
			foreach (char c in word)
			{
				// The range 0x5D0 to 0x5EA covers the Hebrew letters only, without vowel points or
				// punctuation.
				if ((Convert.ToInt32(c) >= 0x5D0) && (Convert.ToInt32(c) <= 0x5EA))
					return true;
			}

			return false;
		}

        /// <summary>
        /// Unlike Updates, an empty description still gets its bookmark, and the value is kept in
        /// DescriptionHtml for the caller.
        /// </summary>
        private void HandleDescriptionValue()
        {

            _documentBuilder.StartBookmark(DescriptionBookmarkName);
            _documentBuilder.Write("temp text");  //Will be later be replaced by HTML
            _documentBuilder.EndBookmark(DescriptionBookmarkName);
            _descriptionHtml = _replaceValue;
        }

        private void HandleUpdatesValue(Run firstRun, Run secondRun)
        {
            // An empty updates value removes the placeholder paragraph together with both runs, so
            // no bookmark named UpdatesBookmarkName exists in that case.
            if (_replaceValue == string.Empty)
            {
                firstRun.ParentParagraph.Remove();
                firstRun.Remove();
                secondRun.Remove();
            }
            else
            {
                _documentBuilder.StartBookmark(UpdatesBookmarkName);
                _documentBuilder.Write("temp text");  //Will be later be replaced by HTML
                _documentBuilder.EndBookmark(UpdatesBookmarkName);
                _updatesHtml = _replaceValue;
            }
        }

		/// <summary>
		/// Starts the table at the builder position, which is inside the placeholder's paragraph.
		/// EnsureMinimum gives it at least one row and one cell. The neighbouring paragraphs,
		/// including the one that held the placeholder text, are then removed so the table stands
		/// alone.
		/// </summary>
		private void BuildCustomFieldsTable()
		{
            _customFieldsTable = _documentBuilder.StartTable();
			_customFieldsTable.EnsureMinimum();
			_documentBuilder.EndTable();

            //Remove custom fields place holder paragraph weight
            if (_customFieldsTable.PreviousSibling.NodeType == NodeType.Paragraph)
            {
                _customFieldsTable.PreviousSibling.Remove();
            }

            if (_customFieldsTable.NextSibling.NodeType == NodeType.Paragraph)
            {
                _customFieldsTable.NextSibling.Remove();
            }
		}

		/// <summary>
		///  As it appears, Aspose is buggly when the placeholder is in the middle of run containing text
        ///  At the end of split, the placeholder will be at the beginning of firstRun.
		/// </summary>
        private static void SplitPlaceHolderRun(string matchValue, Run firstRun, Run secondRun)
        {
            int startIndex = firstRun.Text.IndexOf(matchValue);
            if (startIndex > 0)
            {
                secondRun.Text = firstRun.Text.Substring(0, startIndex);
                firstRun.Text = firstRun.Text.Substring(startIndex + matchValue.Length);
            }
            else
            {
                firstRun.Text = firstRun.Text.Replace(matchValue, "");
            }

            firstRun.ParentParagraph.InsertBefore(secondRun, firstRun);
        }

		private void ReplacePlaceHolderOnShapes(string value, string fieldPlaceHolder)
		{
			// Shapes hold their WordArt text in TextPath, so they are handled apart from the range
			// replace.
			NodeCollection shapes = _document.SelectNodes("//Shape");
			foreach (Aspose.Words.Drawing.Shape shape in shapes)
			{
				if (shape.TextPath.Text.Contains(fieldPlaceHolder))
				{
					shape.TextPath.Text = shape.TextPath.Text.Replace(fieldPlaceHolder, value);
				}
			}

		}

		private void AddCustomField(string customFieldName, string value)
		{
			// Builds the table on first use from the CustomFields placeholder. If the template has
			// none, or table building is off, the table stays null and the field is dropped.
			if (_customFieldsTable == null)
			{
				CreateCustomFieldsTable();
			}

			if (_customFieldsTable == null)
			{
				return;
			}

			if (value == null)
			{
				value = string.Empty;
			}

			Aspose.Words.Tables.Row row = new Aspose.Words.Tables.Row(_document);
			row.RowFormat.AllowAutoFit = true;
			// _abtCulture is set by now, because ReplacePlaceHolder read AbtCulture before it got
			// here.
			row.RowFormat.Bidi =_abtCulture.Name == "he-IL";


            Cell cellName = new Cell(_document);
			cellName.Paragraphs.Add(new Paragraph(_document));
			cellName.Paragraphs[0].ParagraphFormat.Bidi = _document.Sections[0].Body.FirstParagraph.ParagraphFormat.Bidi;
			// Column widths are 75 for the name and 150 for the value; the direction of each cell
			// paragraph follows the first body paragraph.
			cellName.CellFormat.Width = 75;
			row.Cells.Add(cellName);

            Cell cellValue = new Cell(_document);
            cellValue.Paragraphs.Add(new Paragraph(_document));
			cellValue.Paragraphs[0].ParagraphFormat.Bidi = _document.Sections[0].Body.FirstParagraph.ParagraphFormat.Bidi;
			cellValue.CellFormat.Width = 150;
			row.Cells.Add(cellValue);

			_customFieldsTable.Rows.Add(row);

            Node runCustomFieldName = new Run(_document, string.Empty);
            cellName.Paragraphs[0].Runs.Add(runCustomFieldName as Run);
            SetFont(runCustomFieldName as Run, _customFieldsPalceHolderFont);
            // The builder is placed inside each new empty run, so WriteHebrewEnglish writes into
            // that cell.
            _documentBuilder.MoveTo(runCustomFieldName as Run);
            WriteHebrewEnglish(customFieldName);

			Node runCustomFieldValue = new Run(_document, string.Empty);
			cellValue.Paragraphs[0].Runs.Add(runCustomFieldValue as Run);
            SetFont(runCustomFieldValue as Run, _customFieldsPalceHolderFont);
            _documentBuilder.MoveTo(runCustomFieldValue as Run);

			WriteHebrewEnglish(value);
		}

		private void CreateCustomFieldsTable()
		{
			ReplacePlaceHolder(TemplateFieldType.CustomFields, null, null, true);
		}

        /// <summary>
        /// Uses the culture named in the template's ABLanguage custom property, falling back to
        /// en-US when the property is missing or when reading it or creating the culture throws.
        /// </summary>
        private void CreateAbtCulture()
        {
            try
            {
                foreach (DocumentProperty customProperty in _document.CustomDocumentProperties)
                {
                    if (customProperty.Name == ABT_LANGUAGE)
                    {
                        _abtCulture = new CultureInfo(customProperty.Value.ToString());
                        break;
                    }
                }
                if (_abtCulture == null)
                {
                    _abtCulture = new CultureInfo(ENGLISH_CULTURE);
                }
            }
            catch
            {
                _abtCulture = new CultureInfo(ENGLISH_CULTURE);
            }
        }

		#region IDisposable Members

		/// <summary>
		/// Closes the stream read by InitBuilder or CreateNoneArea.
		/// </summary>
		public void Dispose()
		{
			_documentStream.Close();
		}

		#endregion

        /// <summary>
        /// Copy one font value to the another
        /// </summary>
        private void SetFont(Run node, Aspose.Words.Font font)
        {
            if (font != null)
            {
	            node.Font.Bold = font.Bold;
                node.Font.BoldBi = font.BoldBi;
                node.Font.Color = font.Color;
                node.Font.HighlightColor = font.HighlightColor;
                node.Font.Italic = font.Italic;
                node.Font.ItalicBi = font.ItalicBi;
                node.Font.Name = font.Name;
                node.Font.NameBi = font.NameBi;
                node.Font.Size = font.Size;
                node.Font.SizeBi = font.SizeBi;
                node.Font.StrikeThrough = font.StrikeThrough;
                node.Font.Underline = font.Underline;
                node.Font.UnderlineColor = font.UnderlineColor;
            }
        }

		#endregion
    }
	
}
