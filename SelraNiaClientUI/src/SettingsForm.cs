using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.Types;

namespace SelraNia.Client.UI
{
    /// <summary>
    /// The user's settings: what task recipients may do, reminders, delegates, the default task
    /// template, language and date format, the editor, and e-mail notifications. The controller
    /// reads and writes the values through the properties; Apply saves without closing.
    /// </summary>
    public class SettingsForm : BaseOkCancelDialog
    {
        private FlowLayoutPanel panel;
        private CheckBox chkClose, chkReject, chkForward, chkEditCC, chkCopySubject;
        private CheckBox chkReminderRecipient, chkReminderFromMe, chkReminderToMe, chkHtml, chkOffline;
        private NumericUpDown numReminderRecipient, numReminderFromMe, numReminderToMe;
        private TextBox txtTemplate, txtLanguage, txtDateFormat, txtEmail;
        private ListBox lstDelegates, lstDelegatesOf;
        private Button btnAddDelegate, btnRemoveDelegate;
        private Label lblDelegateNotifications;
        private CheckedListBox lstNotifications;
        private Dictionary<string, long> m_myDelegates = new Dictionary<string, long>();
        private Dictionary<string, long> m_delegatesOf = new Dictionary<string, long>();

        public SettingsForm()
        {
            this.panel = new FlowLayoutPanel();
            this.panel.Dock = DockStyle.Fill;
            this.panel.FlowDirection = FlowDirection.TopDown;
            this.panel.WrapContents = false;
            this.panel.AutoScroll = true;
            this.mainPanel.Controls.Add(this.panel);

            chkClose = AddCheckBox("Task recipients may close the task");
            chkReject = AddCheckBox("Task recipients may reject the task");
            chkForward = AddCheckBox("Task recipients may forward the task");
            chkEditCC = AddCheckBox("Task recipients may change the CC list");
            chkCopySubject = AddCheckBox("Copy the parent's subject to sub-tasks");
            chkReminderRecipient = AddCheckBox("Remind me of tasks sent to me, days before due:");
            numReminderRecipient = AddNumber();
            chkReminderFromMe = AddCheckBox("Remind me of tasks I sent, days before due:");
            numReminderFromMe = AddNumber();
            chkReminderToMe = AddCheckBox("Remind me of tasks I sent myself, days before due:");
            numReminderToMe = AddNumber();

            AddLabel("Default task template:");
            txtTemplate = AddTextBox();
            txtTemplate.ReadOnly = true;
            AddButton("Browse...", (s, e) => Raise(BrowseTemplates));
            AddButton("Clear", (s, e) => Raise(ClearTemplates));

            AddLabel("My delegates:");
            lstDelegates = AddList();
            btnAddDelegate = AddButton("Add...", (s, e) => Raise(AddDelegate));
            btnRemoveDelegate = AddButton("Remove", (s, e) =>
            {
                string name = lstDelegates.SelectedItem as string;
                if (name != null)
                {
                    m_myDelegates.Remove(name);
                    FillList(lstDelegates, m_myDelegates);
                }
            });
            AddLabel("I am a delegate of:");
            lstDelegatesOf = AddList();
            lblDelegateNotifications = AddLabel(string.Empty);

            AddLabel("Language:");
            txtLanguage = AddTextBox();
            AddLabel("Date format:");
            txtDateFormat = AddTextBox();
            chkHtml = AddCheckBox("Use the HTML editor");
            chkOffline = AddCheckBox("Ready to work offline");
            chkOffline.Enabled = false;

            AddLabel("Send e-mail notifications to:");
            txtEmail = AddTextBox();
            lstNotifications = new CheckedListBox();
            lstNotifications.Size = new Size(340, 120);
            lstNotifications.CheckOnClick = true;
            foreach (EmailNotificationOptionsEnum option in NotificationChoices())
            {
                lstNotifications.Items.Add(option);
            }
            this.panel.Controls.Add(lstNotifications);

            AddButton("Apply", (s, e) => Raise(ApplySettings));

            this.ClientSize = new Size(400, 560);
            this.Name = "SettingsForm";
            this.Text = "Settings";
        }

        public event EventHandler ApplySettings;
        public event EventHandler AddDelegate;
        public event EventHandler BrowseTemplates;
        public event EventHandler ClearTemplates;

        public bool AllowTaskRecipientsClose { get { return chkClose.Checked; } set { chkClose.Checked = value; } }
        public bool AllowTaskRecipientsReject { get { return chkReject.Checked; } set { chkReject.Checked = value; } }
        public bool AllowTaskRecipientsForward { get { return chkForward.Checked; } set { chkForward.Checked = value; } }
        public bool AllowTaskRecipientsEditCC { get { return chkEditCC.Checked; } set { chkEditCC.Checked = value; } }
        public bool AllowCopyParentSubject { get { return chkCopySubject.Checked; } set { chkCopySubject.Checked = value; } }

