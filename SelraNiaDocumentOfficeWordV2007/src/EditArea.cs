using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;
using SelraNia.Document.Common;
using SelraNia.Document.Common.Interfaces.Host;
using SelraNia.Document.Office.Word.V2007.Helpers;
using SelraNia.Client.Common;
using SelraNia.Common.Logging;

namespace SelraNia.Document.Office.Word.V2007
{
	/// <summary>
	/// Encapsulates an edit area.
	/// </summary>
	public class EditArea : IEditArea, IDisposable
	{
		private const int UninitializedPosition = -1;
		private string _guid = null;
		private Bookmark _bookmark;
		private DocumentExtender _docExtender;
		private string _wml = null;
		private int _startPosition = UninitializedPosition;
		private BookmarkType _bookmarkType;

		#region IEditArea Members

		public IDocumentExtender ParentDocument
		{
			get { return _docExtender; }
		}

		public string DocGuid
		{
			get
			{
				// The GUID is read from the bookmark only on first access and cached; a later
				// rename through the setter updates both the cache and the bookmark.
				if (_guid == null)
				{
					_guid = BookmarkHelper.GetGuidFromBookmark(_bookmark);
				}
				return _guid;
			}
			set
			{
				_guid = value;
				// The cached value is set before the bookmark is renamed, so if the rename throws,
				// the getter still returns the new value.
				BookmarkHelper.ReplaceGuid(_docExtender.WordDocument, _bookmark, _guid);
			}
		}

	    /// <summary>
        /// Gets the start position of the bookmark.
        /// </summary>
        public int StartPosition
        {
		    get {
                // Word raises a COMException when a deleted bookmark is touched; it is rethrown
                // with a message so callers can tell a deleted area from other faults.
                try
                {
                    return _bookmark.Range.Start;
                }
                catch(COMException e)
                {
                    throw new Exception("This Bookmark has been deleted", e);
                }
		    }
        }

        /// <summary>
        /// Gets the end position of the bookmark.
        /// </summary>
        public int EndPosition
        {
            // Unlike StartPosition, a deleted bookmark surfaces here as the raw COMException.
            get { return _bookmark.Range.End; }
        }

	    /// <summary>
        /// Gets the Bookmark
        /// </summary>
        public Bookmark Bookmark
        {
            get { return _bookmark; }
        }

        /// <summary>
        /// Gets the Type of the Bookmark
        /// </summary>
        public BookmarkType BookmarkType
        {
            get { return _bookmarkType; }
        }

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="EditArea"/> class.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="bookmark">The Att bookmark</param>
		public EditArea(DocumentExtender parent, Bookmark bookmark)
		{
			ExceptionHelper.ThrowIfArgumentNull(parent, "parent");
			ExceptionHelper.ThrowIfArgumentNull(bookmark, "bookmark");

			_bookmark = bookmark;
			_docExtender = parent;
            // The type is read once at construction; Delete and DeleteNIP rely on this cached
            // value and refuse to act on the other type.
            _bookmarkType = BookmarkHelper.GetBookmarkType(bookmark);
		}
		#endregion

		#region Public Functions

		/// <summary>
		/// Remove the bookmark and its contents.
		/// </summary>
		/// <exception cref="System.NotSupportedException">Thrown if the type of the EditArea is not BookmarkType.Item.</exception>
		public void Delete()
		{
			if (_bookmarkType != BookmarkType.Item)
			{
				throw new NotSupportedException();
			}
            else
            {
                // Safety characters sit just outside the bookmark, so they must be removed first;
                // deleting the bookmark with its content would leave them behind as stray
                // underscores.
                RemoveAllSafetyCharacters();
                BookmarkHelper.DeleteBookmarkWithContent((ParentDocument as DocumentExtender).WordDocument, Bookmark);
            }
		}

