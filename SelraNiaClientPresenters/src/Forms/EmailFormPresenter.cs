/*
 * Prepares a document dataset for sending by email and sends it. SetCurrentRights and
 * setCurrentAdmin add recipient and administrator rights to the working dataset. SendEmail
 * validates that a recipient exists and optionally records a mail activity. It then writes the
 * item-link header and rich comment into the description HTML and passes the dataset to the
 * proxy's send call. GetExitPointData returns the same working dataset, and the exit-point handler
 * is hooked on construction and unhooked in Dispose.
 */
namespace SelraNia.Client.Presenters.Forms
{
    #region Namespaces

    using System;
    using System.Collections.Generic;
    using SelraNia.Common;
    using SelraNia.Common.ClientDataSets;
    using SelraNia.Common.Entities;
    using SelraNia.Common.Helpers;
    using SelraNia.Common.Logging;
    using SelraNia.Common.SoapExtension;
    using SelraNia.Common.Types;
    using SelraNia.Common.Validation;
    using SelraNia.Client.Common.View;
    using SelraNia.Client.Logic.Helpers;
    using SelraNia.Client.Process.Proxy;
    using SelraNia.Client.Common.Interfaces.Managers;

    #endregion

    public class EmailFormPresenter : GenericPresenter, IDisposable
    {
        #region Fields

        private readonly IEmailView _view;
        private CDocDataSet _initialData;
        private CDocDataSet _data;

        #endregion
        #region Constructor

        public EmailFormPresenter(long userID, IEmailView view, CDocDataSet initialData, CDocDataSet data)
            : base(userID)
        {
            // All three arguments are required; a null throws before any event is hooked.
            ExceptionHelper.ThrowIfArgumentNull(view, "view");
            ExceptionHelper.ThrowIfArgumentNull(initialData, "initialData");
            ExceptionHelper.ThrowIfArgumentNull(data, "data");

            _view = view;
            _initialData = initialData;
            _data = data;

            RegisterEvents();
        }

        #endregion

