// Stand-in for Aspose.Words' readers: builds the node tree of a document from the body of a .docx
// (word/document.xml) or of WordprocessingML 2003 (both read by element name: paragraphs, runs with their
// formatting, bookmarks, tracked insertions and deletions, tables, WordArt text), or from the Word stand-in's own
// XML (its text, paragraph by paragraph, and its tables).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Aspose.Words.Drawing;
using Aspose.Words.Tables;

namespace Aspose.Words
{
    internal class Reader
    {
        private readonly DocumentBase _doc;
        private readonly Dictionary<string, string> _bookmarkNames = new Dictionary<string, string>();

        private Reader(DocumentBase doc)
        {
            this._doc = doc;
        }

        /// <summary>Reads the w:body of a .docx or WordML document into the document's one section.</summary>
        public static void ReadBody(DocumentBase doc, XElement body)
        {
            Section section = new Section(doc);
            new Reader(doc).ReadBlocks(body, section.Body);
            doc.AppendChild(section);
        }

        /// <summary>Reads the Word stand-in's XML: paragraphs end with \r, cells with \a, a row with an extra \a.</summary>
        public static void ReadStandIn(DocumentBase doc, XElement root)
        {
            Section section = new Section(doc);
            doc.AppendChild(section);
            string text = ((string)root.Element("text") ?? string.Empty).Replace('\uE007', '\a').Replace("\uE001", string.Empty);
            Func<XElement, string, int> at = (e, name) => int.Parse((string)e.Attribute(name), CultureInfo.InvariantCulture);
            Dictionary<int, XElement> tables = root.Elements("table").ToDictionary(t => t.Descendants().Select(e => at(e, e.Name == "cell" ? "s" : "m")).Min());
            int i = 0;
            while (i < text.Length)
            {
                XElement tableElement;
                if (tables.TryGetValue(i, out tableElement))
                {
                    Table table = new Table(doc);
                    foreach (XElement rowElement in tableElement.Elements("row"))
                    {
                        Row row = new Row(doc);
                        foreach (XElement cellElement in rowElement.Elements("cell"))
                        {
                            Cell cell = new Cell(doc);
                            string cellText = text.Substring(at(cellElement, "s"), at(cellElement, "e") - at(cellElement, "s")).TrimEnd('\a');
                            cellText.Split('\r').ToList().ForEach(line => cell.AppendChild(TextParagraph(doc, line)));
                            row.AppendChild(cell);
                        }

                        table.AppendChild(row);
                        i = at(rowElement, "m") + 1;
                    }

                    section.Body.AppendChild(table);
                    continue;
                }

                int end = text.IndexOf('\r', i);
                end = end < 0 ? text.Length : end;
                section.Body.AppendChild(TextParagraph(doc, text.Substring(i, end - i)));
                i = end + 1;
            }

            if (section.Body.FirstParagraph == null)
            {
                section.Body.AppendChild(new Paragraph(doc));
            }
        }

        private static Paragraph TextParagraph(DocumentBase doc, string text)
        {
            Paragraph paragraph = new Paragraph(doc);
            paragraph.AppendChild(new Run(doc, text));
            return paragraph;
        }

        private void ReadBlocks(XElement container, CompositeNode parent)
        {
            foreach (XElement element in container.Elements())
            {
                switch (element.Name.LocalName)
                {
                    case "p":
                        parent.AppendChild(this.ReadParagraph(element));
                        break;
                    case "tbl":
                        parent.AppendChild(this.ReadTable(element));
                        break;
                    case "sectPr":
                    case "tblPr":
                    case "tblGrid":
                    case "trPr":
                    case "tcPr":
                        break;
                    default:
                        // Containers (wx:sect, w:sdt, w:sdtContent, ...) are read through.
                        this.ReadBlocks(element, parent);
                        break;
                }
            }
        }

        private Table ReadTable(XElement element)
        {
            Table table = new Table(this._doc);
            bool bidi = element.Elements().Where(e => e.Name.LocalName == "tblPr").Elements().Any(e => e.Name.LocalName == "bidiVisual" && IsOn(e));
            foreach (XElement rowElement in element.Elements().Where(e => e.Name.LocalName == "tr"))
            {
                Row row = new Row(this._doc);
                row.RowFormat.Bidi = bidi;
                foreach (XElement cellElement in rowElement.Elements().Where(e => e.Name.LocalName == "tc"))
                {
                    Cell cell = new Cell(this._doc);
                    this.ReadBlocks(cellElement, cell);
                    row.AppendChild(cell);
                }

                table.AppendChild(row);
            }

            return table;
        }

        private Paragraph ReadParagraph(XElement element)
        {
            Paragraph paragraph = new Paragraph(this._doc);
            XElement properties = Child(element, "pPr");
            paragraph.ParagraphFormat.Bidi = properties != null && IsOn(Child(properties, "bidi"));
            this.ReadInlines(element, paragraph, false);
            return paragraph;
        }

