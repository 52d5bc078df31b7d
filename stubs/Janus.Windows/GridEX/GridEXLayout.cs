// Stands in for Janus.Windows.GridEX.GridEXLayout: a grid layout kept as the Janus layout XML
// (<GridEXLayoutData><RootTable><Columns><Column0 ID="Key"><Caption>..</Caption>...</Column0>
// </Columns><SortKeys>..</SortKeys></RootTable>grid settings</GridEXLayoutData>). Elements
// naming a column or grid property set it; others are ignored.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Janus.Windows.GridEX
{
    public class GridEXLayout
    {
        public string Key { get; set; }
        public bool IsCurrentLayout { get; set; }
        public string LayoutString { get; set; }

        /// <summary>Reads the table of a layout string and applies its grid settings to target; null if it holds none.</summary>
        internal static GridEXTable Read(string layout, object target)
        {
            if (string.IsNullOrEmpty(layout)) return null;
            XElement root = XElement.Parse(layout);
            foreach (XElement e in root.Elements().Where(x => !x.HasElements && x.Name.LocalName != "RootTable"))
                Set(target, e.Name.LocalName, e.Value);
            XElement rt = root.Element("RootTable");
            if (rt == null) return null;
            GridEXTable table = new GridEXTable();
            foreach (XElement e in rt.Elements().Where(x => !x.HasElements)) Set(table, e.Name.LocalName, e.Value);
            XElement cols = rt.Element("Columns");
            if (cols != null)
            {
                foreach (XElement ce in cols.Elements())
                {
                    GridEXColumn c = new GridEXColumn((string)ce.Attribute("ID") ?? string.Empty);
                    foreach (XElement e in ce.Elements().Where(x => !x.HasElements)) Set(c, e.Name.LocalName, e.Value);
                    if (string.IsNullOrEmpty(c.Caption) && c.BoundMode == ColumnBoundMode.Bound) c.Caption = c.Key;
                    table.Columns.Add(c);
                }
            }
            XElement keys = rt.Element("SortKeys");
            if (keys != null)
            {
                foreach (XElement ke in keys.Elements())
                {
                    int index;
                    if (!int.TryParse((string)ke.Element("ColIndex"), out index) || index < 0 || index >= table.Columns.Count) continue;
                    SortOrder order = (string)ke.Element("SortOrder") == "Descending" ? SortOrder.Descending : SortOrder.Ascending;
                    table.SortKeys.Add(new GridEXSortKey(table.Columns[index], order));
                }
            }
            return table;
        }

        /// <summary>Writes the table's columns and sort keys as a layout string.</summary>
        internal static string Write(GridEXTable table)
        {
            XElement rt = new XElement("RootTable");
            if (table != null)
            {
                XElement cols = new XElement("Columns", new XAttribute("Collection", "true"), new XAttribute("ElementName", "Column"));
                int i = 0;
                foreach (GridEXColumn c in table.Columns)
                {
                    cols.Add(new XElement("Column" + i++, new XAttribute("ID", c.Key ?? string.Empty),
                        new XElement("Caption", c.Caption), new XElement("DataMember", c.DataMember), new XElement("Key", c.Key),
                        new XElement("ColumnType", c.ColumnType), new XElement("EditType", c.EditType),
                        new XElement("FormatString", c.FormatString), new XElement("Position", c.Position),
                        new XElement("Visible", c.Visible), new XElement("Width", c.Width)));
                }
                rt.Add(cols);
                XElement keys = new XElement("SortKeys", new XAttribute("Collection", "true"), new XAttribute("ElementName", "SortKey"));
                i = 0;
                foreach (GridEXSortKey k in table.SortKeys)
                    keys.Add(new XElement("SortKey" + i++, new XElement("ColIndex", table.Columns.IndexOf(k.Column)), new XElement("SortOrder", k.SortOrder)));
                rt.Add(keys);
            }
            return new XElement("GridEXLayoutData", rt).ToString(SaveOptions.DisableFormatting);
        }

        private static void Set(object target, string name, string text)
        {
            if (target == null) return;
            PropertyInfo p = target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(x => x.Name == name && x.CanWrite && x.GetSetMethod() != null)
                .OrderBy(x => x.DeclaringType == target.GetType() ? 0 : 1).FirstOrDefault();
            if (p == null) return;
            try
            {
                object value;
                if (p.PropertyType == typeof(string)) value = text;
                else if (p.PropertyType == typeof(object)) value = text;
                else if (p.PropertyType.IsEnum) value = Enum.Parse(p.PropertyType, text, true);
                else if (p.PropertyType == typeof(bool) || p.PropertyType == typeof(int)) value = Convert.ChangeType(text, p.PropertyType, System.Globalization.CultureInfo.InvariantCulture);
                else return;
                p.SetValue(target, value, null);
            }
            catch (ArgumentException) { }
            catch (FormatException) { }
            catch (TargetInvocationException) { }
        }
    }

    public class GridEXLayoutCollection : IEnumerable
    {
        private readonly List<GridEXLayout> m_layouts = new List<GridEXLayout>();

        public int Count { get { return m_layouts.Count; } }
        public GridEXLayout this[int index] { get { return m_layouts[index]; } }
        public void Add(GridEXLayout layout) { m_layouts.Add(layout); }
        public void AddRange(GridEXLayout[] layouts) { m_layouts.AddRange(layouts); }
        public IEnumerator GetEnumerator() { return m_layouts.GetEnumerator(); }
    }
}
