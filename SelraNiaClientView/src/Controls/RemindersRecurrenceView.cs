using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using Janus.Windows.GridEX.EditControls;
using SelraNia.Common;
using SelraNia.Client.Common.View;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using SelraNia.Common.Entities;
using SelraNia.Client.View.CommonControls;

namespace SelraNia.Client.View.Controls
{
    /// <summary>
    /// Control for setting reminders as durations.
    /// </summary>
    public class RemindersRecurrenceView : BaseControl, IChangeable, IOfflineView
    {
        #region Designer Variables

        private CDocDataSet data;
        private bool isDirty = false;
        private bool m_isOfflineMode = false;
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

        #endregion Properties
        /// <summary>
        /// Creates a new instance of the RemindersRecurrenceView component
        /// </summary>
        public RemindersRecurrenceView()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            //prepare the display name for the check controls
            this.calendarRemindMe.Text = Properties.Resources.ReminderForInitiatorNumeric;
            this.calendarRemindRecipients.Text = Properties.Resources.ReminderForRecipientsNumeric;
        }

        /// <summary>
        /// Set event handlers
        /// </summary>
        private void RegisterEvents()
        {
            this.calendarRemindMe.CheckChanged += calendarRemindMe_CheckChanged;
            this.calendarRemindMe.RemindersValueChanged += calendarRemindMe_RemindersDateChanged;
            this.calendarRemindRecipients.CheckChanged += calendarRemindRecipients_CheckChanged;
            this.calendarRemindRecipients.RemindersValueChanged += calendarRemindRecipients_RemindersDateChanged;

        }
        /// <summary>
        /// Remove event handlers
        /// </summary>
        private void UnRegisterEvents()
        {
            this.calendarRemindMe.CheckChanged -= calendarRemindMe_CheckChanged;
            this.calendarRemindMe.RemindersValueChanged -= calendarRemindMe_RemindersDateChanged;
            this.calendarRemindRecipients.CheckChanged -= calendarRemindRecipients_CheckChanged;
            this.calendarRemindRecipients.RemindersValueChanged -= calendarRemindRecipients_RemindersDateChanged;
        }

        /// <summary>
        /// Update the UI with the indicated changes made on the underlying value of the <see cref="calendarRemindMe"/> control
        /// </summary>
        private void OnInitiatorReminderCheckChanged()
        {
            // When rechecked, the value still shown in the combo is restored to the data, so
            // unchecking and rechecking keeps the earlier duration.
            if (calendarRemindMe.CheckReminder)
            {
                this.OnSetInitiatorReminder(this.calendarRemindMe.Value);
            }
            else if (data != null)
            {
                // -1 is what this control writes for an unchecked reminder, and DataBind reads any
                // value of zero or below back as unchecked.
                this.OnSetInitiatorReminder(-1);
            }
            // This marks the control dirty even when data is null and nothing was written, so a
            // bare check toggle still counts as a change.
            this.isDirty = true;
        }
        /// <summary>
        /// Update the UI with the indicated changes made on the underlying value of the <see cref="calendarRemindRecipients"/> control
        /// </summary>
        private void OnUserReminderCheckChanged()
        {
            if (calendarRemindRecipients.CheckReminder)
            {
                this.OnSetRecipientReminder(this.calendarRemindRecipients.Value);
            }
            else if (data != null)
            {
                this.OnSetRecipientReminder(-1);
            }
            this.isDirty = true;
        }