		/// <summary>
		/// Removes a NIP block.
		/// </summary>
		/// <param name="removeScratchpadContent">if set to <c>true</c> the content of the block will be removed.</param>
		/// <exception cref="System.NotSupportedException">Thrown if the type of the EditArea is not BookmarkType.NewItemPlaceholder.</exception>
		public void DeleteNIP(bool removeScratchpadContent)
		{
			if (_bookmarkType != BookmarkType.NewItemPlaceholder)
			{
				throw new NotSupportedException();
			}
			else
			{
				if (removeScratchpadContent)
				{
					DiscardNIPWithContent();
				}
				else
				{
					DiscardNIPWithoutContent();
				}
			}
		}
		#endregion [Public Functions]

		#region IEditArea Members

        /// <summary>
        /// Selects the bookmark area.
        /// </summary>
        public void Select()
        {
            // Selection events raised by the select below are suppressed. The flag is not reset in
            // a finally block, so an exception here leaves it set.
            ApplicationControlFlags.IgnoreSelectionChange = true;

            // After validation Bookmark may be null, so the null check below guards every further
            // bookmark access.
            ValidateBookmark();
            if (Bookmark != null)
            {
                Range startSafetyRange = GetPossibleSafetyCharRange(true);
                Range endSafetyRange = GetPossibleSafetyCharRange(false);
                
                bool isStartSafetyRange = IsSafetyRange(startSafetyRange);
                bool isEndSafetyRange = IsSafetyRange(endSafetyRange);
                
                if (!isStartSafetyRange && !isEndSafetyRange)
                {
                    Bookmark.Select();
                }
                else
                {
                    // The selection is widened to include any underscore safety character just
                    // before or after the bookmark.
                    SelectWithSafetyChars(isStartSafetyRange, startSafetyRange, isEndSafetyRange, endSafetyRange);
                }
            }

            ApplicationControlFlags.IgnoreSelectionChange = false;
        }

        /// <summary>
        /// Validates the bookmark.
        /// </summary>
        private void ValidateBookmark()
        {
            try
            {
                // Reading any property of a deleted bookmark throws a COMException; the value
                // itself is not used.
                int start = _bookmark.Start; // In order to check if the bookmark is deleted
            }
            catch(COMException)
            {
                // Callers treat a null bookmark as deleted and skip further work.
                _bookmark = null;        // If the bookmark has been deleted
            }
        }

        /// <summary>
        /// Each side falls back to the bookmark edge when no safety character is present there.
        /// </summary>
        private void SelectWithSafetyChars(bool startSafetyRangeExist, Range startSafetyRange, bool endSafetyRangeExist, Range endSafetyRange)
        {
            int startLocation = Bookmark.Start;
            int endLocation = Bookmark.End;

            if (startSafetyRangeExist)
            {
                startLocation = startSafetyRange.Start;
            }
            if (endSafetyRangeExist)
            {
                endLocation = endSafetyRange.End;
            }

            Globals.WordApplication.Selection.SetRange(startLocation, endLocation);
        }


		/// <summary>
		/// Removes the safety characters and the bookmark, leaving the content as plain text.
		/// </summary>
		public void ConvertToText()
		{
            RemoveAllSafetyCharacters();
            BookmarkHelper.DeleteBookmark(Bookmark);
		}

