// Stand-in for Aspose.Words.Properties' custom document properties: the name and value pairs a .docx keeps in
// docProps/custom.xml, read when the document is loaded.
using System.Collections;
using System.Collections.Generic;

namespace Aspose.Words.Properties
{
    public class DocumentProperty
    {
        internal DocumentProperty(string name, object value)
        {
            this.Name = name;
            this.Value = value;
        }

        public string Name { get; private set; }

        public object Value { get; private set; }
    }

    public class CustomDocumentProperties : IEnumerable
    {
        internal readonly List<DocumentProperty> Items = new List<DocumentProperty>();

        public IEnumerator GetEnumerator()
        {
            return this.Items.GetEnumerator();
        }
    }
}