        /// <summary>
        /// Initialize the control bind to its data source
        /// </summary>
        /// <param name="userID">the associated user id</param>
        /// <param name="data">The source data</param>
        /// <param name="template">the template definition associated to the shown document</param>
        public virtual void DataBind(long userID, CDocDataSet data, CTemplateDataset template)
        {
            this.data = data;
            // A stored duration of zero or below means no reminder; the combo never receives a
            // negative value, and its check box is cleared so an unset reminder is not shown as
            // active.
            int duration = data.RemindMeDuration;
            // No reminders are saved on the BD for this document
            calendarRemindMe.Value = duration > 0 ? duration : 0;
            calendarRemindMe.CheckReminder = duration > 0;

            duration = data.RemindRecipientsDuration;
            // No reminders are saved on the BD for this document
            calendarRemindRecipients.Value = duration > 0 ? duration : 0;
            calendarRemindRecipients.CheckReminder = duration > 0;
            // let's register to make changes before  initializing rather than do it on the designer on order to
            // delegate the Init logic here
            RegisterEvents();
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
        /// De initilization bind before release data source
        /// </summary>
        public void UndoDataBind()
        {
            // This must pair with DataBind; binding twice without undoing adds the handlers twice,
            // so each change would be written twice.
            UnRegisterEvents();
        }
        /// <summary>
        /// Stores the initiator reminder duration in the source data
        /// </summary>
        /// <param name="duration">The new reminder duration</param>
        public void OnSetInitiatorReminder(int duration)
        {
            // This throws if called before DataBind has set the data, since nothing here checks
            // for null.
            this.data.RemindMeDuration = duration;
            this.isDirty = true;
        }

        /// <summary>
        /// Stores the recipient reminder duration in the source data
        /// </summary>
        /// <param name="duration">The new reminder duration</param>
        public void OnSetRecipientReminder(int duration)
        {
            this.data.RemindRecipientsDuration = duration;
            this.isDirty = true;
        }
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
        /// Handles change of the <see cref="calendarRemindMe.Value"/> property
        /// </summary>
        /// <param name="sender">object that fires the event</param>
        /// <param name="e">arguments for this event</param>
        private void calendarRemindMe_RemindersDateChanged(object sender, EventArgs e)
        {
            // Every value change is written straight to the data even while unchecked; the check
            // handler later overwrites it with -1 if the box stays cleared.
            this.OnSetInitiatorReminder(this.calendarRemindMe.Value);
        }
        /// <summary>
        /// Handles change of the <see cref="calendarRemindRecipients.Value"/> property
        /// </summary>
        /// <param name="sender">object that fires the event</param>
        /// <param name="e">arguments for this event</param>
        private void calendarRemindRecipients_RemindersDateChanged(object sender, EventArgs e)
        {
            this.OnSetRecipientReminder(this.calendarRemindRecipients.Value);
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
            // Callers clear the flag after binding, because the bind and any setup that follows
            // may already have set it.
            this.isDirty = false;
        }

        /// <summary>
        /// Only editing is blocked; the flag is not reset and the data is untouched, so changes
        /// made before going offline stay pending.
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


        #region Windows Form Designer generated code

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RemindersRecurrenceView));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.calendarRemindMe = new SelraNia.Client.View.CommonControls.CheckedNumericCombo();
            this.calendarRemindRecipients = new SelraNia.Client.View.CommonControls.CheckedNumericCombo();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AccessibleDescription = null;
            this.tableLayoutPanel1.AccessibleName = null;
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackgroundImage = null;
            this.tableLayoutPanel1.Controls.Add(this.pictureBox1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.calendarRemindMe, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.calendarRemindRecipients, 2, 0);
            this.tableLayoutPanel1.Font = null;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // pictureBox1
            // 
            this.pictureBox1.AccessibleDescription = null;
            this.pictureBox1.AccessibleName = null;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.BackgroundImage = global::SelraNia.Client.View.Properties.Resources.bell;
            this.pictureBox1.Font = null;
            this.pictureBox1.ImageLocation = null;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // calendarRemindMe
            // 
            this.calendarRemindMe.AccessibleDescription = null;
            this.calendarRemindMe.AccessibleName = null;
            resources.ApplyResources(this.calendarRemindMe, "calendarRemindMe");
            this.calendarRemindMe.BackgroundImage = null;
            this.calendarRemindMe.CheckReminder = false;
            this.calendarRemindMe.Font = null;
            this.calendarRemindMe.Name = "calendarRemindMe";
            // 
            // calendarRemindRecipients
            // 
            this.calendarRemindRecipients.AccessibleDescription = null;
            this.calendarRemindRecipients.AccessibleName = null;
            resources.ApplyResources(this.calendarRemindRecipients, "calendarRemindRecipients");
            this.calendarRemindRecipients.BackgroundImage = null;
            this.calendarRemindRecipients.CheckReminder = false;
            this.calendarRemindRecipients.Font = null;
            this.calendarRemindRecipients.Name = "calendarRemindRecipients";
            // 
            // RemindersRecurrenceView
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(237)))), ((int)(((byte)(253)))));
            this.BackgroundImage = null;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = null;
            this.Name = "RemindersRecurrenceView";
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
        private TableLayoutPanel tableLayoutPanel1;
        private PictureBox pictureBox1;
        private CheckedNumericCombo calendarRemindRecipients;
        private CheckedNumericCombo calendarRemindMe;
        #endregion Windows Form Designer generated code
    }
}
