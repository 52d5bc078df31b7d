/*
 * Base for controllers that pair a user ID with a BaseUserControl and a DataSet. BindData hands
 * the current dataset to the control, and ClearBinding undoes this through the same control.
 * Subclasses override UpdateDisplay, SaveChanges and RegisterEvents. They report status to
 * StatusEvent subscribers through OnStatusChange.
 */
using System.Data;
using System.Diagnostics;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Client.Logic.Controllers;

namespace SelraNia.Client.Logic.Controllers
{
    public delegate void ConrollerMessageEventHandler(object sender, ControllerMessageEventArgs e);
    public delegate void ConrollerIdChangeEventHandler(object sender, ConrollerIdChangeEventArgs e);

    internal class BaseUserControlController
    {
        #region Events

        /// <summary>
        /// This explicit backing field lets OnStatusChange test for subscribers and invoke the
        /// handlers directly, while the event accessors only add and remove them.
        /// </summary>
        private ConrollerMessageEventHandler m_statusEvent;

        // ReSharper disable EventNeverSubscribedTo.Global
        public event ConrollerMessageEventHandler StatusEvent
        {
            add { m_statusEvent += value; }
            remove { m_statusEvent -= value; }
        }
        // ReSharper restore EventNeverSubscribedTo.Global
        #endregion

        #region Fields

        private long m_userID;
        protected DataSet m_dataSource;
        protected BaseUserControl m_userControl;

        #endregion

        #region Overridabales

        internal virtual void UpdateDisplay()
        {
        }
        internal virtual void BindData()
        {
            // Passes whatever DataSource holds at call time, including null if it was never set,
            // so set the dataset first.
            m_userControl.Bind(m_dataSource);
        }
        /// <summary>
        /// The base returns true without saving anything, so subclasses with nothing to save report
        /// success.
        /// </summary>
        internal virtual bool SaveChanges()
		{
			return true;
		}

        protected virtual void RegisterEvents()
		{
		}

        #endregion

        #region Constructors

        /// <summary>
        /// RegisterEvents is virtual and runs before any subclass constructor code, so overrides
        /// cannot rely on fields the subclass sets.
        /// </summary>
        internal BaseUserControlController(long userID, BaseUserControl userControl)
        {
            m_userID = userID;
            m_userControl = userControl;
            RegisterEvents();
        }

        #endregion

        #region Properties

        protected long UserID
        {
            // DebuggerNonUserCode makes the debugger step over these accessors.
            [DebuggerNonUserCode]
            get { return m_userID; }
        }

        internal DataSet DataSource
        {
            [DebuggerNonUserCode]
            get { return m_dataSource; }
            [DebuggerNonUserCode]
            set { m_dataSource = value; }
        }

        #endregion

        #region events raise

        protected virtual void OnStatusChange(ControllerMessageEventArgs args)
        {
            // Skips raising when no handler is attached, since invoking a null delegate would
            // throw NullReferenceException.
            if (m_statusEvent != null)
            {
                m_statusEvent(this, args);
            }
        }

        #endregion

		public void ClearBinding()
		{
			m_userControl.ClearBinding();
		}
    }
}
