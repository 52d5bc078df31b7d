namespace SelraNia.Client.Logic.Controllers
{
    using System.Data;
    using System.Windows.Forms;
    using SelraNia.Client.Process.Proxy;
    using SelraNia.Client.UI;

    /// <summary>
    /// Base for controllers of OK/Cancel dialogs: it wires the dialog, shows a delegate bar, and
    /// binds a DataSet when one is assigned.
    /// </summary>
    internal abstract class BaseDialogController
    {
        #region Private Fields

        private long m_userID;
        /// <summary>
        /// Datasource to be bound
        /// </summary>
        protected DataSet m_dataSource;
        /// <summary>
        /// The dialog instance to be managed by this controller
        /// </summary>
        private BaseOkCancelDialog m_dialogInstance;

        #endregion Private Fields

        #region Constructors and Destructor

        internal BaseDialogController()
        {
        }

        internal BaseDialogController(long userID, BaseOkCancelDialog dialog)
        {
            this.m_userID = userID;
            // The dialog is assigned through the property so that RegisterEvents runs before the
            // delegate bar and the closing handler are set up.
            this.Dialog = dialog;
            // A null name is passed when the user is not a delegate.
            string delegateName = null;
            if (ClientProxy.Instance.DelegateAgentAPI.IsDelegate(userID))
            {
                delegateName = ClientProxy.Instance.DelegateAgentAPI.GetUserName(userID);
            }

            this.Dialog.SetDelegateBar(delegateName);

            // The closing handler is attached only by this constructor; the parameterless
            // constructor attaches nothing and leaves Dialog null until it is set.
            Dialog.FormClosing += this.Dialog_Closing;
        }

        #endregion Constructors and Destructor

        #region Protected Properties

        /// <summary>
        /// Get/Set the dialog
        /// </summary>
        protected BaseOkCancelDialog Dialog
        {
            get
            {
                return this.m_dialogInstance;
            }

            // Each assignment calls RegisterEvents again, so overrides must not assume they run
            // only once per controller.
            set
            {
                this.m_dialogInstance = value;
                this.RegisterEvents();
            }
        }

        #endregion Protected Properties

        #region Public Properties

        /// <summary>
        /// Set the datasource <see cref="DataSet"/>
        /// </summary>
        internal DataSet DataSource
        {
            get
            {
                return m_dataSource;
            }
            // Assigning null stores null without rebinding or clearing existing bindings; clearing
            // is done separately through ClearBinding.
            set
            {
                this.m_dataSource = value;
                if (value != null)
                {
                    this.BindData();
                }
            }
        }

        protected long UserID
        {
            get
            {
                return m_userID;
            }
            set
            {
                m_userID = value;
            }
        }

        #endregion Public Properties

        #region Public Methods and Operators

        public abstract void Dispose();

        #endregion Public Methods and Operators

        #region Methods

        /// <summary>
        /// Opens the dialog as <see cref="DialogResult.OK"/> by default.
        /// </summary>
        /// <returns>True if user pressed 'ok' false otherwise.</returns>
        internal virtual bool Open()
        {
            bool returnValue = false;
            // Any result other than OK, including closing the window, is reported as false.
            if (this.Dialog.ShowDialog() == DialogResult.OK)
            {
                returnValue = true;
            }

            return returnValue;
        }

        /// <summary>
        /// Register user events
        /// </summary>
        protected virtual void RegisterEvents()
        {
        }

        /// <summary>
        /// Called after <see cref="DataSource"/> is set.
        /// Controller can override this method to do data bindings
        /// </summary>
        protected virtual void BindData()
        {
            this.Dialog.Bind(this.DataSource);
        }

        /// <summary>
        /// Clear data bindings for the dialog
        /// </summary>
        protected void ClearBinding()
        {
            this.Dialog.ClearBinding();
        }

        /// <summary>
        /// Called when the dialog is closing.
        /// </summary>
        /// <param name="sender">Sender obj.</param>
        /// <param name="e">Closing event arguments.</param>
        protected virtual void Dialog_Closing(object sender, FormClosingEventArgs e)
        {
        }

        #endregion Methods
    }
}
