namespace SelraNia.Document.Office.Word.V2003
{
    /// <summary>
    /// Process-wide switches checked before reacting to Word events.
    /// </summary>
    public static class ApplicationControlFlags
    {
        private static bool _ignoreNewDocument;

        /// <summary>
        /// Set while the add-in itself adds a document, so that Word's document change is not
        /// handled as the user's.
        /// </summary>
        public static bool IgnoreNewDocument
        {
            get { return _ignoreNewDocument; }
            set { _ignoreNewDocument = value; }
        }
    }
}
