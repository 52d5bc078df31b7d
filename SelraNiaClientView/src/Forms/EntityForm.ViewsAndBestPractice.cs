/*
 * Handles how the entity form switches views, validates before saving, prints, and runs
 * best-practice action links. Each view change contracts panels and sets a logical mode across the
 * control tree, walking children recursively. It then refreshes ribbons and spell checking through
 * HandleChildControlsRibbons and HandleChildControlsSpellCheck. EndEditAndValidate commits pending
 * edits and fills default answers for response fields. It then runs the helper's validation, the
 * recurrence checks and every loaded item-validator exit point, and their combined outcome decides
 * whether the save may continue. Print details builds its preview file on a background thread
 * while a loader label covers the description panel, and best-practice links read the first
 * template action parameter to choose what to do.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using SelraNia.Client.Common.ExitPoints;
using SelraNia.Client.Common.View;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.View.Controls;
using SelraNia.Client.View.CustomFieldsControls;
using SelraNia.Client.View.Dialogs;
using SelraNia.Common;
using SelraNia.Common.BestPractice;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.ExitPoints;
using SelraNia.Common.Logging;
using SelraNia.Common.Validation;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Shared.Resources;
using Janus.Windows.UI.Dock;
using SelraNia.Common.Types;



namespace SelraNia.Client.View.Forms
{

    /// <summary>
    /// View of entity's form.
    /// Basically the view all of the entities behaviors:<br/>
    /// Document, ActionDoc and QuickDoc.
    /// The same form is used for all of the entities to prevent
    /// user's confusion while jumping between clone-like forms.
    /// </summary>
    public partial class EntityForm : BaseForm, IEntityFormView
    {
        #region        event triggers

        /// <summary>
        /// Raises OpenConaintingFolder only when a handler is attached; with no subscriber the call
        /// does nothing.
        /// </summary>
        private void OnOpenContainingFolder()
        {
            if (OpenConaintingFolder != null)
                OpenConaintingFolder(this, EventArgs.Empty);
        }

        #region Responses


        /// <summary>
        /// The respond editor panel is contracted first, then every control is switched to
        /// Responses mode, and only after that are the ribbon button and panel layout updated.
        /// </summary>
        private void OnResponsesClick()
        {
            ContractRespondEditorPanel();

            ChangeView(Controls, EntityLogicalMode.Responses);
            CheckResponsesView();

        }

        private void CheckResponsesView()
        {
            // ===================================================
            // Set the visible state of some common entity ribbon buttons
            // ===================================================            
            btnResponsesView.Checked = true;

            // encapsulate UI controls modified in the following operations within "suspend" primitives                  
            uiPanelManager1.SuspendPanelLayout();
            // Any exception from the view switch is logged with the user and document IDs and
            // swallowed, so clicking Responses never throws. The finally block always resumes the
            // layout suspended above; without it the panel manager would stay suspended.
            try
            {
                ResponsesView();                
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to open item in responses state userID =" + userID + "docId = " + data.PrimaryDoc.DocID, ex);                
            }
            finally
            {
                // resume the layout of UI controls
                uiPanelManager1.ResumePanelLayout();                
            }
        }

        /// <summary>
        /// This parameterless overload does not walk the control tree. It closes the
        /// sub-items/attachments panel and refreshes child ribbons and spell checking; the
        /// per-control switch happens in ChangeView.
        /// </summary>
        private void ResponsesView()
        {
            // show view specific controls                    
            ((UIPanelBase)uiPanelGroupSubItemsAttachments).Closed = true;
            HandleChildControlsRibbons(Controls);
            HandleChildControlsSpellCheck(Controls);
        }

        /// <summary>
        /// Depth-first walk: a control implementing IViewable is switched to its responses view
        /// before its own children are visited.
        /// </summary>
        private void ResponsesView(ICollection controls)
        {
            // The collection is copied to an array first, so a control that adds or removes
            // children while switching does not break the enumeration.
            Control[] temp = new Control[controls.Count];
            controls.CopyTo(temp, 0);

            foreach (Control c in temp)
            {
                if (c is IViewable)
                {
                    ((IViewable)c).ResponsesView();
                }
                ResponsesView(c.Controls);
            }

        }

        /// <summary>
        /// Deletes the comment in RespondEditorControl
        /// </summary>
        private void delComment()
        {
            // The respond editor panel is created lazily for non-draft views, so it may still be
            // null here.
            if (respondEditorPanel1 != null)
                respondEditorPanel1.RespondEditorText = string.Empty;
        }

        /// <summary>
        /// Shows the comment (which is stored under activityRow.Description 
        /// under responses view
        /// </summary>
        private void DisplayComment()
        {
            // Only the last activity row matters. For example, with three activities whose last
            // row is Added, that row's Description is shown; if the last row is Modified or
            // Unchanged, nothing is shown.
            bool showComment = false;

            if (data.Activities.Rows.Count > 0)
            {
                CDocDataSet.ActivitiesRow activityRow =
                    (data.Activities.Rows[data.Activities.Rows.Count - 1]) as CDocDataSet.ActivitiesRow;
                if (activityRow != null)
                {
                    // Added means the row has not yet been accepted into the data set, so it is
                    // the activity produced in this editing pass.
                    if (activityRow.RowState == DataRowState.Added)
                        showComment = true;
                    else if (activityRow.RowState == DataRowState.Modified)
                        showComment = false; // there is no clear way to determine the source of modification
                }
            }

            // The last row is cast directly here, which is safe because showComment can only be
            // true after the same row passed the "as" check above.
            if ((respondEditorPanel1 != null) && showComment)
                respondEditorPanel1.RespondEditorText = ((CDocDataSet.ActivitiesRow)(data.Activities.Rows[data.Activities.Rows.Count - 1])).Description;
        }
        #endregion

        #endregion

        #region        event handlers

        /// <summary>
        /// Ends editing and validates the item.
        /// </summary>
        private bool EndEditAndValidate()
        {
            // _showOnlyStatus becomes true when streaming is disabled in the network settings or
            // when the item has no embedded attachments; validation then runs in Runtime mode.
            _showOnlyStatus = !ClientProxy.Instance.ABSettings.Network.EnableStreaming || !data.HasEmbeddedAttachments(false);
            return EndEditAndValidate(ValidatorType.Runtime);

        }

        private bool EndEditAndValidate(ValidatorType validatorType)
        {
            #region sof  resolve captions ...

            // Captions across the whole control tree are resolved before editing ends, so the
            // values pushed into data below are the resolved ones.
            Resolve(Controls);

            #endregion

            // Bound controls are committed and the base save runs before defaults, comments and
            // validation read data; doing this in another order would validate stale values.
            EndEdit(EndEditMode.SaveChanges, true);
            base.SaveChanges();
            //Set default values of unset check response fields
            foreach (CDocDataSet.CustomFieldsRow customFieldsRow in data.GetResponseFieldsById(userID, m_template))
            {
                // Only this user's boolean response fields that are still null get a default;
                // fields with a value or of another type are left alone.
                if (customFieldsRow.FieldDataType == (int)FieldDataTypeEnum.BOOL && customFieldsRow.IsIntValueNull())
                {
                    // Template defaults for response fields are stored with FieldID = -1 and keyed
                    // by CustomFieldID. For template 12 and field 7 the filter is "TemplateID = 12
                    // AND FieldID = -1 AND CustomFieldID = 7".
                    string responsesWhereClause = string.Format("TemplateID = {0} AND FieldID = -1 AND CustomFieldID = {1}",
                                                                m_template.Template[0].TemplateID, customFieldsRow.FieldID);
                    DataRow[] responsesDefaultRow = m_template.FieldsDefaults.Select(responsesWhereClause);
                    // With no matching default the field stays null. Only the first match is used,
                    // and its trimmed value "1" gives 1 while any other text gives 0.
                    if (responsesDefaultRow.Length > 0)
                        customFieldsRow.IntValue = ((CTemplateDataset.FieldsDefaultsRow)responsesDefaultRow[0]).Value.Trim() == "1" ? 1 : 0;
                }
            }

            DisplayComment();

            if (IsRecurrentTask)
            {
                // For recurrent tasks a due date earlier than the start date is raised to the
                // start date before validation sees it.
                if (data.PrimaryDoc.DueDate < data.PrimaryDoc.StartDate)
                    data.PrimaryDoc.DueDate = data.PrimaryDoc.StartDate;
            }

            try
            {
                EntityFormActionsHelper.Instance.Validate(userID, data, validatorType, m_template);
            }
            catch (CDocValidationFailureException valEx)
            {
                // On validation failure every Added activity row is removed, so the failed attempt
                // leaves no new activity rows in data. Rows are collected first because removing
                // them while enumerating Rows would invalidate the enumerator.
                List<DataRow> addedActivities = new List<DataRow>();
                foreach (DataRow item in data.Activities.Rows)
                {
                    if (item.RowState == DataRowState.Added)
                        addedActivities.Add(item);
                }
                foreach (DataRow item in addedActivities)
                {
                    data.Activities.Rows.Remove(item);
                }

                // Rethrown to the caller, so the recurrence checks, exit points and
                // RemoveUnRelatedUsers are all skipped on failure.
                throw valEx;
            }

            // result collects the recurrence checks; exit points can still veto the save
            // independently in the final return.
            bool result = true;

            #region If update was caused by recurrence then validate recurrence fields

            if (IsRecurrentTask)
            {
                // recurrencePanel is created by CreateRecurrencePanel for recurrent tasks in edit
                // mode.
                result = recurrencePanel.Validate();
                //show warning about remind me duration > recurrent duration
                long timelineValue = presenter.HasTimeline ? presenter.ItemDuration : -1;
                // A duration of -1 (no timeline) skips the check. With ItemDuration 60 and
                // RemindMeDuration 120 the warning is shown; with 120 and 60 it is not.
                if (timelineValue >= 0 && timelineValue < data.RemindMeDuration)
                {
                    List<ValidationError> errors = new List<ValidationError>();
                    List<ValidationWarning> warnings = new List<ValidationWarning>();
                    warnings.Add(ValidationWarning.RemindMeSmallerThanTimelineRecurrent);
                    try
                    {
                        // The warning is wrapped in a ValidationException carrying no errors. If
                        // displaying it throws any exception, result becomes false and the save is
                        // refused.
                        EntityFormActionsHelper.Instance.DisplayValidationExceptionWarnings(data.PrimaryDoc.Subject, new ValidationException(errors, warnings));
                    }
                    catch (System.Exception)
                    {
                        result = false;
                    }
                }
            }

            #endregion


            // Exit points run only after internal validation succeeded and receive the form's
            // window handle.
            IExitPointResult<DataSet> validationResult = CallExitPoint(this.Handle);

            // Modified means a validator changed data, which is passed by ref, so the view and
            // grids are refreshed from the data set.
            if (validationResult.Status == ExitPointStatus.Modified)
            {
                //Refresh the dataview from the dataset & refresh grid content.
                OnAfterExitPoint();
            }

            // Unrelated users are removed whatever the exit point status or recurrence result.
            EntityFormActionsHelper.Instance.RemoveUnRelatedUsers(data);

            // Returns false if the combined exit point status is Canceled or any recurrence check
            // failed; Accepted and Modified both allow the save.
            return (validationResult.Status != ExitPointStatus.Canceled) && result ;
        }

        protected IExitPointResult<DataSet> CallExitPoint(IntPtr handle)
        {
            // The stopwatch times only the loop over validators, and the total is traced once at
            // the end.
            Stopwatch stopWatch = new Stopwatch();
            var exitPoints = ExitPointsManager.Instance.LoadModules<IItemValidatorEvents>();
            // The context is built with userID for both of its arguments.
            ExitPointContext ctx = ExitPointsAssistant.CreateContext(userID, userID);            

            stopWatch.Start();

            IExitPointResult<DataSet> validationResult = null;

            foreach (var exitPoint in exitPoints)
            {
                IExitPointResult<DataSet> tempResult = null;
                try
                {
                    // data is passed by ref, so a validator can replace the form's data set
                    // outright.
                    tempResult = exitPoint.Instance.Validate(handle, ctx, ref data);
                }
                catch (System.Exception ex)
                {
                    // A validator that throws is reported and skipped; its outcome never affects
                    // the combined status.
                    ExitPointsAssistant.HadleExitPointError(exitPoint, ex);
                    continue;
                }

                ExitPointsAssistant.TraceExitPointResult(exitPoint, tempResult);

                // Once a Canceled result is stored it is kept; otherwise the latest non-null
                // result replaces the stored one. Accepted, Canceled, Modified gives Canceled;
                // Modified then Accepted gives Accepted.
                if (validationResult == null || validationResult.Status != ExitPointStatus.Canceled)
                    if (tempResult != null)
                        validationResult = tempResult;

            }

            stopWatch.Stop();
            ExitPointsAssistant.TraceExitPointTiming<IItemValidatorEvents>(exitPoints, stopWatch.ElapsedMilliseconds);

            // With no validators, or when none returned a result, an Accepted result is returned
            // so the save proceeds.
            return validationResult ?? (new EmailEventResult(ExitPointStatus.Accepted, string.Empty, null));
        }

        /// <summary>
        /// Clicks the Add Users ribbon.
        /// </summary>
        private void OnAddUsersClick()
        {
            // Remembering AddUsersView lets OnNormalView return to this view instead of the plain
            // details view.
            lastDetailsViewType = EntityLogicalMode.AddUsersView;

            ContractExpandablePanels();

            // Switches every IActionDocAddUsersView control in the tree before the ribbons are
            // refreshed and the ribbon buttons are set.
            AddUsers(Controls);

            HandleChildControlsRibbons(Controls);
            HandleChildControlsSpellCheck(Controls);
            SetRibbonButtons();
        }

        private void AddUsers(Control.ControlCollection controls)
        {
            // The collection is copied to an array first, so children changing during the switch
            // do not break the loop; the walk is depth-first like the responses walk.
            Control[] temp = new Control[controls.Count];
            controls.CopyTo(temp, 0);

            foreach (Control c in temp)
            {
                if (c is IActionDocAddUsersView)
                    ((IActionDocAddUsersView)c).ActionDocAddUsersView();

                AddUsers(c.Controls);
            }
        }

        /// <summary>
        /// Clicks the Carry Forward ribbon.
        /// </summary>
        private void OnCarryForwardClick()
        {
            // Carry forward applies only to quick docs; any other item type gets an error message
            // instead.
            if (data.IsQuickDoc())
            {
                // Pending changes are checked before the subscriber test, so the check runs even
                // when no handler is attached. The event is raised only when both pass.
                var canContinue = CheckChangesBeforeAction();
                
                if (CarryForward != null && canContinue)
                    CarryForward(this, EventArgs.Empty);
            }
            else
                LocalizedMessageBox.Show(Properties.Resources.CarryForwardActionDoc, Captions.SelraNia, MessageBoxExButtons.OK, MessageBoxIcon.Error);

        }

        protected void addLoaderImage()
        {
            // Each call adds a new label to descriptionPanel1 and replaces the LoaderImage field.
            // The label is sized to the panel and brought to front so it covers the panel.
            LoaderImage = new Label();
            LoaderImage.Visible = true;
            descriptionPanel1.Controls.Add(LoaderImage);
            LoaderImage.BackColor = SystemColors.ButtonHighlight;
            LoaderImage.Name = "LoaderImage";
            LoaderImage.BringToFront();
            LoaderImage.Image = Client.Resources.Graphics.ImagesByContext.Pictures.Loader;
            LoaderImage.Height = descriptionPanel1.Height;
            LoaderImage.Width = descriptionPanel1.Width;
        }


        /// <summary>
        /// Clicks the Print ribbon.
        /// </summary>
        protected virtual void OnPrint()
        {

            // In AddUsersView and View modes printing is delegated to Print event subscribers;
            // other modes print the description panel in the current logical mode.
            if ((LogicalMode == EntityLogicalMode.AddUsersView || LogicalMode == EntityLogicalMode.View))
            {
                if (Print != null)
                    Print(this, EventArgs.Empty);
                return;
            }

            if (descriptionPanel1 != null)
            {
                descriptionPanel1.PrintView(LogicalMode);
            }
        }

        /// <summary>
        /// Runs on the worker thread started by OnPrintDetails, so every touch of the label goes
        /// through Invoke or BeginInvoke.
        /// </summary>
        private void BeginGetPreviewFile()
        {
            try
            {
                // Invoke is synchronous, so the loader is visible before the slow preview file
                // generation starts.
                Invoke((MethodInvoker)delegate { LoaderImage.Visible = true; });

                // Only the preview file generation runs on this worker thread; printing itself is
                // marshalled back to the UI thread by EndGetPreviewFile.
                string file = presenter.GetPreviewFile();
                EndGetPreviewFile(file);

            }
            catch (System.Exception)
            {
                try
                {
                    // On failure the loader is hidden asynchronously. BeginInvoke throws
                    // InvalidOperationException when the form has no window handle, for example
                    // after closing, and that case is ignored.
                    BeginInvoke((MethodInvoker)delegate { LoaderImage.Visible = false; });
                }
                catch (InvalidOperationException)
                {
                }
            }

        }

        /// <summary>
        /// Delegate type used to marshal EndGetPreviewFile back onto the UI thread with its file
        /// argument.
        /// </summary>
        private delegate void StringDelagate(string file);

        private void EndGetPreviewFile(string file)
        {
            try
            {
                // When called from the worker, the method re-invokes itself on the UI thread with
                // the same file. That second pass prints and hides the loader.
                if (InvokeRequired)
                {
                    Invoke(new StringDelagate(EndGetPreviewFile), new object[] { file });
                }
                else
                {
                    presenter.PrintDetails(file);
                    LoaderImage.Visible = false;
                }
            }
            catch (System.Exception)
            {
                LoaderImage.Visible = false;
            }
        }

        /// <summary>
        /// Clicks the Print Details ribbon.
        /// </summary>
        private void OnPrintDetails()
        {
            if (presenter != null)
            {
                addLoaderImage();

                // The worker is set to STA and copies the caller's culture and UI culture, so
                // preview text is built in the same language. Being a background thread, it does
                // not keep the process alive on exit.
                Thread thrd = new Thread(BeginGetPreviewFile);
                thrd.SetApartmentState(ApartmentState.STA);
                thrd.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                thrd.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                thrd.Priority = ThreadPriority.AboveNormal;
                thrd.IsBackground = true;
                thrd.Start();

            }
        }

        /// <summary>
        /// Clicks the Print Options ribbon.
        /// </summary>
        private void OnPrintOptions()
        {
            PrintOptionsDialog dialog = new PrintOptionsDialog(data);
            DialogResult res = dialog.ShowDialog();
            // Print options are marked dirty however the dialog closed; printing follows only when
            // the dialog returns Yes.
            presenter.printOptionsDirty = true;
            if (res == DialogResult.Yes)
                OnPrintDetails();
        }

        /// <summary>
        /// Clicks the Print Preview ribbon.
        /// </summary>
        private void OnPrintPreview()
        {
            // Unlike print details, the preview is built synchronously on the UI thread. The
            // finally hides the loader even if GetPreviewFile throws, and the exception then skips
            // ShowPrintPreview.
            if (presenter != null)
            {
                string file = null;
                addLoaderImage();
                LoaderImage.Visible = true;
                try
                {
                    file = presenter.GetPreviewFile();
                }
                finally
                {
                    LoaderImage.Visible = false;
                }
                presenter.ShowPrintPreview(file);
            }
        }
        private void OnBestPracticeActionLinkClick(BestPracticeActionDetails details)
        {
            // Action types not listed here fall to the default branch and are ignored.
            switch (details.ActionType)
            {
                case BestPracticeActionType.Complete:
                    CompleteActionClick();
                    break;
                case BestPracticeActionType.Decline:
                    DeclineActionClick();
                    break;
                case BestPracticeActionType.Forward:
                    ForwardActionClick();
                    break;
                case BestPracticeActionType.Respond:
                    RespondActionClick(details);
                    break;
                case BestPracticeActionType.SubActionDocument:
                    SubActionDocActionClick(details);
                    break;
                case BestPracticeActionType.SubActionMail:
                    SubActionMailActionClick(details);
                    break;
                default:
                    break;
            }
        }

        private void RespondActionClick(BestPracticeActionDetails details)
        {
            try
            {
                Log.ClientLog.Info("Handling best practice respond action");

                // Only the first parameter is used. An empty array throws
                // IndexOutOfRangeException, which the catch below logs.
                CTemplateDataset.BestPracticeParamsRow[] params_ = m_template.GetActionParams(details.PracticeID, details.ActionGUID);

                // A wrong parameter type is only logged, and the value is still appended and sent.
                if (params_[0].ParamType != (int)BestPracticeActionParamType.Text)
                    Log.ClientLog.Error("Best Practice action - Respond has wrong param type."
                        + "Has: " + BestPracticeActionParamType.Text.ToString() + "instead of : " + params_[0].ParamType.ToString());

                // The parameter text is appended to whatever the user already typed, and the
                // response is then sent.
                respondEditorPanel1.RespondEditorText += params_[0].ParamValue;
                Respond();
            }
            catch (Exception ex)
            {
                // Respond failures are only logged, whereas the other actions also pass the
                // exception to HandleException.
                Log.ClientLog.Error("Best Practice  - Respond - action execution failed", ex);
            }
        }

        /// <summary>
        /// Forward action
        /// </summary>
        private void ForwardActionClick()
        {
            try
            {
                Log.ClientLog.Info("Handling best forward complete action");

                // When the item cannot be forwarded, the user sees an error message instead of the
                // forward action.
                if (CanForward)
                {
                    OnForward();
                }
                else
                {
                    LocalizedMessageBox.Show(Properties.Resources.BestPracticeActionCannotForward
                        , Captions.SelraNia, MessageBoxExButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Best Practice  - Forward - action execution failed", ex);
                HandleException(ex);
            }
        }

        /// <summary>
        /// Decline action 
        /// </summary>
        private void DeclineActionClick()
        {
            try
            {
                Log.ClientLog.Info("Handling best practice decline action");

                if (CanDecline)
                {
                    // Decline runs only when the user confirms with Yes in this Yes/No box.
                    DialogResultEx result =
                        LocalizedMessageBox.Show(Properties.Resources.BestPracticeActionDeclineValidation, Captions.SelraNia,
                                MessageBoxExButtons.YesNo, true, "SelraNia.Client.View.EntityForm.DeclineActionClick");

                    if (result == DialogResultEx.Yes)
                        OnDeclineAsync();
                }
                else
                {
                    LocalizedMessageBox.Show(Properties.Resources.BestPracticeActionCannotDecline
                        , Captions.SelraNia, MessageBoxExButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Best Practice  - Decline - action execution failed", ex);
                HandleException(ex);
            }



        }
        /// <summary>
        /// Complete action
        /// </summary>
        private void CompleteActionClick()
        {
            try
            {
                Log.ClientLog.Info("Handling best practice complete action");

                if (CanComplete)
                {
                    DialogResultEx result =
                        LocalizedMessageBox.Show(Properties.Resources.BestPracticeActionCompleteValidation, Captions.SelraNia,
                                MessageBoxExButtons.YesNo, true, "SelraNia.Client.View.EntityForm.CompleteActionClick");

                    // Completion starts only on Yes, with false as its argument.
                    if (result == DialogResultEx.Yes) OnCompleteAsync(false);

                }
                else
                {
                    LocalizedMessageBox.Show(Properties.Resources.BestPracticeActionCannotComplete
                        , Captions.SelraNia, MessageBoxExButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Best Practice - Completion -  action execution failed", ex);
                HandleException(ex);
            }

        }

        private void SubActionMailActionClick(BestPracticeActionDetails details)
        {
            try
            {
                Log.ClientLog.Info("Handling best practice add sub actionMail  action");

                CTemplateDataset.BestPracticeParamsRow[] params_ = m_template.GetActionParams(details.PracticeID, details.ActionGUID);

                // A wrong type is only logged; the value is still parsed.
                if (params_[0].ParamType != (int)BestPracticeActionParamType.TypeID)
                    Log.ClientLog.Error("Best Practice action - Add New sub actionMail has wrong param type."
                        + "Has: " + BestPracticeActionParamType.TypeID.ToString() + "instead of : " + params_[0].ParamType.ToString());

                long templateID;
                // ParamValue is read as a template ID; non-numeric text makes the action do
                // nothing, without any message.
                if (long.TryParse(params_[0].ParamValue, out templateID))
                    subItemsView1.AddSubActionMail(templateID);

            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Best Practice  ( Add New sub Action Mail) action execution failed", ex);
                HandleException(ex);
            }


        }

        private void SubActionDocActionClick(BestPracticeActionDetails details)
        {
            try
            {
                Log.ClientLog.Info("Handling best practice add sub actionDoc  action");

                CTemplateDataset.BestPracticeParamsRow[] params_ = m_template.GetActionParams(details.PracticeID, details.ActionGUID);

                if (params_[0].ParamType != (int)BestPracticeActionParamType.TypeID)
                    Log.ClientLog.Error("Best Practice action - Add New sub actionDoc has wrong param type."
                        + "Has: " + BestPracticeActionParamType.TypeID.ToString() + "instead of : " + params_[0].ParamType.ToString());

                long templateID;
                // Same rule as the sub-mail action: a non-numeric template ID skips creation
                // without any message.
                if (long.TryParse(params_[0].ParamValue, out templateID))
                    subItemsView1.AddSubActionDoc(templateID);

            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Best Practice  ( Add New sub Action Doc) action execution failed", ex);
                HandleException(ex);
            }



        }
        /// <summary>
        /// On Discard Changes Click
        /// </summary>
        private void OnDiscardChangesClick()
        {
            // The default button is Button2 (No), so pressing Enter keeps the changes.
            // DiscardChanges is raised only on Yes and only when it has a subscriber.
            if (LocalizedMessageBox.Show(Captions.AskBeforeDocFormRefresh, Captions.AskBeforeDocFormRefreshTitle
                             , MessageBoxExButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResultEx.Yes)
            {
                if (DiscardChanges != null)
                    DiscardChanges(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// A null data set or PrimaryDoc is taken to mean the user is no longer related to the
        /// item: the form is dismissed and false returned. Otherwise the form rebinds to the new
        /// data and returns true.
        /// </summary>
        private bool CheckDataAndRedoDataBind(CDocDataSet data)
        {
            bool result = true;

            if (data == null || data.PrimaryDoc == null)
            {
                // The log uses this.data, the form's current data set, because the parameter may
                // be null here.
                Log.ClientLog.Error("The user : " + userID + " is no longer related to the item : " + this.data.PrimaryDoc.DocID + ". Closing the item");
                LocalizedMessageBox.Show(Properties.Resources.UserNotRelatedToActionMail, Captions.SelraNia, MessageBoxExButtons.OK, MessageBoxIcon.Error);
                result = false;
                Dismiss();
            }
            else
            {
                RedoDataBinding(data);
            }

            return result;

        }

        #endregion        

        #region        helper methods

        protected void SetDocTypeImage()
        {
            // Only meetings change their images; every other doc type returns without touching the
            // send button or icon.
            DocTypeEnum docType = (DocTypeEnum)data.PrimaryDoc.DocType;
            if (docType != DocTypeEnum.Meeting)
                return;

            if (data.IsQuickDoc())
            {
                btnPublish.Image = menuBtnSend.Image = Client.Resources.Binaries.Resx.Images.QuickDoc_Send_32;
                Icon = Client.Resources.Binaries.Resx.Images.iconQuickDoc;
            }
            else
            {
                btnPublish.Image = menuBtnSend.Image = Client.Resources.Binaries.Resx.Images.icon32_sendactiondoc;
                Icon = Client.Resources.Binaries.Resx.Images.iconActionDoc;
            }
        }

        protected override void SetFormTitle()
        {
            base.SetFormTitle();
            // The ribbon's document name mirrors the title text the base class just set.
            ribbon1.DocumentName = this.Text;
        }

        protected override void BindPriorityButtons()
        {
            // Meetings hide both priority buttons instead of binding them.
            if (((DocTypeEnum)data.PrimaryDoc.DocType) == DocTypeEnum.Meeting)
                btnHighPriority.Visible = btnLowPriority.Visible = false;
            else
                base.BindPriorityButtons();
        }

        /// <summary>
        /// Content is loaded and bound first, then panel sizes and form location; the transparent
        /// panel is released last, after the layout is in place.
        /// </summary>
        public void Loadlayout(CDocDataSet cdoc)
        {
            // Load the basic details panel content
            LoadLayoutAndBoundData(cdoc);

            // Load the panel size and form location            
            LoadLayoutSizeAndLocation(cdoc);

            ReleaseTransparentPanel();
        }

        /// <summary>
        /// The window size is loaded only after Show, once the form exists on screen.
        /// </summary>
        public void ShowNormal()
        {
            // Show the form
            Show();

            // Set the focus in the form
            Win32ApiHelper.SetForegroundWindow(Handle);

            // Load the last form size from the data.
            LoadWindowSize(data);
        }

        public override void RefreshForm()
        {
            try
            {
                // Errors from refreshing are passed to HandleException rather than to the caller.
                OnRefresh(true);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Auxiliary change the view to the selected view type.
        /// </summary>
        /// <param name="viewType">Selected view</param>
        private void ViewsClick(EntityLogicalMode viewType)
        {
            // ===================================================
            // Contract the expandable panels.
            // ===================================================
            ContractExpandablePanels();

            // ===================================================
            // Change the view 
            // ===================================================
            ChangeView(Controls, viewType);

            // ===================================================
            // Prepare the ribbon for display, eg, enable/disable commands.
            // ===================================================            
            // NOTE: the ribbons visibility must be prepared last,
            //  in this way the commands that the ribbon bar must show on top,
            //  are created and not concealed by ribbon preparation.
            // ===================================================
            HandleChildControlsRibbons(Controls);
            HandleChildControlsSpellCheck(Controls);
        }

        #endregion        

        #region        view methods

        private void OnAttachmentView()
        {
            // Closing the sub-items/attachments panel before switching gives the attachments view
            // the space; the same pattern is used by the other view buttons.
            btnAttachmentsView.Checked = true;
            ((UIPanelBase)uiPanelGroupSubItemsAttachments).Closed = true;
            ViewsClick(EntityLogicalMode.Attachments);
        }

        private void OnBestPracticeView()
        {
            btnBestPracticeView.Checked = true;
            ((UIPanelBase)uiPanelGroupSubItemsAttachments).Closed = true;
            ViewsClick(EntityLogicalMode.BestPractice);
        }

        private void OnNormalView()
        {
            // Normal view reopens the sub-items panel and returns to lastDetailsViewType. View
            // mode switches back and focuses the respond editor when it exists; otherwise
            // documents go to add users and other items go to Edit.
            descriptionPanel1.BackToNormalView = true;
            btnNormalView.Checked = true;
            ribbonTab1.Selected = true;
            ((UIPanelBase)uiPanelGroupSubItemsAttachments).Closed = false;
            if (lastDetailsViewType == EntityLogicalMode.View)
            {
                ViewsClick(EntityLogicalMode.View);
                if (respondEditorPanel1 != null)
                    respondEditorPanel1.FocusOnTextEditor();
            }
            else
            {
                if (data.IsDocument)
                {
                    OnAddUsersClick();
                }
                else
                    Edit();
            }
        }

        private void OnProcessExplorerView()
        {
            btnProcessExplorerView.Checked = true;
            ((UIPanelBase)uiPanelGroupSubItemsAttachments).Closed = true;
            ViewsClick(EntityLogicalMode.ProcessExplorer);
        }

        private void OnGraphicProcessExplorerView()
        {
            btnGraphicProcessExplorerView.Checked = true;
            ((UIPanelBase)uiPanelGroupSubItemsAttachments).Closed = true;
            ViewsClick(EntityLogicalMode.GraphicProcessExplorer);
        }
        #endregion        

        #region        operations

        private void VerifyUIControlsForEdit()
        {
            // Edit mode makes the details panels tabbable and opens the creator fields panel.
            // Creator fields are created before the recurrence panel because CreateRecurrencePanel
            // uses creatorFieldsPanel1.
            basicDetailsPanelContainer.TabStop = true;
            cDocBasicDetailsView1.TabStop = true;
            uiPanelCreatorFields.Closed = false;
            CreateCreatorFieldsPanel();
            CreateRecurrencePanel();
            CreateNumericReminderPanel();

        }

        private void VerifyUIControlsForView()
        {
            // A draft can be viewed with its creator fields and stays tabbable. Any other item
            // gets the respond editor, and its details panels leave the tab order.
            if (data.IsDraft) // view of a draft is allowed
            {
                CreateCreatorFieldsPanel();
                basicDetailsPanelContainer.TabStop = true;
                cDocBasicDetailsView1.TabStop = true;
                descriptionPanelContainer.TabStop = true;
            }
            else
            {
                CreateRespondEditorPanel();
                basicDetailsPanelContainer.TabStop = false;
                cDocBasicDetailsView1.TabStop = false;
                descriptionPanelContainer.TabStop = false;
            }
        }


        /// <summary>
        /// Creates the creator fields panel (if it was not already created) 
        /// and binds the data.
        /// </summary>
        private void CreateCreatorFieldsPanel()
        {
            try
            {
                // The panel is created, wired and bound only once; later calls do nothing, so its
                // handlers are attached a single time here.
                if (creatorFieldsPanel1 == null)
                {
                    creatorFieldsPanel1 = new CreatorFieldsPanel();
                    uiPanelCreatorFieldsContainer.Controls.Add(creatorFieldsPanel1);
                    creatorFieldsPanel1.Dock = DockStyle.Fill;
                    creatorFieldsPanel1.Name = "creatorFieldsPanel1";

                    creatorFieldsPanel1.DueDateChanged += creatorFieldsPanel1_DueDateChanged;
                    creatorFieldsPanel1.TimeLineCheckChanged += creatorFieldsPanel1_TimeLineCheckedChanged;
                    creatorFieldsPanel1.DataBind(userID, data, m_template);
                    ControlDataBind(userID, data, m_template, creatorFieldsPanel1);
                }
            }
            catch (Exception ex)
            {
                // Creation or binding failures are only logged, and the form continues without the
                // panel.
                Log.ClientLog.Error("Failed to create and/or bind custom fields panel ", ex);
            }
        }

        private void CreateRecurrencePanel()
        {
            // Non-recurrent tasks get no recurrence panel.
            if (!IsRecurrentTask)
                return;

            try
            {
                // The panel is created once and docked at the bottom of the description container.
                // The first child is brought to front because WinForms z-order decides which
                // docked control fills the remaining space.
                if (recurrencePanel == null)
                {
                    recurrencePanel = new RecurrencePanel();
                    this.descriptionPanelContainer.Controls.Add(this.recurrencePanel);
                    descriptionPanelContainer.Controls[descriptionPanelContainer.Controls.Count - 1].Dock = DockStyle.Bottom;
                    descriptionPanelContainer.Controls[0].BringToFront();
                }

                // Runs on every call: for recurrent tasks the sub-items panel is removed, the
                // creator dates are hidden, and the recurrence panel is rebound.
                uiPanelGroupSubItemsAttachments.Panels.Remove(subItemsPanel);
                creatorFieldsPanel1.HideDates();
                creatorFieldsPanel1.DueDateChanged += creatorFieldsPanel1_DueDateChanged;
                recurrencePanel.DataBind(userID, data, m_template);
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to create and/or bind recurrence panel ", ex);
            }
        }

        private void CreateNumericReminderPanel()
        {
            if (!IsRecurrentTask)
                return;

            try
            {
                if (remindersNumericView1 == null)
                {
                    // The standard reminders view is removed from the container before the numeric
                    // reminders view is added in its place.
                    if (uiPanelRemindersContainer.Contains(remindersView1))
                    {
                        uiPanelRemindersContainer.Controls.Clear();
                    }
                    remindersNumericView1 = new RemindersRecurrenceView();
                    this.uiPanelRemindersContainer.Controls.Add(remindersNumericView1);
                    string languageCode = ClientProxy.Instance.DelegateAgentAPI.GetCurrentCulture.IetfLanguageTag;
                    bool showStatusGrid;
                    // Only the out flag of the layout lookup is used here: it docks the numeric
                    // reminders view right when true and left when false.
                    Layout_GetStorageKey(languageCode, out showStatusGrid, data);
                    uiPanelRemindersContainer.Controls[this.uiPanelRemindersContainer.Controls.Count - 1].Dock = showStatusGrid ? DockStyle.Right : DockStyle.Left;
                }
                // Binding runs on every call, even when the view already existed.
                remindersNumericView1.DataBind(userID, data, m_template);
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to create and/or bind remindersNumericView ", ex);
            }
        }

        #endregion
    }
}
