namespace SelraNia.Client.UI.CommonControls.TinyMCEEditor
{
	/// <summary>
	/// Delegate that loose focus event
	/// </summary>
	/// <param name="selectForward">Select focus direction</param>
	public delegate void EditorLooseFocusEventHandler(bool selectForward);

	/// <summary>
	/// Interface that exposes the TinyMCE clipboard commands and selection state
	/// </summary>
    public interface ITinyMCE
    {
        /// <summary>
        /// Performs the cut on the clipboard.  Only with TinyMCE.
        /// </summary>
        void EditorCut();

        /// <summary>
        /// Performs the copy on the clipboard.  Only with TinyMCE.
        /// </summary>
        void EditorCopy();

        /// <summary>
        /// Performs the paste of the current selection on the richtext doc.  Only with TinyMCE.
        /// </summary>
        void EditorPaste();

        /// <summary>
        /// Tell if the current selection is a non-empty text.
        /// </summary>
        bool IsTextSelected { get; }
    }
}
