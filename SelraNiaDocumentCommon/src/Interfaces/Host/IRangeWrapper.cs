/*
 * Text range in the host document, with start and end positions, text and words. It has
 * count-and-index accessors for bookmarks, comments and tables, and it can add paragraphs and
 * comments.
 */
using System;
using SelraNia.Document.Common.Interfaces.Host;

namespace SelraNia.Document.Common.Interfaces.Host
{
  public interface IRangeWrapper
  {
    int Start { get; }
    int End { get; }

    String Text { get; }

    int WordCount { get; }
    IRangeWrapper GetWord(int index);

    IParagraphWrapper AddParagraph(IRangeWrapper range);

    int BookmarkCount { get; }
    IBookmarkWrapper GetBookmark(int index);

    int GetCommentCount();
    ICommentWrapper GetComment(int index);
    ICommentWrapper AddComment(IRangeWrapper target, String text);

    int TableCount { get; }
    ITableWrapper GetTable(int index);

    IParagraphFormatWrapper GetParagraphFormat();

    int CellCount { get; }
  }
}