        public bool IsReminderRecipient { get { return chkReminderRecipient.Checked; } set { chkReminderRecipient.Checked = value; } }
        public bool IsReminderSelfTasksFromMe { get { return chkReminderFromMe.Checked; } set { chkReminderFromMe.Checked = value; } }
        public bool IsReminderSelfTasksToMe { get { return chkReminderToMe.Checked; } set { chkReminderToMe.Checked = value; } }
        public int ReminderRecipientDays { get { return (int)numReminderRecipient.Value; } set { numReminderRecipient.Value = Math.Max(0, value); } }
        public int ReminderSelfTasksFromMeDays { get { return (int)numReminderFromMe.Value; } set { numReminderFromMe.Value = Math.Max(0, value); } }
        public int ReminderSelfTasksToMeDays { get { return (int)numReminderToMe.Value; } set { numReminderToMe.Value = Math.Max(0, value); } }

        public string DefaultTemplateTask { get { return txtTemplate.Text; } set { txtTemplate.Text = value; } }
        public string Language { get { return txtLanguage.Text; } set { txtLanguage.Text = value; } }
        public string DateFormat { get { return txtDateFormat.Text; } set { txtDateFormat.Text = value; } }
        public bool HtmlFormat { get { return chkHtml.Checked; } set { chkHtml.Checked = value; } }
        public bool OfflineReady { get { return chkOffline.Checked; } set { chkOffline.Checked = value; } }
        public string EmailNotification { get { return txtEmail.Text.Trim(); } set { txtEmail.Text = value; } }

        /// <summary>
        /// The user's delegates, name to principal ID. The list shown is a copy of what was set,
        /// less the names removed in the form.
        /// </summary>
        public Dictionary<string, long> MyDelegates
        {
            get { return new Dictionary<string, long>(m_myDelegates); }
            set
            {
                m_myDelegates = new Dictionary<string, long>(value ?? new Dictionary<string, long>());
                FillList(lstDelegates, m_myDelegates);
            }
        }

        /// <summary>
        /// Whom the user is a delegate of, name to principal ID.
        /// </summary>
        public Dictionary<string, long> DelegatesOf
        {
            get { return new Dictionary<string, long>(m_delegatesOf); }
            set
            {
                m_delegatesOf = new Dictionary<string, long>(value ?? new Dictionary<string, long>());
                FillList(lstDelegatesOf, m_delegatesOf);
            }
        }

        public EmailNotificationOptionsEnum NotificationOptions
        {
            get
            {
                EmailNotificationOptionsEnum options = EmailNotificationOptionsEnum.None;
                foreach (EmailNotificationOptionsEnum option in lstNotifications.CheckedItems)
                {
                    options |= option;
                }
                return options;
            }
            set
            {
                for (int i = 0; i < lstNotifications.Items.Count; i++)
                {
                    EmailNotificationOptionsEnum option = (EmailNotificationOptionsEnum)lstNotifications.Items[i];
                    lstNotifications.SetItemChecked(i, (value & option) == option);
                }
            }
        }

        /// <summary>
        /// Names the user whose settings a delegate is editing; null when the user edits their own.
        /// </summary>
        public void SetDelegateNotifications(string delegateOfName)
        {
            lblDelegateNotifications.Text = string.IsNullOrEmpty(delegateOfName) ? string.Empty : "Settings of " + delegateOfName;
        }

        /// <summary>
        /// A delegate may not change the delegates of the user they act for.
        /// </summary>
        public void SetAddRemoveDelegatesButtonsStatus(long userID)
        {
            bool canChange = !ClientProxy.Instance.DelegateAgentAPI.IsDelegate(userID);
            btnAddDelegate.Enabled = btnRemoveDelegate.Enabled = canChange;
        }

        /// <summary>
        /// The single options a user picks: the current values, not the combined or retired ones.
        /// </summary>
        private static IEnumerable<EmailNotificationOptionsEnum> NotificationChoices()
        {
            return typeof(EmailNotificationOptionsEnum).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(f => !f.IsDefined(typeof(ObsoleteAttribute), false))
                .Select(f => (EmailNotificationOptionsEnum)f.GetValue(null))
                .Where(v => v != EmailNotificationOptionsEnum.None && ((int)v & ((int)v - 1)) == 0);
        }

        private static void FillList(ListBox list, Dictionary<string, long> names)
        {
            list.Items.Clear();
            foreach (string name in names.Keys)
            {
                list.Items.Add(name);
            }
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private CheckBox AddCheckBox(string text)
        {
            CheckBox box = new CheckBox();
            box.Text = text;
            box.AutoSize = true;
            this.panel.Controls.Add(box);
            return box;
        }

        private NumericUpDown AddNumber()
        {
            NumericUpDown number = new NumericUpDown();
            number.Maximum = 365;
            number.Width = 60;
            this.panel.Controls.Add(number);
            return number;
        }

        private Label AddLabel(string text)
        {
            Label label = new Label();
            label.Text = text;
            label.AutoSize = true;
            this.panel.Controls.Add(label);
            return label;
        }

        private TextBox AddTextBox()
        {
            TextBox box = new TextBox();
            box.Width = 340;
            this.panel.Controls.Add(box);
            return box;
        }

        private ListBox AddList()
        {
            ListBox list = new ListBox();
            list.Size = new Size(340, 60);
            this.panel.Controls.Add(list);
            return list;
        }

        private Button AddButton(string text, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.AutoSize = true;
            button.Click += click;
            this.panel.Controls.Add(button);
            return button;
        }
    }
}
