/*
 * Supplies the server login credentials from three sources in turn: a cached ABCredentials in a
 * static field, a generic credential stored under TargetName, and finally a login dialog. The
 * static cache is shared by every instance and can be read or replaced through SavedCredential.
 * The last typed user name is kept per instance. DeleteStoredCredentials clears both the cache and
 * the stored entry, so the next GetCredentials call has to prompt or return null.
 */
using SelraNia.Client.Common.IPC;
using System;
using System.Security;
using System.Windows.Forms;
using Kerr;
using SelraNia.Common.Logging;
using SelraNia.Client.Web.Properties;

namespace SelraNia.Client.Web
{
    public class SystemCredentialProvider : ICredentialProvider
    {
        /// <summary>
        /// Key under which the credential is checked, loaded, saved and deleted. The dialog also
        /// strips this text plus a backslash from the front of a typed user name.
        /// </summary>
        private const string TargetName = "SelraNiaServerCredentials";

        private string m_LastEnteredUserName = string.Empty;

        /// <summary>
        /// Static, so one cached credential serves all instances. GetCredentials overwrites it on
        /// every call that misses the cache, even with null.
        /// </summary>
        private static ABCredentials m_Credential;

        public static ABCredentials SavedCredential
        {
            get { return m_Credential; }
            set { m_Credential = value; }
        }

        /// <summary>
        /// The cache is returned only while it reports CredentialsExists. Otherwise a stored entry
        /// wins over the dialog. With no stored entry and promptCred false, both the result and the
        /// new cache are null. A cancelled dialog's result is cached too.
        /// </summary>
        public ABCredentials GetCredentials(bool promptCred)
        {
            if (m_Credential != null && m_Credential.CredentialsExists)
                return m_Credential;

            ABCredentials result = new ABCredentials(null);
            if (Kerr.Credential.Exists(TargetName, CredentialType.Generic))
            {
                Credential cred = new Credential(TargetName, CredentialType.Generic);

                cred.Load();
                result = new ABCredentials(cred);

            }
            else if (promptCred)
            {
                result = PromptCredentials();
            }
            else
                result = null;

            m_Credential = result;
            return result;
        }

        /// <summary>
        /// deletes the current credentials
        /// </summary>
        public void DeleteStoredCredentials()
        {

            // The cache is emptied before the store is touched, so it is cleared even if the check
            // or delete throws. Such errors are only logged.
            try
            {
                m_Credential = null;
                if (Kerr.Credential.Exists(TargetName, CredentialType.Generic))
                {
                    Kerr.Credential.Delete(TargetName, CredentialType.Generic);
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Shows the login dialog up to 10 times. Its owner is an open ConnectionStatusDialog form
        /// if there is one, otherwise a hidden helper form. It stops at the first OK with a
        /// non-empty password, or on cancel, which yields an ABCredentials built with the abort
        /// flag.
        /// </summary>
        private ABCredentials PromptCredentials()
        {
            ABCredentials result = null;
            Form tempForm = null;
            bool shownTempForm = false;

            try
            {

                foreach (Form frm in Application.OpenForms)
                {
                    if (frm.Name == "ConnectionStatusDialog")
                    {
                        tempForm = frm;//message was sent from splash screen, Don't need to create a temporary form
                        break;
                    }
                }

                if (tempForm == null)
                {

                    // The helper form is zero-sized. Show followed by Hide gives it a window
                    // handle that can own the dialog without the form being seen.
                    tempForm = new Form();
                    tempForm.TopMost = true;//so it's on top of the splash screen                
                    tempForm.ShowInTaskbar = false;
                    tempForm.Size = new System.Drawing.Size(0, 0);
                    tempForm.ShowIcon = false;
                    tempForm.MaximizeBox = false;
                    tempForm.MinimizeBox = false;
                    tempForm.ControlBox = false;
                    tempForm.Text = "";
                    tempForm.Visible = false;
                    tempForm.Show();
                    tempForm.Hide();
                    tempForm.TopMost = true;//so it's on top of the splash screen                
                    tempForm.BringToFront();
                    shownTempForm = true;
                }


                WindowHandleWrapper hwrap = null;
                if (tempForm != null)
                    hwrap = new WindowHandleWrapper(tempForm.Handle);


                bool Abort = false;

                int repeatCount = 10;
                // With a start of 10, repeatCount-- > 0 allows exactly 10 passes (counter values
                // 10 down to 1). An OK with an empty password uses one pass, so ten such answers
                // end the loop with result still null.
                while (result == null && !Abort && repeatCount-- > 0)
                {
                    using (PromptForCredential promptCred = new PromptForCredential())
                    {

                        promptCred.TargetName = TargetName;
                        promptCred.Title = @"Login to SelraNia";
                        promptCred.Message = @"Please provide login information for the SelraNia server";
                        promptCred.SaveChecked = true;
                        promptCred.UserName = m_LastEnteredUserName;
                        promptCred.Banner = Properties.Resource.LoginBanner;
                        promptCred.CompleteUserName = true;
                        promptCred.AlwaysShowUI = true;
                        // DoNotPersist stops the dialog from saving on its own; saving happens
                        // below, and only when the save box is ticked.
                        promptCred.DoNotPersist = true;
                        promptCred.GenericCredentials = true; ;
                        promptCred.ShowSaveCheckBox = true;


                        DialogResult credResult = promptCred.ShowDialog(hwrap);
                        if (credResult == DialogResult.OK)
                        {
                            string dummyDomain = "SelraNiaServerCredentials\\";
                            if (promptCred.UserName.StartsWith(dummyDomain))
                                promptCred.UserName = promptCred.UserName.Remove(0, dummyDomain.Length);

                            m_LastEnteredUserName = promptCred.UserName;

                            // The user name was remembered just above, so a retry after an empty
                            // password shows it again.
                            if (promptCred.Password == null || promptCred.Password.Length == 0)
                                continue;

                            // Built with session persistence. Switching to LocalMachine and
                            // calling Save turns it into the stored entry that GetCredentials
                            // loads on later calls.
                            Kerr.Credential cred = new Credential(TargetName, CredentialType.Generic, promptCred.UserName,
                                                           promptCred.Password,
                                                           CredentialPersistence.Session, "SelraNia Credential");
                            if (promptCred.SaveChecked==true)
                            {
                                cred.Persistence = CredentialPersistence.LocalMachine;
                                cred.Save();
                            }

                            result = new ABCredentials(cred);
                        }
                        else
                        {
                            Abort = true;
                            result = new ABCredentials(null, Abort);
                        }

                    }

                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error(ex.Message, ex);
            }
            shownTempForm = false; 
            if (tempForm != null && shownTempForm)
            {
                tempForm.Close();
            }
            return result;
        }

    }
}
