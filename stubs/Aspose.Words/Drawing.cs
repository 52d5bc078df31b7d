// Stand-in for Aspose.Words.Drawing's Shape with its TextPath (WordArt text): the only part of a shape the Word
// add-in (008) reads and writes.
namespace Aspose.Words.Drawing
{
    public class Shape : Node
    {
        internal Shape(DocumentBase doc, string text)
            : base(doc)
        {
            this.TextPath = new TextPath { Text = text };
        }

        public override NodeType NodeType
        {
            get { return NodeType.Shape; }
        }

        public TextPath TextPath { get; private set; }
    }

    public class TextPath
    {
        public string Text { get; set; }
    }
}
