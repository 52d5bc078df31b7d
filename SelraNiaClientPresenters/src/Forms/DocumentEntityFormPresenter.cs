/*
 * Runs a document entity form: the presenter attaches handlers to an IEntityView's events, sets
 * which commands the view enables from the held document data set, and sends each command to
 * helper or manager singletons along with the user ID and that data set. Events are attached and
 * commands toggled only when the constructor gets a non-null view. The refresh handlers return the
 * data set to the view, and Refresh may replace the held one. Dispose detaches the handlers and
 * drops the view.
 */
using System;
using SelraNia.Client.Common.View;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Logic.Managers;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;

namespace SelraNia.Client.Presenters.Forms
{
    public class DocumentEntityFormPresenter : GenericPresenter, IDisposable
    {
        #region Fields

        private IEntityView _view;

        private CDocDataSet _data;
        private CTemplateDataset _template;

        /// <summary>
        /// Passed into EditUpdates and overwritten through its out parameter, so it carries that
        /// call's own result.
        /// </summary>
        private bool _hasChanges;
        /// <summary>
        /// Guards attach and detach so neither runs twice; attaching twice would make every view
        /// command run twice.
        /// </summary>
        private bool _isRegistered;

        #endregion

        #region Properties

        public bool HasChanged
        {
            get { return _hasChanges; }
            set { _hasChanges = value; }
        }

        #endregion
        
        #region CTors

        public DocumentEntityFormPresenter(IEntityView view, long userID, CDocDataSet data, CTemplateDataset template)
            : base(userID)
        {
            _view = view;
            _data = data;
            _template = template;
            _hasChanges = false;

            // With a null view no handlers are attached and no commands are toggled.
            if (view != null)
            {
                RegisterEvents();

                ToggleCommands();
            }
        }


        #endregion

        protected override CDocDataSet GetExitPointData()
        {
            return _data;
        }

        private void ToggleCommands()
        {
            // A draft is editable even when PrimaryDoc.CanEdit is false, while refresh is always
            // disabled for a draft, even when it relates to the user.
            _view.CanEdit = _data.PrimaryDoc.CanEdit || _data.IsDraft;
            _view.CanRefresh = (!_data.IsDraft) && _data.RelatedToItem(this.UserID);
            _view.CanPublish = _data.IsDraft || _data.IsItemsOwner(UserID);
            _view.CanArchive = _data.PrimaryDoc.CanMoveToRecycle;
        }

        #region Event Handlers Attachment

        private void RegisterEvents()
        {
            if (_isRegistered) return;

            _view.OpenInOutlook += View_OpenInOutlook;
            _view.RefreshData += View_Refresh;
            _view.RefreshDescription += View_RefreshDescription;
            _view.OnExitPointCommand += OnExitPointCommand;
            _view.EditUpdates += OnEditUpdates;
            _view.Delete += View_Delete;
            _view.Archive += this.View_Archive;

            _isRegistered = true;
        }

        public virtual void UnRegisterEvents()
        {
            if (!_isRegistered) return;

            _view.OpenInOutlook -= View_OpenInOutlook;
            _view.RefreshData -= View_Refresh;
            _view.RefreshDescription -= View_RefreshDescription;
            _view.OnExitPointCommand -= OnExitPointCommand;
            _view.EditUpdates -= OnEditUpdates;
            _view.Delete -= View_Delete;   
            _view.Archive -= this.View_Archive;

            _isRegistered = false;
        }

        protected virtual CDocDataSet Refresh()
        {
            // The helper takes _data by ref and may swap in a new instance, which later
            // GetExitPointData calls and handlers then see.
            EntityFormActionsHelper.Instance.Refresh(UserID, ref _data);
            // Callers of the refresh handler receive the refreshed data.
            return _data;
        }

        private void OnEditUpdates(object sender, EventArgs e)
        {
            // The current flag goes in and the helper's out value is written back into the same
            // field.
            CDocManager.Instance.EditUpdates(UserID, _data, _hasChanges, out _hasChanges);
        }

        void View_Delete(object sender, EventArgs e)
        {
            Delete();
        }
        
        void View_Archive(object sender, EventArgs e)
        {
            // Archive runs first, then Delete is called on the same data set.
            EntityFormActionsHelper.Instance.Archive(UserID, _data);
            Delete();
        }

        void Delete()
        {
            EntityFormActionsHelper.Instance.Delete(UserID, _data);
        }

        private void View_OpenInOutlook(object sender, EventArgs e)
        {
            try
            {
                EntityFormActionsHelper.Instance.OpenInOutlook(UserID, _data.PrimaryDoc.DocID);
            }
            catch (Exception ex)
            {
                // Failures are published with the DocOpenFailed message and do not reach the code
                // that raised the view event.
                ExceptionHandler.Instance.Publish(ex, Messages.Errors.DocOpenFailed);
            }
        }

        #endregion

        private CDocDataSet View_Refresh(object sender, EventArgs e)
        {
            return Refresh();
        }

        private CDocDataSet View_RefreshDescription(object sender, EventArgs e)
        {
            // Uses the template given at construction and returns the same _data reference.
            EntityFormActionsHelper.Instance.RefreshDescription(UserID, _template, _data);

            return _data;
        }

        #region IDisposable Members

        public void Dispose()
        {
            // Must run before the view is cleared, because UnRegisterEvents dereferences _view.
            UnRegisterEvents();
            _view = null;
        }

        #endregion
    }
}