		/// <summary>
		/// Puts the cursor outside the edit area.
		/// </summary>
		public void Exit()
		{
            ValidateBookmark();
            if (_bookmark != null)
            {
                // At document start there is no room before the area, so the area is first pushed
                // down to leave a paragraph above it.
                if (_bookmark.Range.Start == 0)
                {
                    DocumentOperationsHelper.PositionOperations.SetCursorPosition(0);
                    DocumentOperationsHelper.PushCurrentBookmarkDown(ParentDocument as DocumentExtender);
                }
                int position = _bookmark.Range.End;
                // Word rejects a cursor placed after the final character, so the document end is
                // stepped back by one.
                position = DocumentOperationsHelper.PositionOperations.FixOutOfRangePosition(position);

                //if position is the doc end, need to -1 cause we can't put the cursor
                //after the last letter in the document
                if (position == Globals.WordApplication.ActiveDocument.Content.End)
                    position--;

                // Pushing down returns true only when the area ends at the document end; in that
                // case the extra minimum line spacing is cleared.
                DocumentOperationsHelper.PositionOperations.SetCursorPosition(position);

                // When a bookmark is decreased, an extra line is created at the end of the bookmark,
                // the PushCurrentBookmarkDown removes these new lines.
                if (DocumentOperationsHelper.PushCurrentBookmarkDown(ParentDocument as DocumentExtender))
                {
                    // Since it becomes the last bookmark in the document, the min line spacing required to be removed.
                    DocumentOperationsHelper.RemoveMinLineSpacing(Globals.WordApplication.Selection.ParagraphFormat);
                }
            }
		}

		/// <summary>
		/// Hiding stores the area's WordprocessingML and its position, then deletes it. A second
		/// call while hidden does nothing, so the stored content is never overwritten.
		/// </summary>
		public void Hide()
		{
            if (_wml != null)
            {
                return;
            }

            try
            {
                // If XML export fails, the range goes to the clipboard instead and a marker string
                // records that Show must paste rather than insert XML.
                _wml = _bookmark.Range.get_XML(false);
            }
            catch
            {
                _bookmark.Range.Copy();
                _wml = "COPIED";
            }

            // When the area contains a table, the table's start is remembered, since that can
            // differ from the bookmark start.
            _startPosition = _bookmark.Range.Tables.Count > 0 ? _bookmark.Range.Tables[1].Range.Start : _bookmark.Start;

            // Delete throws NotSupportedException for anything but an AttBlock, so only AttBlock
            // areas can be hidden.
            Delete();
		}


		/// <summary>
		/// Show does nothing unless Hide stored content first. After restoring, the stored state is
		/// reset so the next Hide can capture again.
		/// </summary>
		public void Show()
		{
            if (_wml == null)
            {
                return;
            }

            ApplicationControlFlags.IgnoreSelectionChange = true;

            try
            {
                DocumentOperationsHelper.PositionOperations.SetCursorPosition(_startPosition);
                int newItemPosition = DocumentOperationsHelper.PositionOperations.GetNewItemPosition(_docExtender);

                // Insert a new paragraph to contain the bookmark, 
                // so that it will not influence line spacing of adjacent text later. 
                object start = newItemPosition;
                // The same range is used for both the XML insert and the paste, so the content
                // lands in the new paragraph.
                _docExtender.WordDocument.Range(ref start, ref start).InsertParagraph();

                if (!_wml.Equals("COPIED"))
                {
                    DocumentOperationsHelper.InsertWml(ParentDocument as DocumentExtender, newItemPosition, _wml);
                }
                else
                {
                    _docExtender.WordDocument.Range(ref start, ref start).Paste();
                    // Clear clipboard
                    DocumentOperationsHelper.ClearClipboard();
                }

                _wml = null;
                _startPosition = UninitializedPosition;
            }
            finally
            {
                ApplicationControlFlags.IgnoreSelectionChange = false;
            }
		}

		public bool IsDeleted()
		{
			try
			{
				// An area counts as deleted when its GUID is no longer found in the parent
				// document, or when the lookup throws a COMException.
				if (((IDocumentExtender)ParentDocument).GetEditAreaByGuid(DocGuid) == null)
				{
					return true;
				}
				return false;
			}
			catch (COMException)
			{
				return true;
			}
		}

        /// <summary>
        /// Removes the safety characters.
        /// </summary>
        private void RemoveAllSafetyCharacters()
        {
            RemoveSafetyChar(true);
            RemoveSafetyChar(false);
        }

