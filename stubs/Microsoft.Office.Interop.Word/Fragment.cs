// Stand-in for Word's file formats (Microsoft.Office.Interop.Word): the stand-in's own XML holds a stretch of a
// document (its text and what is anchored in it) and, for a whole document, its variables and protection. It is
// what Save/Open, get_XML/InsertXML and Copy/Paste use. Other files are read as text (HTML and RTF with their
// markup taken out, WordML by its w:t/w:p, keeping its bookmarks); documents are written as HTML, RTF, plain text
// or a one-page PDF.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace Microsoft.Office.Interop.Word
{
    internal static class Fragment
    {
        private const string Root = "wordStandIn";

        public static string Write(_Document doc, int s, int e, bool whole)
        {
            Func<Span, bool> inside = span => s <= span.Start && span.End <= e;
            StringBuilder sb = new StringBuilder();
            using (XmlWriter w = XmlWriter.Create(sb, new XmlWriterSettings { NewLineHandling = NewLineHandling.Entitize, OmitXmlDeclaration = true }))
            {
                w.WriteStartElement(Root);
                w.WriteElementString("text", doc.Story.ToString(s, e - s).Replace(_Document.CellMark, '\uE007').Replace(_Document.ShapeMark, '\uE001'));
                foreach (Bookmark b in doc.BookmarkList.Where(b => inside(b.Span)))
                {
                    Element(w, "bookmark", "name", b.Name, "s", b.Span.Start - s, "e", b.Span.End - s);
                }

                foreach (Table t in doc.TableList.Where(t => s <= t.Start && t.End <= e))
                {
                    w.WriteStartElement("table");
                    w.WriteAttributeString("dir", ((int)t.TableDirection).ToString());
                    foreach (Row r in t.RowList)
                    {
                        w.WriteStartElement("row");
                        w.WriteAttributeString("m", (r.Mark.Start - s).ToString());
                        foreach (Cell c in r.CellList)
                        {
                            Element(w, "cell", "s", c.Span.Start - s, "e", c.Span.End - s);
                        }

                        w.WriteEndElement();
                    }

                    w.WriteEndElement();
                }

                foreach (XMLNode n in doc.NodeList.Where(n => inside(n.Span)))
                {
                    w.WriteStartElement("node");
                    Attributes(w, "name", n.BaseName, "ns", n.NamespaceURI, "s", n.Span.Start - s, "e", n.Span.End - s);
                    foreach (XMLNode a in n.AttributeList)
                    {
                        Element(w, "attr", "name", a.BaseName, "ns", a.NamespaceURI, "value", a.NodeValue);
                    }

                    w.WriteEndElement();
                }

                foreach (Comment c in doc.CommentList.Where(c => inside(c.ScopeSpan)))
                {
                    Element(w, "comment", "s", c.ScopeSpan.Start - s, "e", c.ScopeSpan.End - s, "author", c.Author, "initial", c.Initial, "text", c.Range.Text);
                }

                foreach (Editor ed in doc.EditorList.Where(ed => inside(ed.Span)))
                {
                    Element(w, "editor", "id", ed.ID, "s", ed.Span.Start - s, "e", ed.Span.End - s);
                }

                foreach (InlineShape p in doc.ShapeList.Where(p => inside(p.Span)))
                {
                    Element(w, "shape", "s", p.Span.Start - s, "path", p.Path, "w", p.Width, "h", p.Height);
                }

                foreach (Run r in doc.Runs.Where(r => r.Span.End > s && r.Span.Start < e && r.Span.End > r.Span.Start))
                {
                    Element(w, "run", "key", r.Key, "s", Math.Max(r.Span.Start, s) - s, "e", Math.Min(r.Span.End, e) - s,
                        "type", r.Value.GetType().AssemblyQualifiedName, "value", Convert.ToString(r.Value, CultureInfo.InvariantCulture));
                }

                if (whole)
                {
                    foreach (Variable v in doc.VariableList)
                    {
                        Element(w, "variable", "name", v.Name, "value", v.Value);
                    }

                    foreach (XMLSchemaReference r in doc.SchemaList)
                    {
                        Element(w, "schema", "ns", r.NamespaceURI);
                    }

                    Element(w, "protection", "type", (int)doc.ProtectionType);
                }

                w.WriteEndElement();
            }

            return sb.ToString();
        }

        /// <summary>Puts a stretch written by Write (or foreign XML, as text) at a position.</summary>
        public static void Insert(_Document doc, int at, string xml, bool whole)
        {
            XmlDocument x = new XmlDocument();
            x.LoadXml(xml);
            XmlElement root = x.DocumentElement;
            if (root.LocalName != Root)
            {
                doc.InsertRaw(at, ForeignText(root, null));
                return;
            }

            string text = root["text"].InnerText.Replace('\uE007', _Document.CellMark).Replace('\uE001', _Document.ShapeMark);
            if (whole)
            {
                // A whole document brings its final paragraph mark; the empty one it replaces goes.
                doc.Story.Length = 0;
                doc.Story.Append(text);
            }
            else
            {
                doc.InsertRaw(at, text);
            }

            Func<XmlElement, string, int> pos = (el, name) => at + int.Parse(el.GetAttribute(name), CultureInfo.InvariantCulture);
            foreach (XmlElement el in root.ChildNodes.OfType<XmlElement>())
            {
                switch (el.LocalName)
                {
                    case "bookmark":
                        doc.BookmarkList.RemoveAll(b => string.Equals(b.Name, el.GetAttribute("name"), StringComparison.OrdinalIgnoreCase));
                        doc.BookmarkList.Add(new Bookmark(doc, el.GetAttribute("name"), pos(el, "s"), pos(el, "e")));
                        break;
                    case "table":
                        Table table = new Table(doc) { TableDirection = (WdTableDirection)int.Parse(el.GetAttribute("dir")) };
                        foreach (XmlElement rowEl in el.ChildNodes.OfType<XmlElement>())
                        {
                            Row row = new Row(table) { Mark = doc.Track(pos(rowEl, "m"), pos(rowEl, "m") + 1) };
                            foreach (XmlElement cellEl in rowEl.ChildNodes.OfType<XmlElement>())
                            {
                                row.CellList.Add(new Cell(row, doc.Track(pos(cellEl, "s"), pos(cellEl, "e"))));
                            }

                            table.RowList.Add(row);
                        }

                        doc.TableList.Add(table);
                        break;
                    case "node":
                        XMLNode node = new XMLNode(doc, el.GetAttribute("name"), el.GetAttribute("ns"), doc.Track(pos(el, "s"), pos(el, "e")), null);
                        foreach (XmlElement a in el.ChildNodes.OfType<XmlElement>())
                        {
                            XMLNode attribute = new XMLNode(doc, a.GetAttribute("name"), a.GetAttribute("ns"), null, node);
                            attribute.NodeValue = a.GetAttribute("value");
                            node.AttributeList.Add(attribute);
                        }

                        doc.NodeList.Add(node);
                        break;
                    case "comment":
                        doc.CommentList.Add(new Comment(doc, pos(el, "s"), pos(el, "e"), el.GetAttribute("text"))
                        {
                            Author = el.GetAttribute("author"),
                            Initial = el.GetAttribute("initial")
                        });
                        break;
                    case "editor":
                        doc.EditorList.Add(new Editor(el.GetAttribute("id"), doc.Track(pos(el, "s"), pos(el, "e"))));
                        break;
                    case "shape":
                        doc.ShapeList.Add(new InlineShape(doc, doc.Track(pos(el, "s"), pos(el, "s") + 1), el.GetAttribute("path"))
                        {
                            Width = float.Parse(el.GetAttribute("w"), CultureInfo.InvariantCulture),
                            Height = float.Parse(el.GetAttribute("h"), CultureInfo.InvariantCulture)
                        });
                        break;
                    case "run":
                        Type type = Type.GetType(el.GetAttribute("type"));
                        object value = type.IsEnum ? Enum.Parse(type, el.GetAttribute("value")) : Convert.ChangeType(el.GetAttribute("value"), type, CultureInfo.InvariantCulture);
                        doc.Runs.Add(new Run { Span = doc.Track(pos(el, "s"), pos(el, "e")), Key = el.GetAttribute("key"), Value = value });
                        break;
                    case "variable":
                        doc.VariableList.Add(new Variable(doc, el.GetAttribute("name"), el.GetAttribute("value")));
                        break;
                    case "schema":
                        doc.SchemaList.Add(new XMLSchemaReference(el.GetAttribute("ns")));
                        break;
                    case "protection":
                        object none = null;
                        WdProtectionType protection = (WdProtectionType)int.Parse(el.GetAttribute("type"));
                        if (protection != WdProtectionType.wdNoProtection)
                        {
                            doc.Protect(protection, ref none, ref none, ref none, ref none);
                        }

                        break;
                }
            }
        }

        /// <summary>Reads a file into the document at a position, by what the file holds.</summary>
        public static void InsertFile(_Document doc, int at, string path, bool whole)
        {
            string content = File.ReadAllText(path);
            string head = content.TrimStart().Length > 200 ? content.TrimStart().Substring(0, 200) : content.TrimStart();
            if (head.Contains("<" + Root))
            {
                Insert(doc, at, content, whole);
                return;
            }

            string text;
            Dictionary<string, int[]> bookmarks = new Dictionary<string, int[]>();
            if (head.StartsWith("{\\rtf", StringComparison.Ordinal))
            {
                text = Regex.Replace(content.Replace("\\par", "\r"), @"\\[a-z]+-?\d* ?|[{}]|\\'[0-9a-f]{2}", string.Empty);
            }
            else if (Regex.IsMatch(content, "<(html|body|p|div|table)\\b", RegexOptions.IgnoreCase))
            {
                text = Regex.Replace(content, "<(head|style|script)\\b.*?</\\1>", string.Empty, RegexOptions.IgnoreCase | RegexOptions.Singleline);
                text = Regex.Replace(text, @"\s+", " ");
                text = Regex.Replace(text, "<br\\s*/?>|</(p|div|li|tr|h[1-6])>", "\r", RegexOptions.IgnoreCase);
                text = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", string.Empty));
                text = Regex.Replace(text, " *\r *", "\r").Trim(' ');
            }
            else if (head.StartsWith("<", StringComparison.Ordinal))
            {
                XmlDocument x = new XmlDocument();
                x.LoadXml(content);
                text = ForeignText(x.DocumentElement, bookmarks);
            }
            else
            {
                text = content;
            }

            text = text.Replace("\r\n", "\r").Replace('\n', '\r').Replace(_Document.CellMark.ToString(), string.Empty);
            if (whole)
            {
                doc.Story.Length = 0;
                doc.Story.Append(text.EndsWith("\r") ? text : text + "\r");
            }
            else
            {
                doc.InsertRaw(at, text);
            }

            foreach (KeyValuePair<string, int[]> bookmark in bookmarks)
            {
                doc.BookmarkList.RemoveAll(b => string.Equals(b.Name, bookmark.Key, StringComparison.OrdinalIgnoreCase));
                doc.BookmarkList.Add(new Bookmark(doc, bookmark.Key, at + bookmark.Value[0], at + bookmark.Value[1]));
            }
        }

        /// <summary>The text of WordML or other XML: paragraphs end with a mark. WordML's bookmarks (aml:annotation)
        /// are given, when asked for, by name with their start and end in the text.</summary>
        private static string ForeignText(XmlElement root, Dictionary<string, int[]> bookmarks)
        {
            StringBuilder sb = new StringBuilder();
            Dictionary<string, string> open = new Dictionary<string, string>();
            Func<XmlNode, string, string> attribute = (n, name) =>
                n.Attributes.Cast<XmlAttribute>().Where(a => a.LocalName == name).Select(a => a.Value).FirstOrDefault();
            foreach (XmlNode node in root.SelectNodes(
                "//*[local-name()='t' or local-name()='p' or local-name()='tab' or local-name()='br' or local-name()='annotation']"))
            {
                switch (node.LocalName)
                {
                    case "annotation":
                        if (bookmarks != null && attribute(node, "type") == "Word.Bookmark.Start")
                        {
                            open[attribute(node, "id")] = attribute(node, "name");
                            bookmarks[attribute(node, "name")] = new[] { sb.Length, sb.Length };
                        }
                        else if (bookmarks != null && attribute(node, "type") == "Word.Bookmark.End" && open.ContainsKey(attribute(node, "id")))
                        {
                            bookmarks[open[attribute(node, "id")]][1] = sb.Length;
                        }

                        break;
                    case "t": sb.Append(node.InnerText); break;
                    case "tab": sb.Append('\t'); break;
                    case "br": sb.Append('\r'); break;
                    case "p": if (sb.Length > 0 && sb[sb.Length - 1] != '\r') { sb.Append('\r'); } break;
                }
            }

            return sb.Length > 0 ? sb.ToString() : root.InnerText;
        }

        private static void Element(XmlWriter w, string name, params object[] attributes)
        {
            w.WriteStartElement(name);
            Attributes(w, attributes);
            w.WriteEndElement();
        }

        private static void Attributes(XmlWriter w, params object[] attributes)
        {
            for (int i = 0; i < attributes.Length; i += 2)
            {
                w.WriteAttributeString((string)attributes[i], Convert.ToString(attributes[i + 1], CultureInfo.InvariantCulture) ?? string.Empty);
            }
        }
    }

    /// <summary>Writes a document in the formats other programs read.</summary>
    internal static class Export
    {
        public static string PlainText(_Document doc)
        {
            return doc.Story.ToString().Replace(_Document.ShapeMark.ToString(), string.Empty).Replace('\a', '\t').Replace("\r", "\r\n");
        }

        public static string ToHtml(_Document doc)
        {
            StringBuilder sb = new StringBuilder("<html><head><meta charset=\"utf-8\"></head><body>");
            int i = 0;
            foreach (Table t in doc.TableList.OrderBy(t => t.Start).Concat(new Table[] { null }))
            {
                int stop = t == null ? doc.Story.Length : t.Start;
                foreach (string paragraph in doc.Story.ToString(i, Math.Max(0, stop - i)).Split('\r').Reverse().Skip(1).Reverse())
                {
                    sb.Append("<p>").Append(WebUtility.HtmlEncode(paragraph.Replace(_Document.ShapeMark.ToString(), string.Empty))).Append("</p>");
                }

                if (t != null)
                {
                    sb.Append("<table border=\"1\">");
                    foreach (Row r in t.RowList)
                    {
                        sb.Append("<tr>");
                        foreach (Cell c in r.CellList)
                        {
                            sb.Append("<td>").Append(WebUtility.HtmlEncode(doc.Story.ToString(c.Span.Start, c.Span.End - c.Span.Start - 1)).Replace("\r", "<br>")).Append("</td>");
                        }

                        sb.Append("</tr>");
                    }

                    sb.Append("</table>");
                    i = t.End;
                }
            }

            return sb.Append("</body></html>").ToString();
        }

        public static string ToRtf(_Document doc)
        {
            StringBuilder sb = new StringBuilder("{\\rtf1\\ansi\\deff0 ");
            foreach (char c in PlainText(doc).Replace("\r\n", "\r"))
            {
                if (c == '\r') { sb.Append("\\par "); }
                else if (c == '\t') { sb.Append("\\tab "); }
                else if (c == '\\' || c == '{' || c == '}') { sb.Append('\\').Append(c); }
                else if (c > 127) { sb.Append("\\u").Append((int)(short)c).Append('?'); }
                else { sb.Append(c); }
            }

            return sb.Append('}').ToString();
        }

        /// <summary>A one-page PDF with the document's lines in Helvetica.</summary>
        public static byte[] ToPdf(_Document doc)
        {
            StringBuilder content = new StringBuilder("BT /F1 11 Tf 50 800 Td 14 TL ");
            foreach (string line in PlainText(doc).Replace("\r\n", "\n").Split('\n').Take(55))
            {
                string safe = new string(line.Select(c => c < 32 || c > 126 ? '?' : c).ToArray()).Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
                content.Append('(').Append(safe).Append(") Tj T* ");
            }

            content.Append("ET");
            string[] objects =
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                "<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
            };
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }

            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
            offsets.ForEach(o => pdf.Append(o.ToString("D10")).Append(" 00000 n \n"));
            pdf.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }
    }
}
