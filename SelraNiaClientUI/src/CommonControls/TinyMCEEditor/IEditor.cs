namespace SelraNia.Client.UI.CommonControls.TinyMCEEditor
{
    /// <summary>
    /// Common interface for text editors
    /// </summary>
    public interface IEditor
    {
        /// <summary>
        /// Text property of editor
        /// </summary>
        string ControlText { get; set; }

        /// <summary>
        /// RichText property of editor
        /// </summary>
        string ControlRichText { get; set; }

        /// <summary>
        /// Property that reports whether the content is dirty
        /// </summary>
        bool IsDirty { get; }
    }
}
