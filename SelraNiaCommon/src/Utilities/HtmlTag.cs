namespace SelraNia.Common.Utilities
{
    /// <summary>
    /// An HTML tag name with its plain opening and closing forms, e.g. "&lt;head&gt;" and
    /// "&lt;/head&gt;".
    /// </summary>
    internal class HtmlTag
    {
        public HtmlTag(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public string LeftTag
        {
            get { return "<" + Name + ">"; }
        }

        public string RightTag
        {
            get { return "</" + Name + ">"; }
        }
    }
}
