// Stand-in for Word's application events (ApplicationEvents4_Event and its delegates, Microsoft.Office.Interop.Word):
// the active document changing, a document about to be saved or closed (handlers may cancel), and the selection
// moving. The stand-in has no mouse, so WindowBeforeDoubleClick is never raised.
namespace Microsoft.Office.Interop.Word
{
    public delegate void ApplicationEvents4_DocumentChangeEventHandler();

    public delegate void ApplicationEvents4_DocumentBeforeCloseEventHandler(Document Doc, ref bool Cancel);

    public delegate void ApplicationEvents4_DocumentBeforeSaveEventHandler(Document Doc, ref bool SaveAsUI, ref bool Cancel);

    public delegate void ApplicationEvents4_WindowSelectionChangeEventHandler(Selection Sel);

    public delegate void ApplicationEvents4_WindowBeforeDoubleClickEventHandler(Selection Sel, ref bool Cancel);

    public interface ApplicationEvents4_Event
    {
        event ApplicationEvents4_DocumentChangeEventHandler DocumentChange;

        event ApplicationEvents4_DocumentBeforeCloseEventHandler DocumentBeforeClose;

        event ApplicationEvents4_DocumentBeforeSaveEventHandler DocumentBeforeSave;

        event ApplicationEvents4_WindowSelectionChangeEventHandler WindowSelectionChange;

        event ApplicationEvents4_WindowBeforeDoubleClickEventHandler WindowBeforeDoubleClick;
    }

    public partial class _Application
    {
        public event ApplicationEvents4_DocumentChangeEventHandler DocumentChange;

        public event ApplicationEvents4_DocumentBeforeCloseEventHandler DocumentBeforeClose;

        public event ApplicationEvents4_DocumentBeforeSaveEventHandler DocumentBeforeSave;

        public event ApplicationEvents4_WindowSelectionChangeEventHandler WindowSelectionChange;

        public event ApplicationEvents4_WindowBeforeDoubleClickEventHandler WindowBeforeDoubleClick;

        /// <summary>Word reports every change of the active document, including to none.</summary>
        internal void ChangeActive(Document document)
        {
            if (this._active == document)
            {
                return;
            }

            this._active = document;
            if (this.DocumentChange != null)
            {
                this.DocumentChange();
            }
        }

        /// <summary>True when a handler cancelled the close.</summary>
        internal bool BeforeClose(Document document)
        {
            bool cancel = false;
            if (this.DocumentBeforeClose != null)
            {
                this.DocumentBeforeClose(document, ref cancel);
            }

            return cancel;
        }

        /// <summary>True when a handler cancelled the save.</summary>
        internal bool BeforeSave(Document document)
        {
            bool saveAsUI = false, cancel = false;
            if (this.DocumentBeforeSave != null)
            {
                this.DocumentBeforeSave(document, ref saveAsUI, ref cancel);
            }

            return cancel;
        }

        internal void SelectionChanged(Selection selection)
        {
            if (this.WindowSelectionChange != null)
            {
                this.WindowSelectionChange(selection);
            }
        }
    }
}
