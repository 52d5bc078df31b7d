/*
 * Mutable pair of a column name and an integer width; the parameterless constructor leaves Name
 * null and Width 0, and ToString renders a pair such as Subject and 120 as "Subject - 120".
 */
namespace SelraNia.Common.Types
{
    public class ColumnWidth
    {
        private string _name;
        private int _width;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int Width
        {
            get { return _width; }
            set { _width = value; }
        }

        public ColumnWidth()
        {
        }

        public ColumnWidth(string name, int width)
        {
            Name = name;
            Width = width;
        }

        public override string ToString()
        {
            return string.Format("{0} - {1}", Name, Width);
        }
    }
}