        #region Properties
        public IEmailView View
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get { return _view; }
        }
        #endregion
        #region Private methods
        private void RegisterEvents()
        {
            View.OnExitPointCommand += OnExitPointCommand;
        }
        private void UnregisterEvents()
        {
            View.OnExitPointCommand -= OnExitPointCommand;
        }
        private void UpdatePreview(string header)
        {
            // Every HEADER marker comment is replaced with the header plus a line break, and HTML
            // without the marker is left unchanged. Example: header "A" turns the marker into
            // "A<br/>".
            _data.PrimaryDoc.DescriptionHTML = _data.PrimaryDoc.DescriptionHTML.Replace("<!--HEADER-->", header+"<br/>");
        }
        private void setInitiatorAsRecipent()
        {
            
            // The document's sender is looked up first; the owner is used only when the sender has
            // no Users row.
            CDocDataSet.UsersRow UserRow = _data.Users.FindByPrincipalID(_data.PrimaryDoc.FromUser);
            
            if (UserRow == null)
            {
                CDocDataSet.UsersRow ownerRow = _data.GetOwnerRow();

                if (ownerRow == null)
                {
                    // no owner and no from
                    Log.ClientLog.Error("Error occure on 'SendEMail'. Owner row does not exist");

                    // With neither a sender nor an owner, the method stops after logging and adds
                    // no recipient right, so Validate can then fail if no other recipient exists.
                    return;
                }
                else
                {
                    // The owner's id, name, type, job title, department and email are copied into
                    // a new Users row, so the right below goes to the owner.
                    UserRow=_data.Users.AddUsersRow(ownerRow.PrincipalID, 0, ownerRow.PrincipalName, ownerRow.PrincipalType, ownerRow.JobTitle, ownerRow.Department, ownerRow.Email);
                }
            }
            // The right is added only when missing, so calling this more than once does not create
            // duplicate recipient rights.
            if (_data.Rights.FindByPrincipalIDRight(UserRow.PrincipalID, (int)DocRightsEnum.RECIPIENT)== null)
                _data.Rights.AddRightsRow(UserRow, (int)DocRightsEnum.RECIPIENT, 1, 0, DateTime.Now, Entity.NULL_DATE);
        }
        #endregion
        #region Public methods
        public void AddActivity(bool saveActivity, string text, string richText)
        {
            try
            {
                Log.ClientLog.Debug(string.Format("Adding activity: '{0}'.", text));
                // With saveActivity false nothing is added; only the debug line is logged.
                if (saveActivity)
                {
                    EntityFormActionsHelper.Instance.AddActivity(UserID, _data, text, richText);
                    if (_data.Activities.Count > 0)
                    {
                        // EMails always have -1 as TStamp for having 10 ms interval
                        _data.Activities[0].TStamp = -1;
                        // Only the row at index 0 is changed, and an empty table is left
                        // unstamped.
                        _data.Activities[0].ActivityType = (int)ActivityTypeEnum.SystemTaskMail;
                    }
                }
            }
            catch (Exception exc)
            {
                // Failures are logged and swallowed, so SendEmail goes on to send even when the
                // activity could not be added.
                Log.ClientLog.Error("Failed to add activity. userID= "+ UserID+ "DocId = "+ _data.PrimaryDoc.DocID,exc);
            }
        }
        public void SendEmail(bool saveActivity, ProgressNotifierDetails callback)
        {
            // When the preview is editable, the comment is left out of both the activity and the
            // preview.
            string activityText = _view.AllowEditPreview ? string.Empty : _view.Comment;
            string activityRichText = _view.AllowEditPreview ? string.Empty : _view.RichComment;
            string header = _view.ShowItemLink ? MessageHelper.CreateRegularEmailHeader(-1, _data.PrimaryDoc.DocID) : string.Empty;

            // Validation runs before the activity and header are added, so a missing recipient
            // throws ValidationException with _data untouched.
            Validate();

            // Prepare the request to correct action      
            SendEmailOptions sendEmailAction = SendEmailOptions.None;
            if (saveActivity)
            {
                sendEmailAction |= SendEmailOptions.CreateActivity;
            }
            AddActivity(saveActivity, activityText, activityRichText);
            // Example: header "H" and rich text "R" give "H<br/>R", which UpdatePreview stores as
            // "H<br/>R<br/>". Rich text alone gives "R<br/>", and with both empty the description
            // stays as it is.
            if (activityRichText != String.Empty || header != string.Empty)
            {
                if (header != string.Empty && activityRichText != string.Empty)
                {
                    header += "<br/>";
                }
                header += activityRichText;
                UpdatePreview(header);
            }
                      // Performs the action in process proxy
            ClientProxy.Instance.EntityAPI.SendItemByEmailAsync(
                                    UserID,
                                    new CDocDataSet[] { _data },
                                    new SendEmailOptions[] { sendEmailAction },
                                    callback);
        }
        public void Validate()
        {
            
            if (!ValidationHelper.ValidateUsersWithRightExist(_data.Rights, DocRightsEnum.RECIPIENT))
            {
                // The error list carries only MissingUsers_Send, and the warnings list stays
                // empty.
                List<ValidationError> errors = new List<ValidationError>();
                List<ValidationWarning> warnings = new List<ValidationWarning>();

                errors.Add(ValidationError.MissingUsers_Send);

                throw new ValidationException(errors, warnings);
            }
        }
        public void SetCurrentRights(MailDistribution distribution)
        {
            // FromDatabase drops all existing rights, so the initiator becomes the only recipient.
            // Any other distribution keeps the current rights and adds the initiator if missing.
            if (distribution == MailDistribution.FromDatabase)
                _data.Rights.Clear();
            setInitiatorAsRecipent();
                
        }
        public void setCurrentAdmin()
        {
            // add the current admin
            long adminUserID = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
            // The administrator is the account the delegate agent reports, which can differ from
            // the presenter's user.
            CDocDataSet.UsersRow adminUserRow = _data.Users.FindByPrincipalID(adminUserID);
        
            if (adminUserRow == null)
            {
                // A missing user gets a new row with the id plus the name and email returned by
                // the proxy lookups.
                adminUserRow = _data.Users.NewUsersRow();
                adminUserRow.PrincipalID  = adminUserID;
                adminUserRow.PrincipalName = ClientProxy.Instance.DelegateAgentAPI.GetUserName(adminUserID);
                adminUserRow.Email = ClientProxy.Instance.DelegateAgentAPI.GetUserEmail(adminUserID);
                _data.Users.AddUsersRow(adminUserRow);
            }

            if ((_data.Rights.FindByPrincipalIDRight(adminUserID, (int)DocRightsEnum.ADMINISTRATOR)) == null)
            {
                // This check only picks the log message; the administrator right is added in
                // either case.
                if (adminUserRow.IsNull("PrincipalID"))
                {
                    Log.ClientLog.Warn(string.Format("Adding admin right has failed due to unrecognized logged in user"));
                }
                else
                {
                    Log.ClientLog.Info(
                        string.Format(
                            "Adding admin right to user {0} with id {1}",
                            adminUserRow.PrincipalName,
                            adminUserRow.PrincipalID));
                }

                _data.Rights.AddRightsRow(
                    adminUserRow,
                    (int)DocRightsEnum.ADMINISTRATOR,
                    1,
                    0,
                    DateTime.Now,
                    Entity.NULL_DATE);
            }

            // When the presenter's user is not that account, it is made administrator as well, but
            // only if it already has a Users row. No row is created for it.
            if (adminUserID != _userID)
            {
                CDocDataSet.UsersRow actualAdminUserRow = _data.Users.FindByPrincipalID(_userID);
                if (actualAdminUserRow != null)
                {
                    if ((_data.Rights.FindByPrincipalIDRight(_userID, (int)DocRightsEnum.ADMINISTRATOR)) == null)
                    {
                        if (actualAdminUserRow.IsNull("PrincipalID"))
                        {
                            Log.ClientLog.Warn(string.Format("Adding admin right has failed due to UserID null"));
                        }
                        else
                        {
                            Log.ClientLog.Info(
                                string.Format(
                                    "Adding admin right to user {0} with id {1}",
                                    actualAdminUserRow.PrincipalName,
                                    actualAdminUserRow.PrincipalID));
                        }

                        _data.Rights.AddRightsRow(
                            actualAdminUserRow,
                            (int)DocRightsEnum.ADMINISTRATOR,
                            1,
                            0,
                            DateTime.Now,
                            Entity.NULL_DATE);
                    }
                }
            }
        }
        #endregion
        protected override CDocDataSet GetExitPointData()
        {
            // Returns the working dataset with the rights, activity and preview changes made
            // above.
            return _data;
        }

        public void Dispose()
        {
            UnregisterEvents();
        }
    }
}
