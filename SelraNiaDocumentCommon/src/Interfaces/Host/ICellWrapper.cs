/*
 * Table cell access: text and HTML content, visibility, fit-to-text and position. One overload
 * sets text under a given culture.
 */
using System;
using System.Globalization;

namespace SelraNia.Document.Common.Interfaces.Host
{
  public interface ICellWrapper
  {
    bool FitText { get; set; }
    bool Hidden { get; set; }
    int ColumnIndex { get; }
    int RowIndex { get; }

    IRowWrapper GetRow();
    IRangeWrapper GetRange();
    String GetText();

    void SetText(String text);
    void SetText(String text, CultureInfo culture);

    String GetHtml();
    void SetHtml(String html, TableDirection direction);
  }
}
