using System;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using SelraNia.Common;
using SelraNia.Client.Common.View;
using SelraNia.Common.Types;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Entities;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.View.CommonControls;

using SelraNia.Client.Common;

namespace SelraNia.Client.View.Controls
{
    /// <summary>
    /// Control for setting the initiator and recipient reminders of a document.
    /// </summary>
    public class RemindersView : BaseControl, IRemindersView, ICDocBindable, IChangeable, IOfflineView
    {
        #region Designer Variables

        private CDocDataSet data;
        private long userID;
        private SelraNia.Client.Presenters.Controls.RemindersViewPresenter presenter;
        private bool isDirty = false;
        private bool m_isOfflineMode;

        public virtual event EventHandler<ReminderEventArgs> SetInitiatorReminder;
        public virtual event EventHandler<ReminderEventArgs> SetRecipientReminder;
        #endregion Designer Variables

        #region Properties
        /// <summary>
        /// Get or sets the source dataset
        /// </summary>
        public CDocDataSet DataSet
        {
            [DebuggerNonUserCode]
            get { return data; }
            [DebuggerNonUserCode]
            set { data = value; }
        }

        /// <summary>
        /// Bind the <see cref="calendarRemindMe.DateTime"/> and <see cref="calendarRemindRecipients.DateTime"/> to 
        /// <paramref name="startDate"/>. If no <paramref name="startDate"/> is registered the bind date is associated to
        /// <see cref="CDocDataSet.PrimaryDoc.ScheduledTo"/>
        /// </summary>
        public DateTime? ScheduledTo
        {
            [DebuggerNonUserCode]
            set
            {
                this.SetScheduledToDate(value);
            }
        }

        /// <summary>
        /// Adds specified number of days to initiator reminder DateTime
        /// </summary>
        /// <param name="addingDays">number of days to add</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int InitiatorAddDays
        {
            set
            {
                // Shifts are ignored when editing is off, because DataBind then hid the reminders
                // and never loaded their dates.
                if (!m_canEdit)
                {
                    return;
                }
                // A zero shift returns early so that it neither changes the date nor marks the
                // control dirty.
                if (value == 0)
                {
                    return;
                }

                // CalendarDateTime is shifted even while the reminder is unchecked, but the
                // control is marked dirty only when checked, because an unchecked date is not
                // saved.
                calendarRemindMe.CalendarDateTime = calendarRemindMe.CalendarDateTime.AddDays(value);
                SelraNia.Common.Logging.Log.ClientLog.Debug("Adding days - calendarRemindMe.CalendarDateTime = " + calendarRemindMe.CalendarDateTime.ToString());
                
                if (calendarRemindMe.CheckReminder)
                {
                    this.isDirty = true;
                }

            }
        }

