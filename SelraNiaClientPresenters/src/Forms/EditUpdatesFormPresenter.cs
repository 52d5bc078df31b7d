/*
 * Presenter for the updates editor. It subscribes to the view's exit-point command on construction
 * and unsubscribes in Dispose. GetDataAsync fetches the user's activities for the view's primary
 * document on a background thread and pushes them into the view. The two merge methods copy
 * Activities rows, matched by ActivityID, between an update dataset and an item dataset in
 * opposite directions.
 */
namespace SelraNia.Client.Presenters.Forms
{
    #region Namespaces

    using System;
    using System.Threading;
    using System.Data;
    using SelraNia.Common.ClientDataSets;
    using SelraNia.Common.Entities;
    using SelraNia.Common.Logging;
    using SelraNia.Common.SoapExtension;
    using SelraNia.Common.Types;
    using SelraNia.Client.Common.View;
    using SelraNia.Client.Process.Proxy;

    #endregion

    public partial class EditUpdatesFormPresenter : GenericPresenter, IDisposable
    {
        private readonly IEditUpdatesView _view;

        public EditUpdatesFormPresenter(long userID, IEditUpdatesView view)
            : base(userID)
        {
            // A null view throws here, before any event is hooked.
            ExceptionHelper.ThrowIfArgumentNull(view, "view");

            _view = view;
            RegisterEvents();
        }

        public IEditUpdatesView View
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get { return _view; }
        }

        public void GetDataAsync()
        {
            Thread getDataThd = new Thread(GetData);

            getDataThd.Name = "EditUpdatesData";
            // A background thread does not keep the process alive if everything else exits while
            // the request is still running.
            getDataThd.IsBackground = true;

            // Copying both cultures makes formatting and resource lookup on the worker match the
            // calling thread rather than the process default.
            getDataThd.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            getDataThd.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;

            getDataThd.Priority = ThreadPriority.AboveNormal;

            getDataThd.Start();
        }

        public void MergeDataFromCaller(CDocDataSet updateData, CDocDataSet itemData)
        {
            if (updateData == null)
            {
                throw new ArgumentNullException("updateData");
            }

            if (itemData == null)
            {
                throw new ArgumentNullException("itemData");
            }
            // Only Modified rows are copied into updateData; Added, Deleted and Unchanged rows in
            // itemData are skipped. Example: item rows 5 (Modified) and 6 (Added) copy row 5 only,
            // replacing any row 5 already in updateData.
            foreach (CDocDataSet.ActivitiesRow activity_row in itemData.Activities)
            {
                if (activity_row.RowState == DataRowState.Modified)
                {
                    // A modified row with no match in updateData leaves this lookup null, and
                    // there is then nothing to remove.
                    CDocDataSet.ActivitiesRow UpdateActivityRow = updateData.Activities.FindByActivityID(activity_row.ActivityID);
                    if (UpdateActivityRow != null)
                    {
                        updateData.Activities.RemoveActivitiesRow(UpdateActivityRow);
                    }
                    // The old row is removed first because ImportRow would raise a constraint
                    // error on a duplicate ActivityID key. ImportRow keeps the source row's state,
                    // so the copy stays Modified.
                    updateData.Activities.ImportRow(activity_row);
                }
            }
        }

    
        public void MergeChanges(CDocDataSet updateData, CDocDataSet itemData)
        {
            if (updateData == null)
            {
                throw new ArgumentNullException("updateData");
            }

            if (itemData == null)
            {
                throw new ArgumentNullException("itemData");
            }
            // Rows flow the other way here. An existing item row whose update is not Modified is
            // left as it is, while a missing one is imported whatever its state.
            foreach (CDocDataSet.ActivitiesRow updated_row in updateData.Activities)
            {
                CDocDataSet.ActivitiesRow itemRow = itemData.Activities.FindByActivityID(updated_row.ActivityID);
                //if the row has already exist in the ItemData we edit it by engaging it from UpdateData
                if (itemRow != null && updated_row.RowState == DataRowState.Modified)
                {
                    itemData.Activities.RemoveActivitiesRow(itemRow);
                    itemData.Activities.ImportRow(updated_row);
                }
                // if the row is new row we should insert it also
                else if (itemRow == null)
                {
                    itemData.Activities.ImportRow(updated_row);
                }
            }
        }

        private void RegisterEvents()
        {
            View.OnExitPointCommand += View_OnExitPointCommand;
        }

        private void UnregisterEvents()
        {
            View.OnExitPointCommand -= View_OnExitPointCommand;
        }

        /// <summary>
        /// Runs on the worker thread started by GetDataAsync, so View.SetData is called off the
        /// thread that created the view. Any failure, including one inside SetData, is only logged,
        /// and the view then gets no data.
        /// </summary>
        private void GetData()
        {
            try
            {
                CDocDataSet userData = ClientProxy.Instance.EntityAPI.GetUserActivities(
                                            UserID,
                                            View.ItemData.PrimaryDoc.DocID);
                View.SetData(userData);
            }
            catch (Exception exc)
            {
                Log.ClientLog.Error("Error trying to get data from updates editing.", exc);
            }
        }

        public void Dispose()
        {
            // Removes the view's reference to this presenter's handler, so the command no longer
            // reaches it.
            UnregisterEvents();
        }
    }
}
