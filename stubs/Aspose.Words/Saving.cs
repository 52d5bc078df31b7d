// Stand-in for Aspose.Words.Saving (HtmlSaveOptions) and Aspose.Words' writers of the node tree: WordprocessingML
// 2003 (paragraphs, runs with their formatting, bookmarks as aml:annotation, tables, WordArt text) and HTML
// (paragraphs, runs in spans with their formatting, tables). The tree holds no images, so image options change nothing.
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using Aspose.Words.Drawing;
using Aspose.Words.Tables;

namespace Aspose.Words.Saving
{
    public class HtmlSaveOptions
    {
        public HtmlSaveOptions()
            : this(SaveFormat.Html)
        {
        }

        public HtmlSaveOptions(SaveFormat saveFormat)
        {
            this.SaveFormat = saveFormat;
        }

        public SaveFormat SaveFormat { get; private set; }

        public string ImagesFolder { get; set; }

        public bool ExportImagesAsBase64 { get; set; }

        /// <summary>The tree holds no language marks, so this changes nothing.</summary>
        public bool ExportLanguageInformation { get; set; }
    }
}

namespace Aspose.Words
{
    internal static class Writer
    {
        private const string W = "http://schemas.microsoft.com/office/word/2003/wordml";
        private const string Aml = "http://schemas.microsoft.com/aml/2001/core";
        private const string V = "urn:schemas-microsoft-com:vml";

        /// <summary>WordprocessingML 2003, with the declaration and processing instruction Word writes, each on its own line.</summary>
        public static string ToWordML(Document doc)
        {
            StringBuilder sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\" standalone=\"yes\"?><?mso-application progid=\"Word.Document\"?>\n");
            using (XmlWriter w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("w", "wordDocument", W);
                w.WriteAttributeString("xmlns", "aml", null, Aml);
                w.WriteAttributeString("xmlns", "v", null, V);
                w.WriteStartElement("w", "body", W);
                int id = 0;
                foreach (Node block in doc.Sections.Nodes().Cast<Section>().SelectMany(s => s.Body.Children))
                {
                    WriteBlock(w, block, ref id);
                }

                w.WriteEndElement();
                w.WriteEndElement();
            }

            return sb.ToString();
        }

        private static void WriteBlock(XmlWriter w, Node block, ref int id)
        {
            Table table = block as Table;
            if (table != null)
            {
                w.WriteStartElement("w", "tbl", W);
                foreach (Row row in table.Rows)
                {
                    w.WriteStartElement("w", "tr", W);
                    foreach (Cell cell in row.Cells)
                    {
                        w.WriteStartElement("w", "tc", W);
                        w.WriteStartElement("w", "tcPr", W);
                        w.WriteStartElement("w", "tcW", W);
                        w.WriteAttributeString("w", "w", W, ((int)(cell.CellFormat.Width * 20)).ToString(CultureInfo.InvariantCulture));
                        w.WriteAttributeString("w", "type", W, "dxa");
                        w.WriteEndElement();
                        w.WriteEndElement();
                        foreach (Node child in cell.Children)
                        {
                            WriteBlock(w, child, ref id);
                        }

                        w.WriteEndElement();
                    }

                    w.WriteEndElement();
                }

                w.WriteEndElement();
                return;
            }

            Paragraph paragraph = (Paragraph)block;
            w.WriteStartElement("w", "p", W);
            if (paragraph.ParagraphFormat.Bidi)
            {
                w.WriteStartElement("w", "pPr", W);
                w.WriteElementString("w", "bidi", W, string.Empty);
                w.WriteEndElement();
            }

            foreach (Node node in paragraph.Children)
            {
                switch (node.NodeType)
                {
                    case NodeType.Run:
                        Run run = (Run)node;
                        w.WriteStartElement("w", "r", W);
                        WriteFont(w, run.Font);
                        w.WriteElementString("w", "t", W, run.Text);
                        w.WriteEndElement();
                        break;
                    case NodeType.BookmarkStart:
                    case NodeType.BookmarkEnd:
                        bool start = node.NodeType == NodeType.BookmarkStart;
                        w.WriteStartElement("aml", "annotation", Aml);
                        w.WriteAttributeString("aml", "id", Aml, (start ? id++ : id - 1).ToString(CultureInfo.InvariantCulture));
                        w.WriteAttributeString("w", "type", W, start ? "Word.Bookmark.Start" : "Word.Bookmark.End");
                        if (start)
                        {
                            w.WriteAttributeString("w", "name", W, ((BookmarkStart)node).Name);
                        }

                        w.WriteEndElement();
                        break;
                    case NodeType.Shape:
                        w.WriteStartElement("w", "r", W);
                        w.WriteStartElement("w", "pict", W);
                        w.WriteStartElement("v", "shape", V);
                        w.WriteStartElement("v", "textpath", V);
                        w.WriteAttributeString("string", ((Shape)node).TextPath.Text);
                        w.WriteEndElement();
                        w.WriteEndElement();
                        w.WriteEndElement();
                        w.WriteEndElement();
                        break;
                }
            }

            w.WriteEndElement();
        }

