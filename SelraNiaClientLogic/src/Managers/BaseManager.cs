#region

using System;
using System.Collections.Generic;
using System.Data;
using SelraNia.Client.Common;
using SelraNia.Client.Logic.Controllers;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI.Utils;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;

#endregion

namespace SelraNia.Client.Logic.Managers
{
    /// <summary>
    /// Let creates and handles different document types.
    /// </summary>
    public abstract class BaseManager
    {
        #region DECLARATIONS

        /// <summary>
        /// Occures when an active controller closes an active document.
        /// </summary>
        public event EventHandler<DataSetEventArgs> Closed;

        /// <summary>
        /// Occurs when a document was created.
        /// </summary>
        public event EventHandler<DataSetEventArgs> Created;

        /// <summary>
        /// Occures when a docuent was deleted.
        /// </summary>
        public event EventHandler<DataSetEventArgs> Deleted;

        /// <summary>
        /// Static registry of every manager ever constructed, used by DisposeAll; entries are never
        /// removed.
        /// </summary>
        static protected List<BaseManager> managers = new List<BaseManager>();

        /// <summary>
        /// Contains the currently open items
        /// </summary>
        protected Dictionary<long, Dictionary<long, BaseController>> openItems = new Dictionary<long, Dictionary<long, BaseController>>();

        #endregion

        #region CTORs

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseManager"/> class.
        /// </summary>
        public BaseManager()
        {
            // Registration happens in the base constructor, so it happens before any subclass
            // constructor runs.
            managers.Add(this);
        }

        #endregion

        #region DISPOSING

        /// <inheritdoc />
        virtual public void Dispose()
        {
            // Only closes controllers; the openItems entries are left for the Closed handlers to
            // remove.
            this.CloseAll();
        }

        /// <summary>
        /// Ensures that all base controllers of all managers are closed and disposed.
        /// </summary>
        public static void DisposeAll()
        {
            foreach (BaseManager manager in managers)
            {
                manager.Dispose();
            }
        }

        #endregion

        #region ABSTRACT DEFINITIONS

        /// <summary>
        /// Loads the item data set.
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <param name="itemID">The item ID.</param>
        /// <returns></returns>
        abstract protected DataSet LoadItemDataSet(long userID, long itemID);

        /// <summary>
        /// Gets the ID from a dataset representing an item.
        /// </summary>
        /// <param name="dataSet">The data set.</param>
        /// <returns></returns>
        abstract internal long GetID(DataSet dataSet);

        /// <summary>
        /// Implement to create a <see cref="BaseController"/> from a dataset.
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <param name="dsItem">The dataset.</param>
        /// <returns></returns>
        abstract internal BaseController CreateController(long userID, DataSet dsItem);

        #endregion

        #region IManager INTERFACE METHODS

        /// <inheritdoc />
        virtual public OpenResult Open(long userID, DataSet dsItem)
        {
            // A null dataset is only logged; GetID then receives null, and what happens next
            // depends on the override.
            if (dsItem == null)
            {
                Log.ClientLog.Error("NULL DATASET SENT - MANAGER CAN NOT OPEN ITEM!!!");
            }

            // The per-user map is created lazily on first open.
            if (!this.openItems.ContainsKey(userID))
            {
                this.openItems[userID] = new Dictionary<long, BaseController>();
            }

            long itemID = this.GetID(dsItem);
            BaseController controller = null;

            //Check if dataset is already open
            if (this.openItems[userID].ContainsKey(itemID))
            {
                controller = this.openItems[userID][itemID];

                // A disposed controller that is still registered is dropped and replaced by a new
                // one.
                if (controller != null && controller.IsDisposed)
                {
                    this.openItems[userID].Remove(itemID);
                    controller.Dispose();
                    controller = null;
                }
            }

            //Open new controller
            if (controller == null)
            {
                controller = this.CreateController(userID, dsItem);

                if (controller != null)
                {
                    // Closed, Created and Deleted are wired here, but IDChange is never subscribed
                    // in this class.
                    controller.Closed += this.controller_Closed;
                    controller.Created += this.controller_Created;
                    controller.Deleted += this.controller_Deleted;

                    try
                    {
                        // Registered before Open so that handlers raised during Open can find it;
                        // the catch removes it again if Open fails.
                        this.openItems[userID][itemID] = controller;
                        controller.Open();
                    }
                    catch (Exception ex)
                    {
                        if (this.openItems[userID].ContainsKey(itemID))
                        {
                            this.openItems[userID].Remove(itemID);
                        }
                        // On failure, the returned result still carries the controller that failed
                        // to open.
                        ExceptionHandler.Instance.Publish(ex, Messages.Errors.DocOpenFailed);
                    }
                }
            }
            else
            {
                // An already open item is refreshed only when the timestamps differ, then brought
                // to the front.
                if (this.AreTimeStampsDifferent(controller.DataSource, dsItem))
                {
                    controller.DataSource = dsItem;
                }
                controller.BringToFront();
            }

            return new OpenResult(controller);
        }

