/*
 * Static switches the host code can set to suppress its own handling: a plain flag for new
 * documents, and a nesting counter for selection changes.
 */
using System.Diagnostics;

namespace SelraNia.Document.Office.Word.V2007
{
    public static class ApplicationControlFlags
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        private static bool _ignoreNewDocument;
        private static int _ignoreSelectionChange;

        [DebuggerNonUserCode()]
        public static bool IgnoreNewDocument {
            get { return _ignoreNewDocument; }
            set { _ignoreNewDocument = value; }
        }

        public static bool IgnoreSelectionChange
        {
            get { return _ignoreSelectionChange > 0; }
            // True increments the counter and false decrements it, never below zero, so calls must
            // pair up; two trues then one false still reads true.
            set
            {
                if (value)
                    _ignoreSelectionChange++;
                else if (_ignoreSelectionChange > 0)
                    _ignoreSelectionChange--;
            }
        }
    }
}
