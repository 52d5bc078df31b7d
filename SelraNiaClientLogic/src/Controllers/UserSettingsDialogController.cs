/*
 * Runs the user settings dialog. It copies a settings dataset into the form, writes the form's
 * values back, sends a copy of the dataset to the delegate agent's UpdateSettings, then replaces
 * the local data with the result it returns. Save first calls WriteData, which can stop the save.
 * It then calls SaveUserSettings, which works out which delegates were added and removed, mails
 * them, merges the result and raises an item-changed notification. The static delegateInfo row is
 * shared by every instance. ShowUserPreferences sets it while the modal dialog is open, and it
 * chooses whose principal id the settings are saved under.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using SelraNia.Client.Common.Resolve;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Logic.Managers;
using SelraNia.Client.Logic.ServiceAgents;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Helpers;
using SelraNia.Common.Types;
using SelraNia.Common.Validation;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;

namespace SelraNia.Client.Logic.Controllers
{
    /// <summary>
    /// settings form controller
    /// handles all the settings form tasks
    /// </summary>
    internal class UserSettingsDialogController : BaseController
    {
        /// <summary>
        /// Passes the current account id to the base as the user id and clears the static
        /// delegateInfo, so any caller that needs delegateInfo must set it after construction.
        /// </summary>
        internal UserSettingsDialogController(SettingsForm settingForm, long delegateID)
            : base(ClientProxy.Instance.DelegateAgentAPI.UserAccountId, settingForm, delegateID)
        {
            delegateInfo = null;
        }

        /// <summary>
        /// Casts the base Form and yields null when the form is not a SettingsForm.
        /// </summary>
        private SettingsForm SettingFormInstance
        {
            get
            {
                return Form as SettingsForm;
            }
        }

        /// <summary>
        /// Casts the base DataSource and yields null when it is not a CSettingsDataSet.
        /// </summary>
        private CSettingsDataSet SettingsDataSet
        {
            get
            {
                return DataSource as CSettingsDataSet;
            }
        }

        /// <summary>
        /// Static and shared by all controllers. When it is not null, SaveUserSettings saves under
        /// this row's PrincipalID instead of UserID, and BindData passes its Name to the form's
        /// delegate notifications.
        /// </summary>
        private static CSettingsDataSet.UserDetailsRow delegateInfo { get; set; }


        #region public connector

        /// <summary>
        /// Returns false without any server call when WriteData rejects the input. On a successful
        /// save it refreshes the client culture. On a failed save it reverts the dataset and
        /// rebinds the form to the reverted values.
        /// </summary>
        internal override bool Save()
        {
            if (WriteData())
            {
                bool dataSaved = SaveUserSettings();
                if (dataSaved)
                {
                    // Language and date format may have changed in this save, so the culture is
                    // refreshed only after the server has accepted the settings.
                    ClientProxy.Instance.DelegateAgentAPI.RefreshCulture();
                    return dataSaved;
                }
                else
                {
                    // Discards the form values that WriteData put into the dataset, then BindData
                    // shows the last accepted values again.
                    SettingsDataSet.RejectChanges();
                    BindData();
                    return dataSaved;
                }
            }
            else
                return false;
        }

        #endregion

        /// <summary>
        /// Collect data from GUI and places them in the dataset
        /// </summary>
        /// <returns></returns>
        private bool WriteData()
        {
            // Assumes Documents has a first row; every task option below is written to that row.
            SettingsDataSet.Documents[0].TaskOwnerCanClose = SettingFormInstance.AllowTaskRecipientsClose;
            SettingsDataSet.Documents[0].TaskOwnerCanReject = SettingFormInstance.AllowTaskRecipientsReject;
            SettingsDataSet.Documents[0].TaskOwnerCanForward = SettingFormInstance.AllowTaskRecipientsForward;
            SettingsDataSet.Documents[0].TaskOwnerCanEditCC = SettingFormInstance.AllowTaskRecipientsEditCC;
            // The form shows "allow copy" while the row stores the opposite flag "don't copy", so
            // the value is negated here and again in BindData.
            SettingsDataSet.Documents[0].TaskDontCopySubjectFromParent = !SettingFormInstance.AllowCopyParentSubject;
            // Reminders are entered in days but stored in hours, for example 3 days gives 72
            // hours. A reminder that is switched off is stored as 0, and BindData reads 0 back as
            // unchecked.
            if (SettingFormInstance.IsReminderRecipient)
            {
                SettingsDataSet.Documents[0].ReminderRecipientHours = SettingFormInstance.ReminderRecipientDays * 24;
            }
            else
            {
                SettingsDataSet.Documents[0].ReminderRecipientHours = 0;
            }
            if (SettingFormInstance.IsReminderSelfTasksFromMe)
            {
                SettingsDataSet.Documents[0].ReminderSelfTasksFromMeHours = SettingFormInstance.ReminderSelfTasksFromMeDays * 24;
            }
            else
            {
                SettingsDataSet.Documents[0].ReminderSelfTasksFromMeHours = 0;
            }
            if (SettingFormInstance.IsReminderSelfTasksToMe)
            {
                SettingsDataSet.Documents[0].ReminderSelfTasksToMeHours = SettingFormInstance.ReminderSelfTasksToMeDays * 24;
            }
            else
            {
                SettingsDataSet.Documents[0].ReminderSelfTasksToMeHours = 0;
            }
            #region Delegates

            // insert new 
            var newDelegates = SettingFormInstance.MyDelegates;
            // Adds a row for each form entry whose principal id is not yet in the table. The new
            // row gets the name from the key, the id from the value, and 0, an empty string and
            // false for its other columns.
            foreach (string key in newDelegates.Keys)
            {
                if (SettingsDataSet.MyDelegates.FindByPrincipalID(newDelegates[key]) == null)
                {
                    SettingsDataSet.MyDelegates.AddMyDelegatesRow(newDelegates[key], 0, key, string.Empty, false);
                }
            }

            // remove removed
            newDelegates = SettingFormInstance.MyDelegates;
            // Removes rows whose name is no longer in the form's dictionary. Deleting an Added row
            // takes it out of Rows, so walking backwards keeps the remaining indexes valid. Rows
            // that are already Deleted are skipped because their fields can no longer be read.
            for (int i = SettingsDataSet.MyDelegates.Rows.Count - 1; i >= 0; i--)
            {
                if (SettingsDataSet.MyDelegates[i].RowState != DataRowState.Deleted && !newDelegates.ContainsKey(SettingsDataSet.MyDelegates[i].Name))
                {
                    SettingsDataSet.MyDelegates[i].Delete();
                }
            }
            #endregion

            // An ArgumentException from this assignment is swallowed, which leaves UseHTMLEditor
            // as it was.
            try
            {
                SettingsDataSet.UI[0].UseHTMLEditor = SettingFormInstance.HtmlFormat;
            }
            catch (ArgumentException)
            {
                ;
            }

            // Only when a UI row exists and either the language or the date format differs: the
            // user is told about the regional change, then both values are stored.
            if (SettingsDataSet.UI.Rows.Count > 0 && (!SettingsDataSet.UI[0].Language.Equals(SettingFormInstance.Language) || !SettingsDataSet.UI[0].DateFormat.Equals(SettingFormInstance.DateFormat)))
            {
                MessagesHandler.Instance.ShowMessage(Messages.Information.RegionalSettingsChanged);

                SettingsDataSet.UI[0].Language = SettingFormInstance.Language;
                SettingsDataSet.UI[0].DateFormat = SettingFormInstance.DateFormat;
            }
            // WorkOffline is set to true on every write, whatever the form's OfflineReady shows.
            SettingsDataSet.UserDetails[0].WorkOffline = true;

            // Runs only when an email notification row exists. The options are stored before the
            // address is checked, so they are already in the dataset when validation fails.
            if (SettingsDataSet.EmailNotification != null && SettingsDataSet.EmailNotification.Count > 0)
            {
                EmailNotificationOptionsEnum notification = SettingFormInstance.NotificationOptions;
                SettingsDataSet.EmailNotification[0].NotificationOptions = (int)notification;

                // An empty address is accepted and clears the notification address. A non-empty
                // address must pass EmailValidator.
                if (SettingFormInstance.EmailNotification.Length == 0 || EmailValidator.IsEmailValid(SettingFormInstance.EmailNotification))
                {
                    SettingsDataSet.EmailNotification[0].NotificatioEmailAddress = SettingFormInstance.EmailNotification;
                }
                else
                {
                    LocalizedMessageBox.Show(String.Format(Captions.ErrorInvalidEmailAddress, SettingFormInstance.EmailNotification),
                                                                 SettingFormInstance.Text, MessageBoxExButtons.OK, MessageBoxIcon.Hand);

                    // Returning false makes Save stop before SaveUserSettings, so nothing reaches
                    // the server.
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Updates all settings
        /// </summary>
        /// <returns></returns>
        private bool SaveUserSettings()
        {
            ConnectionHelper.EnsureClientConnected();
            // Takes a snapshot that keeps the current row states before the delegate rows are
            // touched below. This copy, not the live dataset, is what is sent to UpdateSettings.
            CSettingsDataSet changedSettings = SettingsDataSet.Copy() as CSettingsDataSet;
            List<string> delegatesToRemove = new List<string>();
            List<string> delegatesToAdd = new List<string>();

            try
            {
                #region collect changed delegates
                //Creates the collections of deleted and added rows
                DataRow[] rowsToArchive = SettingsDataSet.MyDelegates.Select("", "", DataViewRowState.Deleted);
                if (rowsToArchive != null)
                {
                    for (int i = 0; i < rowsToArchive.Length; i++)
                    {
                        CSettingsDataSet.MyDelegatesRow dataModifiedRow = rowsToArchive[i] as CSettingsDataSet.MyDelegatesRow;

                        dataModifiedRow.RejectChanges();

                        delegatesToRemove.Add(dataModifiedRow.Name);
                        dataModifiedRow.Delete();
                    }
                }
                #endregion

                #region collect added delegates
                // Rows still in Added state are the delegates inserted by WriteData since the last
                // AcceptChanges.
                DataRow[] rowsToAdd = SettingsDataSet.MyDelegates.Select("", "", DataViewRowState.Added);

                if (rowsToAdd != null)
                {
                    for (int i = 0; i < rowsToAdd.Length; i++)
                    {
                        CSettingsDataSet.MyDelegatesRow dataModifiedRow = rowsToAdd[i] as CSettingsDataSet.MyDelegatesRow;
                        delegatesToAdd.Add(dataModifiedRow.Name);
                    }
                }
                #endregion

                // For example, when delegateInfo holds a row with PrincipalID 42, the settings are
                // saved for 42; when delegateInfo is null they are saved for UserID.
                long principalId = delegateInfo != null ? (long)(delegateInfo.PrincipalID) : UserID;
                CSettingsDataSet dsResult = ClientProxy.Instance.DelegateAgentAPI.UpdateSettings(principalId, changedSettings);

                // Mails are sent only after UpdateSettings returns. If the update throws, the
                // catch is reached and no delegate is mailed.
                SendDelegateMailIfNedded(delegatesToRemove, false);
                SendDelegateMailIfNedded(delegatesToAdd, true);
                
                // Replaces the local data with the server's result. AcceptChanges resets every row
                // to Unchanged, so the next save finds no leftover Added or Deleted delegates.
                SettingsDataSet.Clear();
                SettingsDataSet.Merge(dsResult);
                SettingsDataSet.AcceptChanges();

                // Raised after the merge so listeners get the refreshed dataset.
                OnUserSettingsChanged();

                return true;
            }
            catch (Exception ex)
            {
                // Any failure is published, the live dataset's changes are rejected, and false is
                // returned. Save then rebinds the form.
                ExceptionHandler.Instance.Publish(ex);
                SettingsDataSet.RejectChanges();
                return false;
            }
        }

        /// <summary>
        /// Sends each delegate in the list a mail about the delegating
        /// </summary>
        /// <param name="delegatesList"></param> list of delegates
        /// <param name="add"></param>
        private void SendDelegateMailIfNedded(List<string> delegatesList, bool add)
        {
            // Does nothing when HostFolders is null. Otherwise each name is sent a delegate mail
            // in list order, and the add flag tells additions from removals.
            if (ABClient.API.HostFolders == null)
            {
                return;
            }

            foreach (string delegateName in delegatesList)
            {
                ABClient.API.HostFolders.SendDelegateMail(delegateName, add);    // send we are done mail
            }
        }


        /// <summary>
        /// Copies the dataset into the form, which is the reverse of WriteData. Reminder hours
        /// become days, for example 72 hours gives 3, and a reminder checkbox is ticked only when
        /// its day count is above 0.
        /// </summary>
        protected override void BindData()
        {
            // A TaskTemplate of 0 or less, including the -1 written by ClearTemplates, shows an
            // empty template name.
            string templateName = string.Empty;

            //no template
            if (SettingsDataSet.Documents[0].TaskTemplate > 0)
            {
                // set template name if not system
                templateName = TemplateManager.Instance.GetTemplateName(UserID, SettingsDataSet.Documents[0].TaskTemplate);
            }

            SettingFormInstance.DefaultTemplateTask = templateName;

            if (SettingsDataSet.Documents.Rows.Count == 0)
            {
                SettingsDataSet.Documents.NewDocumentsRow();
            }

            SettingFormInstance.AllowTaskRecipientsClose = SettingsDataSet.Documents[0].TaskOwnerCanClose;
            SettingFormInstance.AllowTaskRecipientsReject = SettingsDataSet.Documents[0].TaskOwnerCanReject;
            SettingFormInstance.AllowTaskRecipientsForward = SettingsDataSet.Documents[0].TaskOwnerCanForward;
            SettingFormInstance.AllowTaskRecipientsEditCC = SettingsDataSet.Documents[0].TaskOwnerCanEditCC;
            SettingFormInstance.AllowCopyParentSubject = !SettingsDataSet.Documents[0].TaskDontCopySubjectFromParent;

            SettingFormInstance.ReminderSelfTasksToMeDays = Convert.ToInt32(SettingsDataSet.Documents[0].ReminderSelfTasksToMeHours / 24);
            SettingFormInstance.ReminderRecipientDays = Convert.ToInt32(SettingsDataSet.Documents[0].ReminderRecipientHours / 24);
            SettingFormInstance.ReminderSelfTasksFromMeDays = Convert.ToInt32(SettingsDataSet.Documents[0].ReminderSelfTasksFromMeHours / 24);
            SettingFormInstance.IsReminderSelfTasksToMe = SettingFormInstance.ReminderSelfTasksToMeDays > 0;
            SettingFormInstance.IsReminderRecipient = SettingFormInstance.ReminderRecipientDays > 0;
            SettingFormInstance.IsReminderSelfTasksFromMe = SettingFormInstance.ReminderSelfTasksFromMeDays > 0;

            //gestiunea delegatilor
            Dictionary<string, long> delegates = new Dictionary<string, long>();
            // Names are dictionary keys, so two delegate rows with the same Name make Add throw.
            foreach (CSettingsDataSet.MyDelegatesRow rw in SettingsDataSet.MyDelegates)
            {
                delegates.Add(rw.Name, rw.PrincipalID);
            }
            SettingFormInstance.MyDelegates = delegates;

            Dictionary<string, long> delegatesof = new Dictionary<string, long>();
            foreach (CSettingsDataSet.DelegateOfRow rw in SettingsDataSet.DelegateOf)
            {
                delegatesof.Add(rw.Name, rw.PrincipalID);
            }
            SettingFormInstance.DelegatesOf = delegatesof;

            // Passes the delegate's name when a delegate's settings are shown, otherwise null.
            SettingFormInstance.SetDelegateNotifications((delegateInfo != null) ? delegateInfo.Name : null);
            
            SettingFormInstance.SetAddRemoveDelegatesButtonsStatus(UserID);

            // UI SETTINGS            
            if (SettingsDataSet.UI.Rows.Count > 0)
            {
                SettingFormInstance.Language = SettingsDataSet.UI[0].Language;
                string dateFormat = SettingsDataSet.UI[0].DateFormat;
                // An empty or null stored date format falls back to the full date-time pattern of
                // the current UI culture.
                if (String.IsNullOrEmpty(dateFormat))
                {
                    dateFormat = System.Threading.Thread.CurrentThread.CurrentUICulture.DateTimeFormat.FullDateTimePattern;
                }

                SettingFormInstance.DateFormat = dateFormat;

                // An ArgumentException while setting the HTML option is swallowed, and the form
                // keeps its current value.
                try
                {
                    SettingFormInstance.HtmlFormat = SettingsDataSet.UI[0].UseHTMLEditor;
                }
                catch (ArgumentException)
                {
                    ;
                }
            }

            SettingFormInstance.OfflineReady = SettingsDataSet.UserDetails[0].WorkOffline;

            if (SettingsDataSet.EmailNotification != null && SettingsDataSet.EmailNotification.Count > 0)
            {
                // Converts the notification row into the enum through NotificationOptionsHelper,
                // with false as the second argument, before handing it to the form.
                EmailNotificationOptionsEnum notificationOptions = NotificationOptionsHelper.ToNew(SettingsDataSet.EmailNotification[0], false);

                SettingFormInstance.NotificationOptions = notificationOptions;
                SettingFormInstance.EmailNotification = SettingsDataSet.EmailNotification[0].NotificatioEmailAddress;
            }
        }


        #region GUI Event Handlers

        protected override void RegisterEvents()
        {
            // The base registration runs first, then the form's four settings events are wired to
            // this controller.
            base.RegisterEvents();
            SettingFormInstance.ApplySettings += SettingFormInstance_ApplySettings;
            SettingFormInstance.AddDelegate += SettingFormInstance_AddDelegate;
            SettingFormInstance.BrowseTemplates += SettingFormInstance_BrowseTemplates;
            SettingFormInstance.ClearTemplates += SettingFormInstance_ClearTemplates;
        }

        protected override void Form_Closed(object sender, EventArgs e)
        {
            // The base close handling runs before the settings are fetched again through
            // GetUserSettings(false).
            base.Form_Closed(sender, e);
            // delegate can cause closing of the form without click on close button - unawered data
            ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(false);
        }

        // BEGIN added nonmodal dialog
        public void openNonModal()
        {
            // Both branches append the user's name to the title. A form that already exists is
            // only brought to the front; otherwise it is shown modeless and this call returns at
            // once.
            if (Form.Created)
            {
                Form.Text = Form.Text + " " + SettingsDataSet.UserDetails[0].Name;
                Form.BringToFront();
            }
            else
            {
                Form.Text = Form.Text + " " + SettingsDataSet.UserDetails[0].Name;

                Form.Show();
                Form.BringToFront();
            }
            
        }
        //End

        internal override void Open()
        {
            // ShowDialog blocks until the dialog closes, which ShowUserPreferences relies on to
            // keep delegateInfo set for the whole dialog.
            if (Form.Created)
            {
                Form.BringToFront();
            }
            else
            {
                Form.ShowDialog();
            }
        }

        /// <summary>
        /// open the template window
        /// </summary>
        private void SettingFormInstance_BrowseTemplates(object sender, EventArgs e)
        {
            OpenTemplateListView();
        }

        /// <summary>
        /// clears the templates
        /// </summary>
        private void SettingFormInstance_ClearTemplates(object sender, EventArgs e)
        {
            // Acts only when a template name is shown. It sets the task, decision and meeting
            // templates to -1, which BindData treats as no template.
            if (SettingFormInstance.DefaultTemplateTask != "")
            {
                MessagesHandler.Instance.ShowMessage(Messages.Information.TemplateSettingsChanged);

                SettingsDataSet.Documents[0].TaskTemplate = -1;
                SettingsDataSet.Documents[0].DecisionTemplate = -1;
                SettingsDataSet.Documents[0].MeetingTemplate = -1;

                SettingFormInstance.DefaultTemplateTask = String.Empty;
            }
        }

        /// <summary>
        /// opens the tree based template explorer to select the default template
        /// </summary>
        private void OpenTemplateListView()
        {
            //open the template selection 
            long templateID = TemplateManager.Instance.OpenManagerAsDialog(UserID, true, DocTypeEnum.Task);
            // A return value of -1 means no template was chosen, and nothing changes.
            if (templateID == -1) return;

            //only display the notification if changes are made
            if (SettingsDataSet.Documents[0].TaskTemplate != templateID)
            {
                // show message
                MessagesHandler.Instance.ShowMessage(Messages.Information.TemplateSettingsChanged);

                // One selection sets all three template kinds to the same id.
                SettingsDataSet.Documents[0].TaskTemplate = templateID;
                SettingsDataSet.Documents[0].DecisionTemplate = templateID;
                SettingsDataSet.Documents[0].MeetingTemplate = templateID;

                // get template name
                SettingFormInstance.DefaultTemplateTask = TemplateManager.Instance.GetTemplateName(UserID, templateID);
            }
        }

        // EVENTS HANDLER FOR FORM

        private void SettingFormInstance_AddDelegate(object sender, EventArgs e)
        {
            AddDelegates();
        }

        private void AddDelegates()
        {
            // Each successfully resolved pick is checked in order: a name already listed, an
            // account id of 0 or less, and the user's own id are each reported and skipped; any
            // other pick is added. Unresolved picks are skipped silently. The dataset changes only
            // when WriteData runs at save time.
            List<IResolvable> selectedUsers = UserResolverAgent.Instance.OpenGAL(Captions.Delegates, false);
            Dictionary<string, long> tmp = SettingFormInstance.MyDelegates;

            if (selectedUsers != null)
            {
                foreach (IResolvable onesel in selectedUsers)
                {
                    if (onesel.ResolvedSuccessfully)
                    {
                        if (tmp.ContainsKey(onesel.Name))
                        {
                            MessagesHandler.Instance.ShowInformation(Messages.Validations.AddExistingUserExists);
                        }
                        else
                        {
                            var id = ClientProxy.Instance.DelegateAgentAPI.GetUserAccountID(onesel.SMTPAddress);
                            if (id <= 0)
                            {
                                MessagesHandler.Instance.ShowInformation(Messages.Errors.NonSelraNiaUser);
                            }
                            else if (id == UserID)
                            {
                                MessagesHandler.Instance.ShowInformation(Messages.Validations.AddExistingUserSelf);
                            }
                            else
                            {
                                tmp.Add(onesel.Name, id);
                            }
                        }
                    }
                }

            }
            // The dictionary is written back even when the picker returned null, so the form
            // always receives the current list.
            SettingFormInstance.MyDelegates = tmp;
        }


        /// <summary>
        /// saves the settings
        /// </summary>
        private void SettingFormInstance_ApplySettings(object sender, EventArgs e)
        {
            // save the user settings but don't close the form
            Save();
        }

        private void OnUserSettingsChanged()
        {
            // Announces the modified settings dataset for UserID together with the current UI
            // culture.
            ABClient.OnItemChanged(new SelraNia.Client.Common.DataSetEventArgs(UserID, SettingsDataSet, 0, 0, SelraNia.Client.Common.DataSetEventArgs.DataSetOperation.Modified, null, System.Threading.Thread.CurrentThread.CurrentUICulture));
        }

        public static void ShowUserPreferences(CSettingsDataSet dsSettings, bool isDelegate)
        {
            // Chooses the principal for the base controller: the dataset's first UserDetails row
            // when showing a delegate's settings, otherwise the current account.
            delegateInfo = isDelegate ? dsSettings.UserDetails[0] : null;
            long principalId = delegateInfo != null ? (long)(delegateInfo.PrincipalID) : ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
            UserSettingsDialogController controller = new UserSettingsDialogController(new SettingsForm(), principalId);

            // Set again because the constructor cleared it, and SaveUserSettings and BindData read
            // it while the dialog is open.
            delegateInfo = isDelegate ? dsSettings.UserDetails[0] : null;
            controller.DataSource = dsSettings;
            controller.Open();
            // Cleared after the modal Open returns, so later controllers do not inherit it.
            delegateInfo = null;
        }

        //BEGIN added nonmodal
        public static void ShowUserPreferencesNonModal(CSettingsDataSet dsSettings)
        {
            // The principal id comes from the dataset's first UserDetails row.
            long principalID = dsSettings.UserDetails[0].PrincipalID != ClientProxy.Instance.DelegateAgentAPI.UserAccountId ? (long)(dsSettings.UserDetails[0].PrincipalID) : ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
            UserSettingsDialogController controller = new UserSettingsDialogController(new SettingsForm(), principalID);
            
            // Replaces the current account id that the constructor passed to the base. Because
            // delegateInfo stays null here, SaveUserSettings saves under this principal.
            controller.UserID = dsSettings.UserDetails[0].PrincipalID;
            
            controller.DataSource = dsSettings;
            // Shows the form modeless, so this method returns while the form is still open.
            controller.openNonModal();
        }
        //End 

        public override void Dispose()
        {
        }

        #endregion
    }
}