        private void ReadInlines(XElement container, Paragraph paragraph, bool deleted)
        {
            foreach (XElement element in container.Elements())
            {
                switch (element.Name.LocalName)
                {
                    case "pPr":
                    case "rPr":
                        break;
                    case "r":
                        this.ReadRun(element, paragraph, deleted);
                        break;
                    case "bookmarkStart":
                        this.StartBookmark(element, paragraph);
                        break;
                    case "bookmarkEnd":
                        this.EndBookmark(element, paragraph);
                        break;
                    case "annotation":
                        // WordML 2003 keeps bookmarks and tracked changes as aml:annotation.
                        string type = Attr(element, "type");
                        if (type == "Word.Bookmark.Start")
                        {
                            this.StartBookmark(element, paragraph);
                        }
                        else if (type == "Word.Bookmark.End")
                        {
                            this.EndBookmark(element, paragraph);
                        }
                        else
                        {
                            this.ReadInlines(element, paragraph, deleted || type == "Word.Deletion");
                        }

                        break;
                    case "del":
                        this.ReadInlines(element, paragraph, true);
                        break;
                    default:
                        // w:ins, w:hyperlink, w:smartTag, w:fldSimple, aml:content, ... are read through.
                        this.ReadInlines(element, paragraph, deleted);
                        break;
                }
            }
        }

        private void StartBookmark(XElement element, Paragraph paragraph)
        {
            this._bookmarkNames[Attr(element, "id") ?? string.Empty] = Attr(element, "name");
            paragraph.AppendChild(new BookmarkStart(this._doc, Attr(element, "name")));
        }

        private void EndBookmark(XElement element, Paragraph paragraph)
        {
            string name;
            if (this._bookmarkNames.TryGetValue(Attr(element, "id") ?? string.Empty, out name))
            {
                paragraph.AppendChild(new BookmarkEnd(this._doc, name));
            }
        }

        private void ReadRun(XElement element, Paragraph paragraph, bool deleted)
        {
            Run run = new Run(this._doc, string.Empty) { IsDeleteRevision = deleted };
            ReadFont(Child(element, "rPr"), run.Font);
            foreach (XElement child in element.Elements())
            {
                switch (child.Name.LocalName)
                {
                    case "t":
                    case "delText":
                        run.Text += child.Value;
                        break;
                    case "tab":
                        run.Text += "\t";
                        break;
                    case "br":
                    case "cr":
                        run.Text += "\v";
                        break;
                    case "pict":
                        XElement textPath = child.Descendants().FirstOrDefault(e => e.Name.LocalName == "textpath");
                        if (textPath != null)
                        {
                            paragraph.AppendChild(new Shape(this._doc, Attr(textPath, "string") ?? string.Empty));
                        }

                        break;
                }
            }

            if (run.Text.Length > 0)
            {
                paragraph.AppendChild(run);
            }
        }

        private static void ReadFont(XElement properties, Font font)
        {
            if (properties == null)
            {
                return;
            }

            font.Bold = IsOn(Child(properties, "b"));
            font.BoldBi = IsOn(Child(properties, "bCs"));
            font.Italic = IsOn(Child(properties, "i"));
            font.ItalicBi = IsOn(Child(properties, "iCs"));
            font.Bidi = IsOn(Child(properties, "rtl"));
            font.StrikeThrough = IsOn(Child(properties, "strike"));
            XElement underline = Child(properties, "u");
            font.Underline = underline != null && Attr(underline, "val") != "none" ? Underline.Single : Underline.None;
            XElement fonts = Child(properties, "rFonts");
            if (fonts != null)
            {
                font.Name = Attr(fonts, "ascii") ?? font.Name;
                font.NameBi = Attr(fonts, "cs") ?? font.NameBi;
            }

            font.Size = HalfPoints(Child(properties, "sz")) ?? font.Size;
            font.SizeBi = HalfPoints(Child(properties, "szCs")) ?? font.SizeBi;
            font.Color = HexColor(Child(properties, "color")) ?? font.Color;
            XElement highlight = Child(properties, "highlight");
            font.HighlightColor = highlight == null ? font.HighlightColor : Color.FromName(Attr(highlight, "val"));
        }

        private static XElement Child(XElement element, string localName)
        {
            return element.Elements().FirstOrDefault(e => e.Name.LocalName == localName);
        }

        private static string Attr(XElement element, string localName)
        {
            XAttribute attribute = element.Attributes().FirstOrDefault(a => a.Name.LocalName == localName);
            return attribute == null ? null : attribute.Value;
        }

        /// <summary>A toggle property is on when present, unless its value says off.</summary>
        private static bool IsOn(XElement element)
        {
            string value = element == null ? "0" : Attr(element, "val");
            return value != "0" && value != "false" && value != "off";
        }

        private static double? HalfPoints(XElement element)
        {
            double value;
            return element != null && double.TryParse(Attr(element, "val"), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value / 2 : (double?)null;
        }

        private static Color? HexColor(XElement element)
        {
            string value = element == null ? null : Attr(element, "val");
            int rgb;
            return value != null && int.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out rgb) ? Color.FromArgb(255, Color.FromArgb(rgb)) : (Color?)null;
        }
    }
}
