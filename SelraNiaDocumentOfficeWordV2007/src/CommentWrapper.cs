/*
 * Adapts a Word interop comment to the host comment interface. Author, initials and tip visibility
 * are read and written straight on the Word comment, its range is handed out as a range wrapper,
 * and Delete removes it from the document.
 */
using System;
using MSWord = Microsoft.Office.Interop.Word;
using ABDoc = SelraNia.Document.Common.Interfaces.Host;

namespace SelraNia.Document.Office.Word.V2007
{
    public class CommentWrapper : ABDoc.ICommentWrapper
    {
        private MSWord.Comment _comment;
        /// <summary>
        /// Rejects null so no member needs its own check.
        /// </summary>
        public CommentWrapper(MSWord.Comment comment)
        {
            if (comment == null)
                throw new ArgumentNullException("comment");
            _comment = comment;
        }

        public MSWord.Comment Comment { get { return _comment; } }

        #region ICommentWrapper Members

        public string Author { get { return _comment.Author; } set { _comment.Author = value; } }
        public bool ShowTip { get { return _comment.ShowTip; } set { _comment.ShowTip = value; } }
        public string Initial { get { return _comment.Initial; } set { _comment.Initial = value; } }

        public ABDoc.IRangeWrapper GetRange()
        {
            return new RangeWrapper(_comment.Range);
        }

        /// <summary>
        /// Removes the comment from the Word document, but this wrapper keeps its reference to it.
        /// </summary>
        public void Delete()
        {
            _comment.Delete();
        }

        #endregion
    }
}