        private static void WriteFont(XmlWriter w, Font font)
        {
            w.WriteStartElement("w", "rPr", W);
            w.WriteStartElement("w", "rFonts", W);
            w.WriteAttributeString("w", "ascii", W, font.Name);
            w.WriteAttributeString("w", "h-ansi", W, font.Name);
            w.WriteAttributeString("w", "cs", W, font.NameBi);
            w.WriteEndElement();
            Toggle(w, "b", font.Bold);
            Toggle(w, "b-cs", font.BoldBi);
            Toggle(w, "i", font.Italic);
            Toggle(w, "i-cs", font.ItalicBi);
            Toggle(w, "strike", font.StrikeThrough);
            if (!font.Color.IsEmpty)
            {
                Value(w, "color", Hex(font.Color));
            }

            Value(w, "sz", ((int)(font.Size * 2)).ToString(CultureInfo.InvariantCulture));
            Value(w, "sz-cs", ((int)(font.SizeBi * 2)).ToString(CultureInfo.InvariantCulture));
            if (!font.HighlightColor.IsEmpty)
            {
                Value(w, "highlight", font.HighlightColor.Name.ToLowerInvariant());
            }

            if (font.Underline != Underline.None)
            {
                Value(w, "u", "single");
            }

            Toggle(w, "rtl", font.Bidi);
            w.WriteEndElement();
        }

        private static void Toggle(XmlWriter w, string name, bool on)
        {
            if (on)
            {
                w.WriteElementString("w", name, W, string.Empty);
            }
        }

        private static void Value(XmlWriter w, string name, string value)
        {
            w.WriteStartElement("w", name, W);
            w.WriteAttributeString("w", "val", W, value);
            w.WriteEndElement();
        }

        private static string Hex(Color color)
        {
            return color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
        }

        public static string ToHtml(Document doc)
        {
            StringBuilder sb = new StringBuilder("<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" /></head><body>");
            foreach (Node block in doc.Sections.Nodes().Cast<Section>().SelectMany(s => s.Body.Children))
            {
                HtmlBlock(sb, block);
            }

            return sb.Append("</body></html>").ToString();
        }

        private static void HtmlBlock(StringBuilder sb, Node block)
        {
            Table table = block as Table;
            if (table != null)
            {
                sb.Append("<table border=\"1\" cellspacing=\"0\">");
                foreach (Row row in table.Rows)
                {
                    sb.Append(row.RowFormat.Bidi ? "<tr dir=\"rtl\">" : "<tr>");
                    foreach (Cell cell in row.Cells)
                    {
                        sb.Append("<td>");
                        cell.Children.ForEach(child => HtmlBlock(sb, child));
                        sb.Append("</td>");
                    }

                    sb.Append("</tr>");
                }

                sb.Append("</table>");
                return;
            }

            Paragraph paragraph = (Paragraph)block;
            sb.Append(paragraph.ParagraphFormat.Bidi ? "<p dir=\"rtl\">" : "<p>");
            foreach (Run run in paragraph.Runs)
            {
                Font font = run.Font;
                sb.Append("<span style=\"font-family:'").Append(WebUtility.HtmlEncode(font.Name)).Append("'; font-size:")
                    .Append(font.Size.ToString(CultureInfo.InvariantCulture)).Append("pt");
                sb.Append(font.Bold ? "; font-weight:bold" : string.Empty).Append(font.Italic ? "; font-style:italic" : string.Empty);
                sb.Append(font.Underline != Underline.None ? "; text-decoration:underline" : font.StrikeThrough ? "; text-decoration:line-through" : string.Empty);
                sb.Append(font.Color.IsEmpty ? string.Empty : "; color:#" + Hex(font.Color)).Append("\"");
                sb.Append(font.Bidi ? " dir=\"rtl\">" : ">");
                sb.Append(WebUtility.HtmlEncode(run.Text).Replace("\v", "<br />").Replace("\t", "&#9;")).Append("</span>");
            }

            sb.Append("</p>");
        }
    }
}
