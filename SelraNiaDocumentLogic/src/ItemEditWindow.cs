using System;
using System.Windows.Forms;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Meeting;
using SelraNia.Document.Common;
using SelraNia.Document.Common.Interfaces.Host;
using SelraNia.Client.Common.View;

namespace SelraNia.Document.Logic
{
    /// <summary>
    /// Provides information about edit window
    /// </summary>
    public class ItemEditWindow
    {
        private DocumentItem _docItem;
        private DocumentItem _originalItem;
        private ItemEditingStatus _editingStatus;
        private IEntityView _view;
        private ItemWindowDelegate _closeDelegate;
        private IWin32Window _docWindow;
        private bool _typeSpecificFormat;
        /// <summary>
        /// Creates new instance of <see cref="ItemEditWindow"/>.
        /// </summary>
        /// <param name="docItem">Item edited.</param>
        /// <param name="originalItem">Clone by item edited.</param>
        /// <param name="editingStatus">Editing status of the <paramref name="docItem"/>.</param>
        /// <param name="view"><see cref="IEntityView"/> which displays the data.</param>
        /// <param name="closeDelegate">Delegate of the document item editor window which will be called when the item editor is closed.</param>
        /// <param name="docWindow">Window instance on which the item edit window is opened (document main window).</param>
        /// <param name="typeSpecificFormat">Type of handeling window, upon siccessful close of the window</param>
        public ItemEditWindow(DocumentItem docItem, DocumentItem originalItem, ItemEditingStatus editingStatus,
            IEntityView view, ItemWindowDelegate closeDelegate, IWin32Window docWindow, bool typeSpecificFormat)
        {
            if (docItem == null)
                throw new ArgumentNullException("docItem");
            if (view == null)
                throw new ArgumentNullException("view");
            // Only new or cloned items may have a null original item; every other status needs one
            // for rollback.
            if (editingStatus != ItemEditingStatus.NewItem && originalItem == null)
                throw new ArgumentNullException("Argument 'originalItem' must not be null except for new items.");
            _docItem = docItem;
            _originalItem = originalItem;
            _editingStatus = editingStatus;
            _view = view;
            _closeDelegate = closeDelegate;
            _docWindow = docWindow;
            _typeSpecificFormat = typeSpecificFormat;
        }

        /// <summary>
        /// Guid of the edited item.
        /// </summary>
        public string ItemGuid
        {
            get
            {
                return _docItem.ItemGuid;
            }
        }

        /// <summary>
        /// The edited item. Based on this variable all operations related to adding/editing the item are performed.
        /// </summary>
        public DocumentItem DocItem
        {
            get { return _docItem; }
        }

        /// <summary>
        /// The item that is used as model for editing. Can be used for performing rollback operations.
        /// </summary>
        public DocumentItem OriginalItem
        {
            get { return _originalItem; }
        }

        /// <summary>
        /// Mode in which the item is opened for editing.
        /// </summary>
        public ItemEditingStatus ItemEditingStatus
        {
            get { return _editingStatus; }
        }

        /// <summary>
        /// View for editing item.
        /// </summary>
        public IEntityView View
        {
            get { return _view; }
        }

        /// <summary>
        /// Delegate of the document item editor window which will be called when the item editor is closed.
        /// </summary>
        public ItemWindowDelegate CloseDelegate
        {
            get { return _closeDelegate; }
        }

        /// <summary>
        /// Window instance on which the item edit window is opened (document main window).
        /// </summary>
        public IWin32Window DocumentWinow
        {
            get { return _docWindow; }
        }

        /// <summary>
        /// Value whether the item edit type spacific code. (Edits document subject, inserts email)
        /// </summary>
        public bool TypeSpecificFormat
        {
            get { return _typeSpecificFormat; }
        }

    }
}