        /// <summary>
        /// Checks if two data objects are stamped differently
        /// </summary>
        /// <param name="dataSet">new data</param>
        /// <param name="dsItem">old data</param>
        /// <returns>true if different</returns>
        virtual protected bool AreTimeStampsDifferent(DataSet dataSet, DataSet dsItem)
        {
            // By default an open item is never refreshed with new data.
            return false;
        }

        /// <summary>
        /// Handles <see cref="BaseController.IDChange">Controller.IDChange</see> events.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="SelraNia.Client.Logic.Controllers.ConrollerIdChangeEventArgs"/>.</see></param>
        virtual protected void controller_IDChange(object sender, ConrollerIdChangeEventArgs e)
        {
            // Moves the controller to its new key, for example when a saved document swaps its
            // negative temporary ID for a real one.
            if (this.openItems.ContainsKey(e.UserID) && (this.openItems[e.UserID].ContainsKey(e.OldID)))
            {
                BaseController ctrl = this.openItems[e.UserID][e.OldID];
                this.openItems[e.UserID].Remove(e.OldID);
                this.openItems[e.UserID][e.NewID] = ctrl;
            }
        }

        /// <inheritdoc />
        public void Open(long userID, long itemID)
        {
            DataSet dsItem = this.LoadItemDataSet(userID, itemID);
            this.Open(userID, dsItem);
        }

        /// <inheritdoc />
        public void CloseAll()
        {
            foreach (Dictionary<long, BaseController> ctrls in this.openItems.Values)
            {
                // The keys are copied first because Close can raise Closed, whose handler removes
                // entries from this dictionary during the loop.
                long[] keys = new long[ctrls.Count];
                ctrls.Keys.CopyTo(keys, 0);

                for (int i = 0; i < keys.Length; i++)
                {
                    // Throws on a null controller entry.
                    ctrls[keys[i]].Close();
                }
            }
        }

        /// <inheritdoc />
        virtual public void Close(long userID, DataSet dsItem)
        {
            this.Close(userID, this.GetID(dsItem));
        }
        /// <inheritdoc />
        virtual public void Close(long userID, long itemID)
        {
            if (this.openItems.ContainsKey(userID) && this.openItems[userID].ContainsKey(itemID))
            {
                BaseController ctrl = this.openItems[userID][itemID];
                if (ctrl != null)
                {
                    ctrl.Close();

                    // Removed after Close, which may already have removed it through
                    // controller_Closed.
                    this.openItems[userID].Remove(itemID);
                }
            }
        }

        #endregion

        #region ONTRIGGERS