        /// <summary>
        /// Adds specified number of hours to initiator reminder DateTime
        /// </summary>
        /// <param name="addingHours">number of hours to add</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int InitiatorAddHours
        {
            set
            {
                if (!m_canEdit)
                {
                    return;
                }
                if (value == 0)
                {
                    return;
                }

                calendarRemindMe.CalendarDateTime = calendarRemindMe.CalendarDateTime.AddHours(value);
                SelraNia.Common.Logging.Log.ClientLog.Debug("Adding hours - calendarRemindMe.CalendarDateTime = " + calendarRemindMe.CalendarDateTime.ToString());

                if (calendarRemindMe.CheckReminder)
                {
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Adds specified number of days to recipient reminder DateTime
        /// </summary>
        /// <param name="addingDays">number of days to add</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int RecipientAddDays
        {
            set
            {
                if (!m_canEdit)
                {
                    return;
                }
                if (value == 0)
                {
                    return;
                }

                calendarRemindRecipients.CalendarDateTime = calendarRemindRecipients.CalendarDateTime.AddDays(value);
                SelraNia.Common.Logging.Log.ClientLog.Debug("Adding days - calendarRemindRecipients.CalendarDateTime = " + calendarRemindRecipients.CalendarDateTime.ToString());

                if (calendarRemindRecipients.CheckReminder)
                {
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Adds specified number of hours to recipient reminder DateTime
        /// </summary>
        /// <param name="addingHours">number of hours to add</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int RecipientAddHours
        {
            set
            {
                if (!m_canEdit)
                {
                    return;
                }
                if (value == 0)
                {
                    return;
                }

                calendarRemindRecipients.CalendarDateTime = calendarRemindRecipients.CalendarDateTime.AddHours(value);
                SelraNia.Common.Logging.Log.ClientLog.Debug("Adding hours - calendarRemindRecipients.CalendarDateTime = " + calendarRemindRecipients.CalendarDateTime.ToString());

                if (calendarRemindRecipients.CheckReminder)
                {
                    this.isDirty = true;
                }
            }
        }
        /// <summary>
        /// Indicates whether the controll is used to show reminders of document sub item
        /// </summary>
        [DefaultValue(false)]
        [Description("Indicates whether the control is used to show reminders of document sub item")]
        public bool IsDocumentSubItemReminders
        {
            get { return m_isDocumentSubItemReminders; }
            set { m_isDocumentSubItemReminders = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool CanEdit
        {
            get { return m_canEdit; }
            set { m_canEdit = value; }
        }

        /// <summary>
        /// Indicates whether to show the Initiator and recpient reminders, or show only the recipient reminder (default)
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsShowInitiatorAndRecipientReminders
        {
            get { return m_isShowInitiatorAndRecipientReminders; }
            set { m_isShowInitiatorAndRecipientReminders = value; }
        }
        #endregion Properties
        /// <summary>
        /// Creates a new instance of the RemindersView component
        /// </summary>
        public RemindersView()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            //prepare the display name for the check controls
            this.calendarRemindMe.Text = Properties.Resources.ReminderForInitiator;
            this.calendarRemindRecipients.Text = Properties.Resources.ReminderForRecipients;
        }

        #region Auxiliary methods
        /// <summary>
        /// Gets/set  the reminder for the document initiator
        /// </summary>
        private void SetSelfReminder()
        {
            // The stored reminder is shown first so the check state below matches what is saved
            // before any default is fetched.
            calendarRemindMe.DateTime = data.PrimaryDoc.BindableInitiatorReminder;
            //if there's no reminder just show a "No-Reminder" flag
            if (Entity.IsNullDate(data.PrimaryDoc.BindableInitiatorReminder))
            {
                calendarRemindMe.CheckReminder = false;
            }
            else
            {
                calendarRemindMe.CheckReminder = true;
            }
            //if we doesn't already have an reminder registered for self, we check for default
            if (Entity.IsNullDate(data.PrimaryDoc.BindableInitiatorReminder) && userID != long.MaxValue)
            {
                //When the document initiated we need to fetch default reminder so default fetch logic will always be there for the document initiator
                DateTime reminderDate = ClientProxy.Instance.DelegateAgentAPI.GetDefaultReminderDate(userID, this.data.PrimaryDoc.DueDate, DefaultReminderType.ReminderSelfTasksToMeHours);
                calendarRemindMe.DateTime = reminderDate;
                // If the server gives no default but the document has a due date, the calendar
                // opens on the due date so the user picks near it.
                if (!Entity.IsNullDate(data.PrimaryDoc.DueDate) && Entity.IsNullDate(calendarRemindMe.DateTime))
                {
                    calendarRemindMe.CalendarDateTime = data.PrimaryDoc.DueDate;
                }
            }
            else
            {
                // BindableReminder will contain the correct DateTime regarding the reminders for this case
                calendarRemindMe.DateTime = data.PrimaryDoc.BindableInitiatorReminder;
            }
        }


        /// <summary>
        /// Gets/set the default recipient reminder for the document initiator
        /// </summary>
        private void SetInitialRecipientReminder()
        {
            // The check state follows only the stored reminder; a default fetched below fills the
            // date but leaves the box unchecked until the user opts in.
            if (Entity.IsNullDate(data.PrimaryDoc.BindableUserReminder))
            {
                calendarRemindRecipients.CheckReminder = false;
            }
            else
            {
                calendarRemindRecipients.CheckReminder = true;
            }

            if (Entity.IsNullDate(data.PrimaryDoc.BindableUserReminder) && userID != long.MaxValue)
            {                
                DateTime reminderDate = ClientProxy.Instance.DelegateAgentAPI.GetDefaultReminderDate(userID, this.data.PrimaryDoc.DueDate, DefaultReminderType.ReminderRecipientHours);
                calendarRemindRecipients.DateTime = reminderDate;
                if (!Entity.IsNullDate(data.PrimaryDoc.DueDate) && Entity.IsNullDate(calendarRemindRecipients.DateTime))
                {
                    calendarRemindRecipients.CalendarDateTime = data.PrimaryDoc.DueDate;
                }
            }
            else
            {
                // BindableReminder will contain the correct DateTime regarding the reminders for this case
                calendarRemindRecipients.DateTime = data.PrimaryDoc.BindableUserReminder;
            }
        }


        /// <summary>
        /// Bind the <see cref="calendarRemindMe.DateTime"/>,<see cref="calendarRemindRecipients.DateTime"/>
        /// and <see cref="calendarRemindRecipients.DateTime"/> to <see cref="CDocDataSet.PrimaryDoc.ScheduledTo"/>
        /// </summary>
        private void SetScheduledToDate()
        {
            SetScheduledToDate(null);
        }

        /// <summary>
        /// Bind the <see cref="calendarRemindMe.DateTime"/>, <see cref="calendarRemindRecipients.DateTime"/>
        /// and <see cref="calendarRemindRecipients.DateTime"/> to <paramref name="startDate"/>. If no 
        /// <paramref name="startDate"/> is registered the bind date is associated to <see cref="CDocDataSet.PrimaryDoc.ScheduledTo"/>
        /// </summary>
        /// <param name="startDate">the date to use as start of the calendar controls</param>
        private void SetScheduledToDate(DateTime? startDate)
        {
            // An explicit startDate takes priority; otherwise the document's ScheduledTo is used,
            // and when both are missing the text box is left unchanged.
            DateTime? validStartDate = startDate ?? (!data.PrimaryDoc.IsScheduledToNull() ? data.PrimaryDoc.ScheduledTo : (DateTime?)null);
            if (validStartDate.HasValue)
            {
                // DateTime.MinValue stands for "no date" and is shown as empty text rather than as
                // a formatted minimum date.
                txtSchedule.Text = validStartDate == DateTime.MinValue ? String.Empty : validStartDate.Value.ToString(ClientProxy.Instance.DelegateAgentAPI.DateFormat);
                txtSchedule.Enabled = true;
                txtSchedule.ReadOnly = true;
                txtSchedule.Font = new Font(txtSchedule.Font, FontStyle.Regular);

            }
        }


        /// <summary>
        /// Set event handlers
        /// </summary>
        private void RegisterEvents()
        {
            this.calendarRemindMe.CheckChanged += calendarRemindMe_CheckChanged;
            this.calendarRemindMe.RemindersDateChanged += calendarRemindMe_RemindersDateChanged;
            this.calendarRemindRecipients.CheckChanged += calendarRemindRecipients_CheckChanged;
            this.calendarRemindRecipients.RemindersDateChanged += calendarRemindRecipients_RemindersDateChanged;

        }
        /// <summary>
        /// Remove event handlers
        /// </summary>
        private void UnRegisterEvents()
        {
            this.calendarRemindMe.CheckChanged -= calendarRemindMe_CheckChanged;
            this.calendarRemindMe.RemindersDateChanged -= calendarRemindMe_RemindersDateChanged;
            this.calendarRemindRecipients.CheckChanged -= calendarRemindRecipients_CheckChanged;
            this.calendarRemindRecipients.RemindersDateChanged -= calendarRemindRecipients_RemindersDateChanged;
        }

        /// <summary>
        /// Update the UI with the indicated changes made on the underlying value of the <see cref="calendarRemindMe"/> control
        /// </summary>
        private void OnInitiatorReminderCheckChanged()
        {
            // Unchecking sends Entity.NULL_DATE so the presenter clears the reminder, and the data
            // null check keeps this from firing on an unbound control.
            if (calendarRemindMe.CheckReminder)
            {
                this.OnSetInitiatorReminder(this.calendarRemindMe.DateTime);
            }
            else
                if (data != null)
                {
                    this.OnSetInitiatorReminder(Entity.NULL_DATE);
                }
        }
        /// <summary>
        /// Update the UI with the indicated changes made on the underlying value of the <see cref="calendarRemindRecipients"/> control
        /// </summary>
        private void OnUserReminderCheckChanged()
        {

            if (calendarRemindRecipients.CheckReminder)
            {
                this.OnSetRecipientReminder(this.calendarRemindRecipients.DateTime);
            }
            else
                if (data != null)
                {
                    this.OnSetRecipientReminder(Entity.NULL_DATE);
                }
        }

        #endregion Auxiliary methods

        #region IReminderView members
        /// <summary>
        /// Initialize the control bind to its data source
        /// </summary>
        /// <param name="userID">the associated user id</param>
        /// <param name="data">The source data</param>
        /// <param name="template">the template definition associated to the shown document</param>
        public virtual void DataBind(long userID, CDocDataSet data, CTemplateDataset template)
        {
            this.data = data;
            this.userID = userID;
            //Show ID only if it is not a new DOC
            if (data.Docs[0].DocID > 0)
            {
                lblID.Text = data.Docs[0].DocID.ToString();
            }
            else
            {
                lblID.Text = string.Empty;
            }
            // The presenter is built before any reminder setup because OnSetInitiatorReminder and
            // OnSetRecipientReminder ignore calls while it is null.
            presenter = new SelraNia.Client.Presenters.Controls.RemindersViewPresenter(userID, this, data);
            // When editing is off, no defaults are fetched and no handlers are attached, so
            // UndoDataBind then only removes handlers that were never added.
            if (!m_canEdit)
            {
                this.HideReminders();
                this.HideScheduledTo();
            }
            else
            {
                if (this.data.PrimaryDoc.DocType != (int)DocTypeEnum.Meeting)
                    this.HideScheduledTo();
                this.SetSelfReminder();
                this.SetInitialRecipientReminder();
                this.SetScheduledToDate();
                // let's register to make changes before  initializing rather than do it on the designer on order to
                // delegate the Init logic here
                RegisterEvents();
                
                // The recipient reminder is loaded and wired even when hidden, so it can still
                // fire events if something changes it programmatically.
                if (!m_isShowInitiatorAndRecipientReminders)
                {
                    this.HideRecipientReminder();
                }
            }
        }

        /// <summary>
        /// Hides the recipient reminder
        /// </summary>
        private void HideRecipientReminder()
        {
            this.calendarRemindRecipients.Visible = false;
        }

        /// <summary>
        /// Set the visibility of the reminder controls to hidden
        /// </summary>
        private void HideReminders()
        {
            this.calendarRemindMe.Visible = false;
            this.calendarRemindRecipients.Visible = false;
            this.pictureBox1.Visible = false;
        }
        /// <summary>
        /// Set the visibility of the <see cref="txtSchedule"/> control to hidden
        /// </summary>
        private void HideScheduledTo()
        {
            this.txtSchedule.Visible = this.lblSchedule.Visible = false;
        }
        /// <summary>
        /// De initilization bind before release data source
        /// </summary>
        public void UndoDataBind()
        {
            UnRegisterEvents();
        }
        /// <summary>
        /// Triggers handlers attached to the SetInitiatorReminder event
        /// </summary>
        /// <param name="date">The new reminder date</param>
        public void OnSetInitiatorReminder(DateTime date)
        {
            // A null presenter means DataBind has not run yet; events are dropped then, because no
            // listener is attached to the data.
            if (presenter == null)
            {
                //control not bound to data
                return;
            }
            if (this.SetInitiatorReminder != null)
            {
                this.SetInitiatorReminder(this, new ReminderEventArgs(date));
            }
        }

        /// <summary>
        /// Triggers handlers attached to the SetRecipientReminder event
        /// </summary>
        /// <param name="date">The new reminder date</param>
        public void OnSetRecipientReminder(DateTime date)
        {
            if (presenter == null)
            {
                //control not bound to data
                return;
            }

            if (this.SetRecipientReminder != null)
            {
                this.SetRecipientReminder(this, new ReminderEventArgs(date));
            }
        }
        #endregion IReminderView members

        #region Events Handling
        /// <summary>
        /// Handles change of the <see cref="calendarRemindMe.CheckReminder"/> property
        /// </summary>
        /// <param name="sender">object that fires the event</param>
        /// <param name="e">arguments for this event</param>
        private void calendarRemindMe_CheckChanged(object sender, EventArgs e)
        {
            OnInitiatorReminderCheckChanged();
        }
        /// <summary>
        /// Handles change of the <see cref="calendarRemindRecipients.CheckReminder"/> property
        /// </summary>
        /// <param name="sender">object that fires the event</param>
        /// <param name="e">arguments for this event</param>
        private void calendarRemindRecipients_CheckChanged(object sender, EventArgs e)
        {
            OnUserReminderCheckChanged();
        }
        /// <summary>
        /// Handles change of the <see cref="calendarRemindMe.DateTime"/> property
        /// </summary>
        /// <param name="sender">object that fires the event</param>
        /// <param name="e">arguments for this event</param>
        private void calendarRemindMe_RemindersDateChanged(object sender, EventArgs e)
        {
            // Only date changes set the dirty flag here; check toggles raise the event without
            // setting it.
            this.OnSetInitiatorReminder(this.calendarRemindMe.DateTime);
            this.isDirty = true;
        }
        /// <summary>
        /// Handles change of the <see cref="calendarRemindRecipients.DateTime"/> property
        /// </summary>
        /// <param name="sender">object that fires the event</param>
        /// <param name="e">arguments for this event</param>
        private void calendarRemindRecipients_RemindersDateChanged(object sender, EventArgs e)
        {
            this.OnSetRecipientReminder(this.calendarRemindRecipients.DateTime);
            this.isDirty = true;
        }
        /// <summary>
        /// Indicates whether the control contain changes 
        /// </summary>
        public bool IsDirty
        {
            get 
            {
                return isDirty;
            }
        }

        /// <summary>
        /// Technically means control Init complete. Let's assume the control is in a "Not Changed" state
        /// </summary>
        public void InitializeDirtyFlag()
        {
            this.isDirty = false;
        }

        /// <summary>
        /// Only the two reminder combos are disabled; the schedule box is already read-only.
        /// </summary>
        public void ToOfflineMode()
        {
            m_isOfflineMode = true;

            this.calendarRemindMe.Enabled = false;
            this.calendarRemindRecipients.Enabled = false;
        }

        public bool IsOfflineMode
        {
            get { return m_isOfflineMode; }
        }

        #endregion Events Handling

        #region Auto-generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RemindersView));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.calendarRemindMe = new SelraNia.Client.View.CommonControls.CheckedCalendarCombo();
            this.calendarRemindRecipients = new SelraNia.Client.View.CommonControls.CheckedCalendarCombo();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblSchedule = new System.Windows.Forms.Label();
            this.txtSchedule = new SelraNia.Client.View.CommonControls.EditBox();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblID = new System.Windows.Forms.Label();
            this.lblIdCaption = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.BackgroundImage = global::SelraNia.Client.View.Properties.Resources.bell;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // calendarRemindMe
            // 
            this.calendarRemindMe.CheckReminder = false;
            resources.ApplyResources(this.calendarRemindMe, "calendarRemindMe");
            this.calendarRemindMe.Name = "calendarRemindMe";
            // 
            // calendarRemindRecipients
            // 
            this.calendarRemindRecipients.CheckReminder = false;
            resources.ApplyResources(this.calendarRemindRecipients, "calendarRemindRecipients");
            this.calendarRemindRecipients.Name = "calendarRemindRecipients";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.pictureBox1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.calendarRemindMe, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.calendarRemindRecipients, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblSchedule, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtSchedule, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel2, 5, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // lblSchedule
            // 
            resources.ApplyResources(this.lblSchedule, "lblSchedule");
            this.lblSchedule.BackColor = System.Drawing.Color.Transparent;
            this.lblSchedule.Name = "lblSchedule";
            // 
            // txtSchedule
            // 
            resources.ApplyResources(this.txtSchedule, "txtSchedule");
            this.txtSchedule.ImageVerticalAlignment = Janus.Windows.GridEX.ImageVerticalAlignment.Center;
            this.txtSchedule.Name = "txtSchedule";
            this.txtSchedule.ReadOnly = true;
            this.txtSchedule.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
            this.txtSchedule.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.lblID);
            this.flowLayoutPanel2.Controls.Add(this.lblIdCaption);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // lblID
            // 
            resources.ApplyResources(this.lblID, "lblID");
            this.lblID.BackColor = System.Drawing.Color.Transparent;
            this.lblID.Name = "lblID";
            // 
            // lblIdCaption
            // 
            resources.ApplyResources(this.lblIdCaption, "lblIdCaption");
            this.lblIdCaption.BackColor = System.Drawing.Color.Transparent;
            this.lblIdCaption.Name = "lblIdCaption";
            // 
            // RemindersView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(237)))), ((int)(((byte)(253)))));
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "RemindersView";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);

        }
        private PictureBox pictureBox1;
        private bool m_isDocumentSubItemReminders;
        private bool m_isShowInitiatorAndRecipientReminders;
        public CheckedCalendarCombo calendarRemindMe;
        private CheckedCalendarCombo calendarRemindRecipients;
        private TableLayoutPanel tableLayoutPanel1;
        private Label lblSchedule;
        public EditBox txtSchedule;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool m_canEdit;
        private FlowLayoutPanel flowLayoutPanel2;
        private Label lblID;
        private Label lblIdCaption;
        #endregion Auto-generated code



    }

}
