/*
 * Represents a fixed "no format" choice whose values never change. Every getter returns a constant
 * (the NONE_FORMAT path, a root-folder language, a localized caption, not a header), and every
 * setter discards the assigned value.
 */
using SelraNia.Document.Common.Interfaces.Host;
using SelraNia.Document.Logic.Properties;
using SelraNia.Common.Types;

namespace SelraNia.Document.Logic
{
    /// <summary>
    /// Represents the none edit area format
    /// </summary>
    public class NoneEditAreaTemplate : IEditAreaTemplate, IPathProperty
    {
        public string Caption
        {
            get { return Resources.NoneFormatCaption; }
            set { }
        }

        public string Path
        {
            get { return "NONE_FORMAT"; }
            set { }
        }

        public string Language
        {
            get { return "RootFormatFolder"; }
            set { }
        }

        public bool IsHeaderTemplate
        {
            get { return false; }
            set { }
        }
    }
}
