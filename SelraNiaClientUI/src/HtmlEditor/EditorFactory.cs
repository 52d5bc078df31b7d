using SelraNia.Client.UI.CommonControls.TinyMCEEditor;

namespace SelraNia.Client.UI.HtmlEditor
{
    /// <summary>
    /// The kinds of description editor a document's details panel can host.
    /// </summary>
    public enum EditorType
    {
        /// <summary>
        /// The HTML editor with its own toolbar (HtmlrichEditor).
        /// </summary>
        HTML,

        /// <summary>
        /// The TinyMCE editor in a browser.
        /// </summary>
        HTMLEditor,

        /// <summary>
        /// Formatted text (the HTML editor).
        /// </summary>
        RTFEditor,

        /// <summary>
        /// Plain text (the HTML editor).
        /// </summary>
        FreeText
    }

    /// <summary>
    /// Creates the description editor of a kind.
    /// </summary>
    public static class EditorFactory
    {
        public static BaseEditor GetEditor(EditorType editorType)
        {
            if (editorType == EditorType.HTMLEditor)
            {
                return new TinyMCEEditor();
            }
            return new HtmlrichEditor();
        }
    }
}