        /// <summary>
        /// Removes the safety char.
        /// </summary>
        /// <param name="start">if set to <c>true</c> [start].</param>
        private void RemoveSafetyChar(bool start)
        {
            Range safetyRange = GetPossibleSafetyCharRange(start);
            if (IsSafetyRange(safetyRange))
            {
                safetyRange.Delete(ref Globals.Missing, ref Globals.Missing);
            }
        }

        /// <summary>
        /// Returns the one-character range immediately before (start) or after (end) the bookmark,
        /// or null when that would fall outside the document. For example, a bookmark at 0 has no
        /// start range, since 0 - 1 is below 0.
        /// </summary>
        private Range GetPossibleSafetyCharRange(bool start)
        {
            object startInd;
            object endInd;
            if (start)
            {
                startInd = Bookmark.Start - "_".Length;
                endInd = Bookmark.Start;
            }
            else
            {
                startInd = Bookmark.End;
                endInd = Bookmark.End + "_".Length;
            }

            if ((int)startInd < 0)
                return null;

            if ((int)endInd > _docExtender.WordDocument.Content.End)
                return null;

            return _docExtender.WordDocument.Range(ref startInd, ref endInd);
        }

        private bool IsSafetyRange(Range range)
        {
            if (range == null)
                return false;

            // A safety character is a single underscore written next to the area, so the text must
            // equal "_" exactly.
            return (range.Text == "_");
        }

		/// <summary>
		/// Discards the NIP and its content.
		/// </summary>
		private void DiscardNIPWithContent()
		{
			// The range is captured before the bookmark is deleted, because it cannot be reached
			// through the bookmark afterwards.
			Range range = this._bookmark.Range;
			BookmarkHelper.DeleteBookmark(_bookmark);
			object missing = Type.Missing;
			range.Delete(ref missing, ref missing);
		}

		/// <summary>
		/// Discards the NIP without its content.
		/// </summary>
		private void DiscardNIPWithoutContent()
		{
			object start;
			object end;
			// For areas longer than three characters, a trailing single space is removed first.
			if (this._bookmark.Range.End - this._bookmark.Range.Start > 3)
			{
				start = this._bookmark.Range.End - 1;
				end = this._bookmark.Range.End;
				Range oneemptychar = _docExtender.WordDocument.Range(ref start, ref end);
				if (oneemptychar.Text != null && oneemptychar.Text == " ")
				{
					object missing = Type.Missing;
					oneemptychar.Delete(ref missing, ref missing);
				}
			}
			start = this._bookmark.Range.Start;
			// The first two characters are removed, clamped to the bookmark end. For example, a
			// range of 5..6 deletes only 5..6, not 5..7. The remaining content is kept when the
			// bookmark is dropped.
			end = this._bookmark.Range.Start + 2;

			if ((int)end > _bookmark.End)
			{
				end = _bookmark.End;
			}

			object missingObj = Type.Missing;
			_docExtender.WordDocument.Range(ref start, ref end).Delete(ref missingObj, ref missingObj);
			BookmarkHelper.DeleteBookmark(_bookmark);
		}

		/// <summary>
		/// Zero is returned whenever the range cannot be read, including when the bookmark has been
		/// deleted.
		/// </summary>
		public int GetCellCount()
		{
			try
			{
				return _bookmark.Range.Cells.Count;
			}
			catch (Exception)
			{
				return 0;
			}
		}

		public int GetInlineShapeCount()
		{
			try
			{
				return _bookmark.Range.InlineShapes.Count;
			}
			catch (Exception)
			{
				return 0;
			}
		}

	    /// <summary>
	    /// gets the text of the bookmark.
	    /// </summary>
		public string GetText()
		{
			return _bookmark.Range.Text;
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Only references are dropped; the Word bookmark and document are left untouched.
		/// </summary>
		public void Dispose()
		{
			_bookmark = null;
			_docExtender = null;
			_wml = null;
		}

		#endregion		
	}
}
