// Stand-in for Aspose.Words.Tables (Table, Row, Cell and their formats): a table is rows of cells, a cell holds
// paragraphs. Only the members the Word add-in (008) calls.
using System.Linq;

namespace Aspose.Words.Tables
{
    public class Table : CompositeNode
    {
        public Table(DocumentBase doc)
            : base(doc)
        {
        }

        public override NodeType NodeType
        {
            get { return NodeType.Table; }
        }

        public NodeCollection<Row> Rows
        {
            get { return new NodeCollection<Row>(this, NodeType.Row, false); }
        }

        public Row FirstRow
        {
            get { return (Row)this.Children.FirstOrDefault(n => n.NodeType == NodeType.Row); }
        }

        /// <summary>A table without rows gets one row, of one cell, of one empty paragraph.</summary>
        public void EnsureMinimum()
        {
            if (this.FirstRow == null)
            {
                Row row = new Row(this.Document);
                Cell cell = new Cell(this.Document);
                cell.AppendChild(new Paragraph(this.Document));
                row.AppendChild(cell);
                this.AppendChild(row);
            }
        }
    }

    public class Row : CompositeNode
    {
        public Row(DocumentBase doc)
            : base(doc)
        {
            this.RowFormat = new RowFormat();
        }

        public override NodeType NodeType
        {
            get { return NodeType.Row; }
        }

        public RowFormat RowFormat { get; private set; }

        public NodeCollection<Cell> Cells
        {
            get { return new NodeCollection<Cell>(this, NodeType.Cell, false); }
        }

        internal override string GetText()
        {
            return base.GetText() + "\a";
        }
    }

    public class RowFormat
    {
        public bool AllowAutoFit { get; set; }

        public bool Bidi { get; set; }
    }

    public class Cell : CompositeNode
    {
        public Cell(DocumentBase doc)
            : base(doc)
        {
            this.CellFormat = new CellFormat();
        }

        public override NodeType NodeType
        {
            get { return NodeType.Cell; }
        }

        public CellFormat CellFormat { get; private set; }

        public NodeCollection<Paragraph> Paragraphs
        {
            get { return new NodeCollection<Paragraph>(this, NodeType.Paragraph, false); }
        }

        /// <summary>A cell's last paragraph ends with the cell mark instead of a paragraph mark.</summary>
        internal override string GetText()
        {
            string text = base.GetText();
            return (text.EndsWith("\r") ? text.Substring(0, text.Length - 1) : text) + "\a";
        }
    }

    public class CellFormat
    {
        /// <summary>The cell's width in points.</summary>
        public double Width { get; set; }
    }
}
