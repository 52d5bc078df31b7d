/*
 * Ties one BaseForm to a DataSet and manages its life: showing, closing, binding data and
 * committing pending edits. The constructor stores the user and form, sets the delegate bar and
 * then calls the virtual RegisterEvents, which hooks the form's Closing, Closed and EndEdit
 * events. Assigning DataSource passes the set to every sub controller and then binds the form, so
 * bindings always follow the data. On closing, pending edits are committed, the data set is
 * checked for changes, and the user may save, discard or cancel; a failing Save keeps the form
 * open. Static helpers lock and release the UI through Invoke when called off the UI thread, and
 * refresh a cached document when a newer timestamp is known.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Diagnostics;
using SelraNia.Client.UI;
using SelraNia.Client.Common;
using SelraNia.Client.Logic.Controllers.Documents.PanelControllers;
using SelraNia.Client.Logic.Utils;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Shared.Resources;
using SelraNia.Client.UI.Utils;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.Common.Interfaces;
using System.Threading;
using SelraNia.Common.Logging;
using System.ComponentModel;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.Logic.Controllers.CommonControls;
using SelraNia.Shared.Resources.Messages;
using Messages = SelraNia.Shared.Resources.Messages;

namespace SelraNia.Client.Logic.Controllers
{
    public abstract class BaseController : IDisposable
    {
        /// <summary>
        /// Shared with the sub controllers and bound to the form; stays null until DataSource is
        /// assigned.
        /// </summary>
        protected DataSet m_dataSource;
        /// <summary>
        /// Each entry is enumerated as BaseUserControlController in the DataSource setter, so an
        /// entry of any other type makes that loop throw InvalidCastException.
        /// </summary>
        protected ArrayList subControllers = new ArrayList();
        protected BaseForm m_formInstance;
        long m_userID;
        /// <summary>
        /// When true, Form_Closing adds ChangesOptions.ForceDirty to the change check it runs
        /// before closing.
        /// </summary>
        bool m_recipientReminderChanged;

        /// <summary>
        /// Form and user are stored first because RegisterEvents reads m_formInstance.
        /// RegisterEvents is virtual and runs here, so a derived override executes before the
        /// derived constructor body and cannot rely on fields that body sets.
        /// </summary>
        internal BaseController(long userID, BaseForm form, long delegateID)
        {
            m_userID = userID;
            m_formInstance = form;

            // The bar is looked up for delegateID, not userID; the two-argument constructor passes
            // userID for both.
            SetDelegateBar(form, delegateID);
            RegisterEvents();
        }

        internal BaseController(long userID, BaseForm form) : this(userID, form, userID) {}

        public abstract void Dispose();

        /// <summary>
        /// Flags that a recipient has changed and that recipient reminder should be updated accordingly
        /// </summary>
        protected bool RecipientReminderChanged
        {
            get
            {
                return this.m_recipientReminderChanged;
            }
            set
            {
                this.m_recipientReminderChanged = value;
            }
        }

        /// <summary>
        /// Register control event handlers. Events included by default - Form Closed and Form Closing.
        /// </summary>
        /// <remarks>base.RegisterEvents() should ALWAYS be called in the first line of the overriden code.</remarks>
        protected virtual void RegisterEvents()
        {
            // Handlers are added each time RegisterEvents runs and are not removed anywhere in
            // this class.
            m_formInstance.Closing += new CancelEventHandler(Form_Closing);
            m_formInstance.Closed  += new EventHandler(Form_Closed);
            m_formInstance.EndEdit += new EventHandler(m_formInstance_EndEdit);
        }

        void m_formInstance_EndEdit(object sender, EventArgs e)
        {
            // Goes through the virtual EndCurrentEdit, so a derived override also runs when the
            // form raises EndEdit.
            EndCurrentEdit();
        }
    

        /// <summary>
        /// BaseForm accessor.
        /// </summary>
        protected virtual BaseForm Form
        {
            [System.Diagnostics.DebuggerNonUserCode()]get{return m_formInstance;}
            [System.Diagnostics.DebuggerNonUserCode()]set{m_formInstance = value;}
        }

        /// <summary>
        /// Sets the data source (DataSet).
        /// </summary>
        internal DataSet DataSource
        {
            [DebuggerNonUserCode()]get{return m_dataSource;}
            set
            {
                m_dataSource = value;

                // Sub controllers receive the new value even when it is null.
                foreach(BaseUserControlController f in subControllers)
                {
                    f.DataSource = m_dataSource;
                }
              
                // A null assignment skips BindData; this setter does not call ClearBinding, so any
                // earlier bindings are left in place.
                if (m_dataSource != null)
                {
                    BindData();
                }
            }
        }

        /// <summary>
        /// Form bindings must be set AFTER(!) a DataSource is set.
        /// </summary>
        protected virtual void BindData()
        {
            this.Form.Bind(this.DataSource);
        }

        /// <summary>
        /// Clear data bindings for the form
        /// </summary>
        protected void ClearBinding()
        {
            this.Form.ClearBinding();
        }


        /// <summary>
        /// Determines if the form is disposed or is disposing
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                // Also true while disposal is still running, so a form being torn down already
                // counts as disposed.
                return Form.IsDisposed || Form.Disposing;
            }
        }

        /// <summary>
        /// Opens the form(with BringToFront() if the form already exists).
        /// Form instance has to be in OnOpen() event.
        /// </summary>
        internal virtual void Open()
        {
            // An already created form is raised and restored from minimized instead of being shown
            // again.
            if (Form.Created)
            {
                Form.BringToFront();
                if (Form.WindowState == FormWindowState.Minimized)
                {
                    Form.WindowState = FormWindowState.Normal;
                }
            }
            else
            {
                Form.Show();
            }
        }

        /// <summary>
        /// Unlike Open, a minimized form is not restored here; ShowDialog blocks the caller until
        /// the dialog closes.
        /// </summary>
        internal virtual void OpenDialog()
        {
            if (Form.Created)
            {
                Form.BringToFront();
            }
            else
            {
                Form.ShowDialog();
            }
        }

        protected virtual void EndCurrentEdit()
        {
            // The focused control's value is written into its binding first, so the row edit ended
            // next already contains what the user was typing.
            WriteBoundData(Form.Controls); 
            EndCurrentEdit(DataSource);
        }

        /// <summary>
        /// Ends all edits for the given form and its dataset
        /// </summary>
        /// <param name="form">The form whose bound data is currently being edited</param>
        /// <param name="ds">Dataset associated with the form</param>
        public static void EndEdit(Form form, DataSet ds)
        {
            WriteBoundData(form.Controls);
            // ds must not be null, because EndCurrentEdit(DataSet) enumerates its tables directly.
            EndCurrentEdit(ds);
        }

        /// <summary>
        /// Recursively walks through the controls tree and
        /// commits bound data if the control is the one having the focus
        /// </summary>
        /// <param name="ctrls">Collection to recursively search through</param>
        private static void WriteBoundData(Control.ControlCollection ctrls)
        {
            // Recurses once per nesting level of the control tree.
            foreach (Control ctrl in ctrls)
            {
                foreach (Binding b in ctrl.DataBindings)
                {
                    // Only the binding of the focused control is written; bindings on other
                    // controls are left as they are.
                    if (b.Control.Focused)
                    {
                        b.WriteValue();
                    }
                }
                WriteBoundData(ctrl.Controls);//does nothing in case of no child components
            }
        }

        protected static void EndCurrentEdit(DataSet ds)
        {
            foreach (DataTable dt in ds.Tables)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // Only rows in the middle of an edit carry a Proposed version; EndEdit makes
                    // those values current and leaves other rows untouched.
                    if (dr.HasVersion(DataRowVersion.Proposed))
                    {
                        dr.EndEdit();
                    }
                }
            }
        }

        /// <summary>
        /// Closes the form.
        /// </summary>
        internal void Close()
        {
            try
            {
                // Invoke marshals Close to the UI thread and waits, and Close raises Closing, so
                // the save prompt in Form_Closing runs before this call returns.
                if (Form.InvokeRequired)
                {
                    Form.Invoke(new MethodInvoker(Form.Close));
                }
                else
                {
                    Form.Close();
                }

            }
            catch (Exception e)
            {
                // The exception is published and not rethrown, so callers cannot tell whether the
                // form closed.
                ExceptionHandler.Instance.Publish(e);
            }
        }

        internal void BringToFront()
        {
            // Restored from minimized first so that bringing it to the front actually shows the
            // window.
            if (m_formInstance.WindowState == FormWindowState.Minimized)
            {
                m_formInstance.WindowState = FormWindowState.Normal;
            }
            m_formInstance.BringToFront();
        }

        /// <summary>
        /// Will load a form's code to memory, BUT not to display it
        /// </summary>
        /// <param name="form"></param>
        public static void LoadForm(Form form)
        {
            form.Visible = true;//we do not know whether the user set it to true
            // Opacity 0 lets Show create the window and its controls without it appearing on
            // screen.
            form.Opacity = 0;

            form.Show();
            form.Hide();

            // Form.Opacity is clamped to the range 0 to 1, so 100 gives full opacity.
            form.Opacity = 100;
        }

        public static void SetDelegateBar(BaseForm form, long userID)
        {
            string delegateName = null;

            // For a user who is not a delegate, delegateName stays null and null is passed to the
            // form.
            if (ClientProxy.Instance.DelegateAgentAPI.IsDelegate(userID))
            {
                delegateName = ClientProxy.Instance.DelegateAgentAPI.GetUserName(userID);
            }

            form.SetDelegateBar(delegateName);
        }


        public static void ReleaseUI(BaseForm form)
        {
            // Releases with BaseForm.ReleaseOption.Show.
            ReleaseUI(form, BaseForm.ReleaseOption.Show);
        }

        public static void ReleaseUI(BaseForm form, BaseForm.ReleaseOption option)
        {
            // A null form is ignored without logging.
            if (form == null)
            {
                return;
            }
            try
            {
                if (form.InvokeRequired)
                {
                    // The option is passed as the single argument of the marshalled delegate.
                    form.Invoke(new Action<BaseForm.ReleaseOption>(form.ReleaseUI), option);
                }
                else
                {
                    form.ReleaseUI(option);
                }
            }
            catch (ObjectDisposedException)
            {
                Log.ClientLog.Debug("Form is disposed. Ignoring the Release UI request.");
            }
            catch (Exception exc)
            {
                Log.ClientLog.Error(exc.ToString());
            }
        }

        public static void LockUI(BaseForm form)
        {
            try
            {
                // Disposal is checked up front, but the form can still be disposed before Invoke
                // runs, which the catch below handles; exceptions of any other type propagate to
                // the caller.
                if (form == null || form.IsDisposed || form.Disposing)
                {
                    return ;
                }
                if (form.InvokeRequired)
                {
                    form.Invoke(new MethodInvoker(form.LockUI));
                }
                else
                {
                    form.LockUI();
                }
            }
            catch (ObjectDisposedException)
            {
                Log.ClientLog.Debug("Form is disposed. Ignoring the Lock UI request.");
            }
        }

        protected void TryRefreshCachedItem(long itemID, int timestamp)
        {
            try
            {
                // Any failure is logged as a warning and swallowed, so the caller continues with
                // whatever the cache holds.
                RefreshCachedItem(itemID, timestamp);
            }
            catch (Exception exc)
            {
                Log.ClientLog.Warn("Failed to refresh cached item.", exc);
            }
        }

        protected void RefreshCachedItem(long itemID, int timestamp)
        {
            CDocDataSet cachedDocDS = ABClient.API.Proxy.CacheAPI.GetObject<CDocDataSet>(UserID, itemID);
            // An item not in the cache has nothing to refresh.
            if (cachedDocDS == null)
            {
                return;
            }
 
            // Example: cached TStamp 5 and timestamp 7 forces a reload; a cached TStamp of 7 or
            // more keeps the cached object. The return value of GetObjectForcefully is not used.
            if (cachedDocDS.PrimaryDoc.TStamp < timestamp)
            {
                ABClient.API.Proxy.CacheAPI.GetObjectForcefully<CDocDataSet>(UserID, itemID);
            }
        }

        #region Events

        public event EventHandler<DataSetEventArgs> Closed;
        protected virtual void OnClosed(DataSetEventArgs e)
        {
            // An event with no subscribers is null, so raising it without this check would throw.
            if (Closed != null)
            {
                Closed(this, e);
            }
        }

        public event EventHandler<DataSetEventArgs> Created;
        protected virtual void OnCreated(DataSetEventArgs args)
        {
            if (Created != null)
            {
                Created(this, args);
            }
        }

        public event EventHandler<DataSetEventArgs> Deleted;
        protected virtual void OnDeleted(DataSetEventArgs args)
        {
            if (Deleted != null)
            {
                Deleted(this, args);
            }
        }


        protected virtual void Form_Closed(object sender, System.EventArgs e)
        {
            // DataSource may be null here if none was ever assigned.
            OnClosed(new DataSetEventArgs(UserID, this.DataSource));
        }

        protected virtual void Form_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // With no data source there is nothing to commit or compare, and closing goes
                // ahead.
                if (DataSource == null) { return; }
                EndCurrentEdit();

                //We shouldn't invoke controller's Save() method
                //if the form has been closed with OK button, since
                //in this case we should invoke form's OnSave() method only
                if (sender is Form && (((Form)sender).DialogResult == DialogResult.OK))
                {
                    // Returning here skips the change prompt; a failed Save vetoes the close.
                    if (!Save())
                    {
                        e.Cancel = true;
                    }
                    return;
                }

                // Example: a changed recipient on a data set whose first DocID is -3 gives
                // ForceDirty | IgnoreHTML.
                ChangesOptions option = ChangesOptions.None;

                if (RecipientReminderChanged)
                {
                    option |= ChangesOptions.ForceDirty;
                }

                // Docs[0] requires the document table to have at least one row.
                if (DataSource is CDocDataSet && (DataSource as CDocDataSet).Docs[0].DocID < 0)
                {
                    option |= ChangesOptions.IgnoreHTML;
                }

                // The prompt appears only when the change check reports changes.
                if (DataSource.GetChangesVerbose(option))
                {
                    switch (LocalizedMessageBox.Show(Messages.Confirmations.SaveChanges,
                        Captions.SelraNia,
                        MessageBoxExButtons.YesNoCancel,
                        MessageBoxIcon.Warning))
                    {
                        case DialogResultEx.Cancel:
                            // Cancel keeps the form open with its edits intact.
                            e.Cancel = true;
                            break;
                        case DialogResultEx.No:
                            // A template data set whose first TemplateID is negative closes on No
                            // without RejectChanges; any other data set is rolled back to its last
                            // accepted values.
                            if (DataSource is CTemplateDataset &&
                                (DataSource as CTemplateDataset).Template[0].TemplateID < 0)
                            {
                                break;
                            }
                            DataSource.RejectChanges();
                            break;
                        case DialogResultEx.Yes:
                            // A failed Save keeps the form open so the user's changes are not
                            // lost.
                            if (!Save()) { e.Cancel = true; }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception during the close checks keeps the form open before it is handed to
                // UIExceptionHandler.
                e.Cancel = true;
                UIExceptionHandler.HandleException(ex);
            }
        }

        #endregion

        #region Saving

        /// <summary>
        /// Returning false vetoes closing in Form_Closing.
        /// </summary>
        internal abstract bool Save();

        #endregion

        /// <summary>
        /// Changing UserID affects later cache lookups and the Closed event arguments, but not the
        /// delegate bar set in the constructor.
        /// </summary>
        public long UserID
        {
            [DebuggerNonUserCode()]
            get
            {
                return m_userID;
            }
            [DebuggerNonUserCode()]
            set
            {
                m_userID = value;
            }
        }
    }


}