        /// <summary>
        /// Raises the <see cref="E:SelraNia.Client.Logic.Managers.BaseManager.Closed">Closed</see> event.
        /// </summary>
        /// <param name="args">The <see cref="SelraNia.Client.Common.DataSetEventArgs"></see> instance containing the event data.</param>
        virtual protected void OnClosed(DataSetEventArgs args)
        {
            if (Closed != null)
            {
                Closed(this, args);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:Created">Created</see> event.
        /// </summary>
        /// <param name="args">The <see cref="SelraNia.Client.Common.DataSetEventArgs"></see> instance containing the event data.</param>
        virtual protected void OnCreated(DataSetEventArgs args)
        {
            if (Created != null)
            {
                Created(this, args);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:SelraNia.Client.Logic.Managers.BaseManager.Deleted">Deleted</see> event.
        /// </summary>
        /// <param name="args">The <see cref="SelraNia.Client.Common.DataSetEventArgs"></see> instance containing the event data.</param>
        virtual protected void OnDeleted(DataSetEventArgs args)
        {
            // Subscribers run before the cache eviction; PrimaryDoc must be set for documents.
            if (Deleted != null)
            {
                Deleted(this, args);
            }
            CDocDataSet dsDoc = args.Data as CDocDataSet;
            if (dsDoc != null)
            {
                ClientProxy.Instance.CacheAPI.RemoveObject<CDocDataSet>(args.UserID, dsDoc.PrimaryDoc.DocID);
            }
        }
        #endregion

        #region CONTROLLER EVENTS

        /// <summary>
        /// Handles <see cref="BaseController.Closed">Controller.Closed</see> events.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="SelraNia.Client.Common.DataSetEventArgs"/>.</see></param>
        virtual protected void controller_Closed(object sender, DataSetEventArgs e)
        {
            try
            {
                // An item with no data, or one never saved (ID 0 or -1), is not removed here and
                // no Closed event is raised.
                if (e.Data == null)
                    return;

                long id = GetID(e.Data);

                if (id == 0 || id == -1)
                    return;//do nothing if data wasn't stored in database yet

                // The sender must be a BaseController, or the cast throws and the exception
                // handler catches it.
                long userID = ((BaseController)sender).UserID;
                if (this.openItems.ContainsKey(userID) && this.openItems[userID].ContainsKey(id))
                {
                    BaseController ctrl = this.openItems[userID][id];
                    if (ctrl != null)
                    {
                        ctrl.Dispose();
                        this.openItems[userID].Remove(id);
                        ctrl = null;
                        // A full collection is forced after each close to release the controller's
                        // resources.
                        GC.Collect(2);
                    }
                }
                this.OnClosed(e);
            }
            catch (Exception ex)
            {
                // Exceptions from handlers, including Closed subscribers, are shown here and not
                // rethrown.
                UIExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Handles <see cref="BaseController.Deleted">Controller.Deleted</see> events.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="SelraNia.Client.Common.DataSetEventArgs"/>.</see></param>
        virtual protected void controller_Deleted(object sender, DataSetEventArgs e)
        {
            this.OnDeleted(e);
        }

        /// <summary>
        /// Handles <see cref="BaseController.Created">Controller.Created</see> events.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="SelraNia.Client.Common.DataSetEventArgs"/>.</see></param>
        virtual protected void controller_Created(object sender, DataSetEventArgs e)
        {
            this.OnCreated(e);
        }
        #endregion

        #region RAISERS

        /// <summary>
        /// For inter process communication - raises a <see cref="Closed">controller closed</see>
        /// event for the specified user and dataset. This event is a trigger - no actions are
        /// performed.
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <param name="data">The data.</param>
        virtual public void RaiseClosed(long userID, DataSet data)
        {
            OnClosed(new DataSetEventArgs(userID, data));
        }

        /// <summary>
        /// For inter process communication - raises a <see cref="Created">controller created</see>
        /// event for the specified user and dataset. This event is a trigger - no actions are
        /// performed.
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <param name="data">The data.</param>
        virtual public void RaiseCreated(long userID, DataSet data)
        {
            OnCreated(new DataSetEventArgs(userID, data));
        }

        /// <summary>
        /// For inter process communication - raises a <see cref="Deleted">controller deleted</see>
        /// event for the specified user and dataset. This event is a trigger - no actions are
        /// performed.
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <param name="data">The data.</param>
        virtual public void RaiseDeleted(long userID, DataSet data)
        {
            OnDeleted(new DataSetEventArgs(userID, data, DataSetEventArgs.DataSetOperation.Deleted));
        }
        #endregion
    }
}
