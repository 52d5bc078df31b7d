/*
 * Wires the entity form's ribbon buttons, drop-down menu commands, child panel events, calendar
 * scheduling callbacks and cache change notifications to the form's action methods. Most handlers
 * wrap a single call in try/catch and pass failures to HandleException, so an error in one action
 * is reported instead of escaping into the WinForms message loop. The exit-point hooks end edits
 * with saving before an exit point, then unbind and rebind the form's data afterwards and restore
 * the last details view. Cache updates about sub items are merged into the form's data set when
 * the changed item names this form's primary doc as a parent. A floating, semi-transparent panel
 * with a progress bar can overlay the form, tracks its size on resize, and is removed by
 * ReleaseTransparentPanel; Dispose detaches the cache change handler.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using SelraNia.Client.Common;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Client.Common.View;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI;
using SelraNia.Client.View.Controls;
using SelraNia.Client.View.Helpers;
using SelraNia.Common;
using SelraNia.Common.BestPractice;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;

using Janus.Windows.EditControls;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.Ribbon;
using Janus.Windows.UI.Dock;


// ReSharper disable CSharpWarnings::CS0168
// ReSharper disable CSharpWarnings::CS1522
// ReSharper disable FunctionNeverReturns
// ReSharper disable SuggestUseVarKeywordEvident

namespace SelraNia.Client.View.Forms
{
    public partial class EntityForm : BaseForm, IEntityFormView
    {
        #region Events

        public event EventHandler OpenInOutlook;

        #endregion

        #region Public Methods

        public bool IsApprearsInDocument
        {
            set { throw new Exception("The method or operation is not implemented."); }
        }

        public CultureInfo Culture
        {
            set { throw new Exception("The method or operation is not implemented."); }
        }

        public Dictionary<string, List<KeyValuePair<string, string>>> Formats
        {
            set { throw new Exception("The method or operation is not implemented."); }
        }

        /// <summary>
        /// Formats are chosen only in the document form; the item form has none.
        /// </summary>
        public string SelectedFormatPath
        {
            get { throw new Exception("The method or operation is not implemented."); }
            set { throw new Exception("The method or operation is not implemented."); }
        }

        public string GetRelativeSelectedFormatPath()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool CanPublish
        {
            get { throw new Exception("The method or operation is not implemented."); }

            set { throw new Exception("The method or operation is not implemented."); }
        }

        /// <summary>
        /// Ends all pending edits in SaveChanges mode so that edits made in the form are committed
        /// before the exit point runs. The base form reaches this through CallBeforeExitPoint.
        /// </summary>
        public void OnBeforeExitPoint()
        {
            EndEdit(EndEditMode.SaveChanges, false);
        }

        /// <summary>
        /// Rebuilds the form after an exit point. Controls are unbound first and then rebound from
        /// the current userID, data and m_template. The view, ribbons and spell check are then
        /// reapplied to the freshly bound child controls, which is why those three calls come after
        /// DataBind.
        /// </summary>
        public void OnAfterExitPoint()
        {
            UndoDataBind();

            // The flag is raised only for the duration of this one DataBind and lowered straight
            // after it, so only this rebind sees it set.
            m_skipAcceptChangesAfterExitPoint = true;
            DataBind(userID, data, m_template);
            m_skipAcceptChangesAfterExitPoint = false;

            ChangeView(Controls, lastDetailsViewType);
            HandleChildControlsRibbons(Controls);
            HandleChildControlsSpellCheck(Controls);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Bridges the base form's before-exit hook to the public OnBeforeExitPoint, so both entry
        /// points share one code path.
        /// </summary>
        protected override void CallBeforeExitPoint()
        {
            OnBeforeExitPoint();
        }

        /// <summary>
        /// Bridges the base form's after-exit hook to the public OnAfterExitPoint.
        /// </summary>
        protected override void CallAfterExitPoint()
        {
            OnAfterExitPoint();
        }
        #endregion

      
    

        #region Private Methods

        /// <summary>
        /// Lazily builds the respond editor panel. The null check means later calls reuse the
        /// existing panel and never add a second copy to the container or subscribe its events
        /// twice. If binding throws after the field is assigned, the field stays set, so a later
        /// call does not retry the binding. Failures are only logged and never reach
        /// HandleException.
        /// </summary>
        private void CreateRespondEditorPanel()
        {
            try
            {
                if (respondEditorPanel1 == null)
                {
                    respondEditorPanel1 = new RespondEditorPanel();
                    respondPanelContainer.Controls.Add(respondEditorPanel1);
                    respondEditorPanel1.BackColor = System.Drawing.Color.Transparent;
                    respondEditorPanel1.Name = "respondEditorPanel1";
                    respondEditorPanel1.Dock = DockStyle.Fill;
                    // The panel's Publish, ExpandResponseFields, ExpandBestPractice and Close
                    // events are routed to the same handlers the ribbon uses, so the panel and the
                    // ribbon behave the same way.
                    respondEditorPanel1.Publish += respondEditorPanel1_Publish;
                    respondEditorPanel1.ExpandResponseFields += respondEditorPanel1_ExpandResponseFields;
                    respondEditorPanel1.ExpandBestPractice += cDocBasicDetailsView1_ShowBestPractice;
                    respondEditorPanel1.Close += respondEditorPanel1_Close;
                    // Shortcut keys from the editor go through EntityForm_KeyDown, which sends
                    // them to HandleKeyDownExternal when the sender is null and to HandleKeyDown
                    // otherwise.
                    respondEditorPanel1.EditorExternalShortcut += EntityForm_KeyDown;

                    // Binding happens only after all event subscriptions are in place, and
                    // ControlDataBind then applies the form's own binding to the panel as well.
                    respondEditorPanel1.DataBind(userID, data, m_template);
                    ControlDataBind(userID, data, m_template, respondEditorPanel1);
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to create and/or bind respond editor panel ", ex);
            }
        }

        public override string GetModeName()
        {
            // Returns the name of the LogicalMode value as text.
            return LogicalMode.ToString();
        }

        /// <summary>
        /// Restores a minimized window before BringToFront, because bringing a minimized form
        /// forward would leave it minimized. A maximized window keeps its state.
        /// </summary>
        public void BringToFrontAndRestore()
        {
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
            }

            BringToFront();
        }

        /// <summary>
        /// Handles resize end of form. 
        /// Logs the hierarchy of the active control.
        /// </summary>
        private void EntityForm_ResizeEnd(object sender, EventArgs e)
        {
            try
            {
                // Writes the focused control chain, with each control's type and tab index, to the
                // debug log after every resize.
                Log.ClientLog.Debug("Active Control: " + FocusHelper.GetActiveControlHierarchy(this, printControlType: true, printTabIndex: true));
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }

        }

        /// <summary>
        /// Closing can be vetoed. HandleFormClosing may set e.Cancel, and in that case ViewClosed
        /// is not raised. Otherwise ViewClosed reports the user, the primary doc ID and
        /// ViewType.Outlook.
        /// </summary>
        private void EntityForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                HandleFormClosing(e);

                if (e.Cancel) return;

                // ReSharper disable once ConvertIfStatementToNullCoalescingExpression
                if (ViewClosed != null)
                    ViewClosed(this,
                               new EventArgs<EntityViewDetails>(new EntityViewDetails(userID, data.PrimaryDoc.DocID,
                                                                                      ViewType.Outlook)));
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// A null sender marks a key press forwarded from outside the form's own key pipeline, such
        /// as the respond editor's EditorExternalShortcut event, and it is handled by
        /// HandleKeyDownExternal.
        /// </summary>
        private void EntityForm_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (sender != null)
                    HandleKeyDown(e);
                else
                    HandleKeyDownExternal(e);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void ribbon1_SelectedTabChanged(object sender, TabEventArgs e)
        {
            try
            {
                // Tab changes are forwarded with their event args, and any failure is shown
                // through HandleException.
                HandleRibbonTabSelectionChange(e);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Reacts to cache change notifications and refreshes this form's sub items when the
        /// changed item is a direct child of the form's primary doc. It returns early when either
        /// data set is missing, when the payload is not a CDocDataSet, or when the item has no
        /// parents. The merge runs once for each parent row that matches, so an item that lists
        /// this doc as parent twice triggers it twice.
        /// </summary>
        protected virtual void EntityAPI_EntityChanged(object sender, EntityChangedEventArgs e)
        {
            //Make sure the item has a change
            if (e.Data == null || data == null)
                return;

            if (!(e.Data is CDocDataSet))
                return;

            CDocDataSet cDoc = (CDocDataSet)e.Data;

            // Logs every CDocDataSet update that gets past the null and type checks, even ones
            // that turn out to be unrelated to this form.
            Log.ClientLog.Debug("Got update of item : " + cDoc.PrimaryDoc.DocID);

            //Check to see if the item is relevant to us
            if (cDoc.DocParents.Count == 0)
                return;

            foreach (var docParentRow in cDoc.DocParents)
            {
                if (docParentRow.ParentID == data.PrimaryDoc.DocID)
                {
                    // Before merging, pending edits on data.Docs rows are ended. The loop starts
                    // at index 1, so row 0 is not touched.
                    Log.ClientLog.Debug("The item : " + cDoc.PrimaryDoc.DocID + " is sub item of : " + data.PrimaryDoc.DocID);

                    //End all edits
                    for (int i = 1; i < data.Docs.Count; i++)
                        data.Docs[i].EndEdit();

                    //Get completed item from cache using force
                    try
                    {
                        // Fetches this form's own primary doc from the cache, not the changed sub
                        // item. The changed item is passed along so that UpdateWithSubsChanges can
                        // merge both copies.
                        var returnedCDoc = ClientProxy.Instance.CacheAPI.GetObjectForcefully<CDocDataSet>(userID, data.PrimaryDoc.DocID);

                        if (returnedCDoc != null)
                            UpdateWithSubsChanges(returnedCDoc, cDoc);
                    }
                    catch (Exception ex)
                    {
                        // A failed fetch or merge is only logged, so the form keeps its current
                        // sub item data.
                        Log.ClientLog.Error("Failed to update sub items of : " + data.PrimaryDoc.DocID + " after some change in cache.", ex);
                    }
                }
            }
        }

        /// <summary>
        /// Merges sub item changes into the form's data. The cached copy of this doc is merged
        /// first with preserveChanges false, so its values overwrite local values. The changed
        /// item's rows are merged on top only when the primary TStamp, as read at that point,
        /// equals the cached one. For example, a local 5 and a cached 5 merge both copies; a local
        /// 5 and a cached 7 merge only the cache, and the local stamp becomes 7.
        /// </summary>
        private void UpdateWithSubsChanges(CDocDataSet returnedCDoc, CDocDataSet newData)
        {
            Log.ClientLog.Debug("Start update sub items");

            //If returned cDoc is equal or greater to current cDoc then merge it in otherweise it will let its self ignore.
            data.Docs.Merge(returnedCDoc.Docs, false);

            //Check to see if the tStamp has not changed by sequence of changes to this data
            if (data.PrimaryDoc.TStamp == returnedCDoc.PrimaryDoc.TStamp)
                data.Docs.Merge(newData.Docs, false);

            // The cached stamp is adopted in every case, so the next comparison is made against
            // the cache's version.
            data.PrimaryDoc.TStamp = returnedCDoc.PrimaryDoc.TStamp;

            // The sub items view is unbound before AcceptChanges and rebound afterwards, so it
            // redraws from the merged rows.
            subItemsView1.UndoDataBind();

            //Accept changes of the loaded cdoc data
            data.PrimaryDoc.AcceptChanges();

            // AcceptChanges is called only on the primary doc, so merged Docs rows keep their own
            // row states. BeginEdit reopens editing before the view is rebound.
            BeginEdit();
            subItemsView1.DataBind(userID, data, m_template);

            Log.ClientLog.Debug("Finished sub items update");
        }

        private void subItemsView1_SubItemsCountChanged(object sender, EventArgs e)
        {
            try
            {
                // Updates the sub item count text whenever the sub items view reports that its
                // count changed.
                SetSubItemsCountText();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void subItemsView1_Publish(object sender, EventArgs e)
        {
            // The sub items view publishes with true as the first argument, where the ribbon
            // publish button passes false.
            OnPublishAsync(true, true);
        }

        private void subItemsView1_Save(object sender, EventArgs e)
        {
            // Saves through EndEditAndSave with both flags false, unlike the ribbon save, which
            // goes through TrySave.
            EndEditAndSave(false, false);
        }

        private void creatorFieldsPanel1_DueDateChanged(object sender, SelraNia.Client.View.CustomFieldsControls.DueDateChangedEventArgs e)
        {
            try
            {
                // Passes the day and hour offsets from the creator fields panel on to the due date
                // logic.
                OnCreatorFieldsPanelDueDateChanged(e.DaysToAdd, e.HoursToAdd);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void creatorFieldsPanel1_TimeLineCheckedChanged(object sender, SelraNia.Client.View.CustomFieldsControls.DueDateChangedEventArgs e)
        {
            try
            {
                // Passes only the HasTimeLine value from the event args on.
                OnCreatorFieldsPanelTimeLineCheckedChanged(e.HasTimeLine);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void attachmentsView1_AttachmentsCountChanged(object sender, EventArgs e)
        {
            try
            {
                // Updates the attachments count text whenever the attachments view reports that
                // its count changed.
                SetAttachmentsCountText();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void ribbon1_DoubleClick(object sender, EventArgs e)
        {
        }

        private void btnPublish_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Publishes with the same arguments as menuBtnSend and the respond panel's Publish
                // event.
                OnPublishAsync(false, true);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void btnOptions_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Runs the same action as cmdOptions_Click.
                OnOptionsButtonClick();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void cmdOptions_Click(object sender, CommandEventArgs e)
        {
            try
            {
                OnOptionsButtonClick();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void dropDownComplete_Click(object sender, CommandEventArgs e)
        {
            // While completing is not allowed, a click opens the drop-down list instead, so the
            // user picks one of its other commands. That branch runs outside the try block.
            if (!canComplete)
            {
                dropDownComplete.DropDown();
                return;
            }

            try
            {
                // false means complete only. cmdCompleteAndArchive passes true to archive as well.
                OnCompleteAsync(false);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void btnLabel_Click(object sender, CommandEventArgs e)
        {
            try
            {
                OnLabelButtonClick();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void cmdFreeze_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Runs the same freeze action as menuBtnFreeze.
                OnFreezeAsync();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void cmdCompleteAndArchive_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Completes the item and archives it in one action.
                OnCompleteAsync(true);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void cmdCancel_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Runs the same cancel action as menuBtnCancel.
                OnCancelAsync();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void dropDownDelete_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Runs the same delete action as menuDropDownDelete.
                OnDropDownDelete();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void cmdArchive_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Runs the same action as menuBtnDeleteAndArchive.
                OnArchive();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }
        private void btnSave_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Saves through TrySave, the same path as menuBtnSave.
                TrySave();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }
        private void cmdEmailEveryone_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Runs the email-everyone action.
                OnEmailEveryone();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void cmdEmailInitiatorOnly_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Runs the email action for the initiator only.
                OnEmailInitiator();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void btnReopen_Click(object sender, CommandEventArgs e)
        {
            try
            {
                OnReopenAsync();
            }
            catch (Exception ex)
            {
                // This handler alone also logs the doc ID and user before showing the error.
                Log.ClientLog.Error($"Failed to reopen item : {data.PrimaryDoc.DocID} for user : {userID}", ex);
                HandleException(ex);
            }
        }

        private void btnEdit_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Runs the edit action.
                OnEdit();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void btnRefresh_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Drafts with a RefreshDescription subscriber reload only the description HTML
                // from the data set the subscriber returns. The rest of the form is left
                // untouched. Every other case does a full OnRefresh.
                if (data.PrimaryDoc.Status == (int)StatusEnum.Draft && RefreshDescription != null)
                {
                    var newData = RefreshDescription(this, EventArgs.Empty);
                    descriptionPanel1.RefreshData(newData.PrimaryDoc.DescriptionHTML);
                }
                else
                    OnRefresh(true);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void btnForward_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Runs the forward action.
                OnForward();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void btnDecline_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Runs the decline action.
                OnDeclineAsync();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void btnDuplicate_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Runs the same duplicate action as menuBtnDuplicate.
                OnDuplicate();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }
        private void btnCheckSpelling_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // spellCheckRunning is true for the whole check and is reset in finally, so it
                // returns to false even when the check throws.
                spellCheckRunning = true;
                OnCheckSpelling();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            finally
            {
                spellCheckRunning = false;
            }
        }
        private void btnImOnIt_Click(object sender, CommandEventArgs e)
        {
            try
            {
                OnImOnItAsync();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void btnAddUsers_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Runs the add-users action.
                OnAddUsersClick();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void btnCarryForward_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Runs the carry-forward action.
                OnCarryForwardClick();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void btnDiscardChanges_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Runs the discard-changes action.
                OnDiscardChangesClick();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void btnAttachmentsView_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Only the change into the checked state switches the view. A click that leaves
                // the button unchecked does nothing. The sibling view buttons below follow the
                // same rule.
                if (!btnAttachmentsView.Checked) return;

                OnAttachmentView();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void btnProcessExplorerView_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Switches to the process explorer view only when the button ends up checked.
                if (!btnProcessExplorerView.Checked) return;

                OnProcessExplorerView();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void btnGraphicProcessExplorerView_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Switches to the graphic process explorer view only when the button ends up
                // checked.
                if (!btnGraphicProcessExplorerView.Checked) return;

                OnGraphicProcessExplorerView();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void btnBestPracticeView_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Switches to the best practice view only when the button ends up checked.
                if (!btnBestPracticeView.Checked) return;

                OnBestPracticeView();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void btnNormalView_Click(object sender, CommandEventArgs e)
        {
            try
            {
                if (!btnNormalView.Checked) return;

                // Selects the first ribbon tab before switching back to the normal view.
                ribbonTab1.Selected = true;
                OnNormalView();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void btnResponsesView_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Switches to the responses view only when the button ends up checked.
                if (!btnResponsesView.Checked) return;
                OnResponsesClick();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void menuBtnSend_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // The menu's Send command publishes with the same arguments as btnPublish.
                OnPublishAsync(false, true);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void menuBtnSave_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Saves through the same TrySave path as btnSave.
                TrySave();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void menuDropDownComplete_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Completes without checking canComplete first, unlike the ribbon drop-down.
                OnCompleteAsync(false);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void cmdEdit_Click(object sender, CommandEventArgs e)
        {
            // Raises EditUpdates with the form as sender and the command's event args.
            if (EditUpdates != null)
                EditUpdates(this, e);
        }

        private void cmdEditResponses_Click(object sender, CommandEventArgs e)
        {
            // Raises EditUpdates exactly as cmdEdit does.
            if (EditUpdates != null)
                EditUpdates(this, e);
        }

        private void menuBtnFreeze_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Runs the same freeze action as cmdFreeze.
                OnFreezeAsync();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void menuBtnCompleteAndArchive_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Completes and archives, as cmdCompleteAndArchive does.
                OnCompleteAsync(true);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void menuBtnCancel_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Runs the same cancel action as cmdCancel.
                OnCancelAsync();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void menuBtnDuplicate_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Runs the same duplicate action as btnDuplicate.
                OnDuplicate();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void menuDropDownDelete_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Runs the same delete action as dropDownDelete.
                OnDropDownDelete();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void dropDownMore_DropDownOpened(object sender, CommandEventArgs e)
        {
            // Makes cmdOptions visible each time the More drop-down opens.
            cmdOptions.Visible = true;
        }

        private void menuBtnDeleteAndArchive_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Calls OnArchive, the same action as cmdArchive.
                OnArchive();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void menuBtnPrint_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Prints the item.
                OnPrint();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void menuButtonPrintOptions_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Opens the print options.
                OnPrintOptions();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void menuButtonPrintPreview_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Opens the print preview.
                OnPrintPreview();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }
        private void menuButtonPrintDetails_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Prints the item's details.
                OnPrintDetails();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void menuBtnExit_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Runs the exit action.
                OnExit();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void respondEditorPanel1_Close(object sender, EventArgs e)
        {
            try
            {
                // Closing the respond editor panel dismisses the form.
                Dismiss();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void respondEditorPanel1_Publish(object sender, EventArgs e)
        {
            try
            {
                // Publishes with the same arguments as the ribbon publish button.
                OnPublishAsync(false, true);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void respondEditorPanel1_ExpandResponseFields(object sender, EventArgs e)
        {
            try
            {
                // Expands the response fields when the respond panel asks for it.
                ExpandResponseFields();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void btnScheduleTask_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // The Schedule event is raised only when it has subscribers and
                // CheckChangesBeforeAction returns true; otherwise nothing is scheduled.
                if (Schedule != null && CheckChangesBeforeAction())
                    Schedule.Invoke(this, new EventArgs());
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Calendar callback that links this item to an appointment and returns the updated data
        /// through the out parameter. A null result means the item is already tied to a different
        /// appointment. For example, an existing reference "A" and an incoming "B" give null with
        /// no change, while a null or empty reference accepts any ID. DateTime.MinValue clears both
        /// the schedule and the reference.
        /// </summary>
        private void CalendarSchedule_TimeSelectEvent(string globalAppointmentID, DateTime startDate, out CDocDataSet cDocDataSet)
        {
            if (!data.PrimaryDoc.IsCalendarReferenceNull() &&
                !(data.PrimaryDoc.CalendarReference == string.Empty) &&
                data.PrimaryDoc.CalendarReference != globalAppointmentID)
            {
                cDocDataSet = null;
                return;
            }

            // The reminders view receives startDate before the MinValue check, so it gets MinValue
            // too when the schedule is being cleared.
            remindersView1.ScheduledTo = startDate;

            if (startDate == DateTime.MinValue)
            {
                data.PrimaryDoc.SetScheduledToNull();
                data.PrimaryDoc.SetCalendarReferenceNull();
                cDocDataSet = data;
                return;
            }

            data.PrimaryDoc.ScheduledTo = startDate;
            data.PrimaryDoc.CalendarReference = globalAppointmentID;
            cDocDataSet = data;
        }

        /// <summary>
        /// Runs after the calendar closes. Invoke moves the work to the UI thread when the callback
        /// arrives on another thread. Drafts are saved and other items are published. The form is
        /// then raised by turning TopMost on and off again, which brings it above other windows
        /// without leaving it pinned on top.
        /// </summary>
        private void CalendarSchedule_AfterCloseEvent()
        {
            if (InvokeRequired)
            {
                // Invoke is synchronous, so the save or publish call returns before the
                // bring-to-front step below runs.
                if (data.IsDraft)
                    Invoke(new OnSaveAsyncDelegate(OnSaveAsync),false);
                else // ReSharper disable once IntroduceOptionalParameters.Global
                    Invoke(new OnPublishAsyncDelegate(OnPublishAsync), true, false, false, false);
            }
            else
            {
                if (data.IsDraft)
                    OnSaveAsync(false);
                else // ReSharper disable once IntroduceOptionalParameters.Global
                    OnPublishAsync(true, false, false, false);
            }

            MethodInvoker bringToFront = () =>
            {
                TopMost = true;
                Show();
                TopMost = false;
            };

            if (InvokeRequired)
                Invoke(bringToFront);
            else
                bringToFront();
        }

        private void btnReply_Click(object sender, CommandEventArgs e)
        {
            try
            {
                // Runs the reply action.
                Response();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void descriptionPanel1_ActionClick(BestPracticeActionDetails details)
        {
            try
            {
                // Failures are logged with the action type but never shown through
                // HandleException.
                OnBestPracticeActionLinkClick(details);
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Falied to handle best practice action:" + details.ActionType, ex);
            }
        }

        private void panel_EditorLoosingFocus(bool selectForward)
        {
            // Moves focus on from the description panel in the requested direction. It visits only
            // tab stops, looks into nested controls, and wraps around at the end of the tab order.
            SelectNextControl(descriptionPanel1, selectForward, true, true, true);
        }

        /// <summary>
        /// Handles span click in top region of form - go to attachments view.
        /// </summary>
        private void attachmentsLink_Click(object sender, EventArgs e)
        {
            try
            {
                // The second ribbon tab is selected before the view switch, so the ribbon shows
                // the tab that belongs to that view.
                ribbonTab2.Selected = true;
                OnAttachmentView();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Handles span click in top region of form - go to process explorer view.
        /// </summary>
        private void subActionsLink_Click(object sender, EventArgs e)
        {
            try
            {
                // Selects the second ribbon tab before switching to the process explorer view.
                ribbonTab2.Selected = true;
                OnProcessExplorerView();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Handles span click in top region of form - go to Best Practice view.
        /// </summary>
        private void cDocBasicDetailsView1_ShowBestPractice(object sender, EventArgs e)
        {
            try
            {
                // Checks the button first so the ribbon state matches the view. This handler also
                // serves the respond panel's ExpandBestPractice event.
                btnBestPracticeView.Checked = true;
                ribbonTab2.Selected = true;
                OnBestPracticeView();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        #endregion

        #region Implementation of IEntityView

        public string GetEntityGuid()
        {
            // Returns null when no data is bound, and otherwise the primary doc's Reference.
            return data != null ? data.PrimaryDoc.Reference : null;
        }

        #endregion

        #region Implementation of IView

        public event EventHandler EditUpdates;

        #endregion

        #region Save Before Escaping Handling

        private void ShowTransparentPanel()
        {
                // Builds a floating Janus panel exactly the size of the form, placed at the form's
                // location, with its minimum and maximum sizes locked to that size. A progress bar
                // is centred inside it. The overlay is shown at 40% opacity, and maximizing is
                // disabled until ReleaseTransparentPanel runs.
                transparentPanel = new UIPanel("test");
                transparentPanelContainer = new UIPanelInnerContainer();
                transparentPanelProgressBar = new UIProgressBar();
                Controls.Add(transparentPanel);
                transparentPanel.Name = "uiPanel1";
                transparentPanel.CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
                transparentPanel.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
                transparentPanel.FloatingLocation = Location;
                transparentPanel.DockState = PanelDockState.Floating;
                transparentPanel.Size = Size;
                transparentPanel.MinimumSize = Size;
                transparentPanel.MaximumSize = Size;
                transparentPanelContainer.Controls.Add(transparentPanelProgressBar);
                transparentPanelContainer.Name = "uiPanel1Container";
                transparentPanel.InnerContainer = transparentPanelContainer;
                uiPanelManager1.Panels.Add(transparentPanel);
                transparentPanel.Show();
                transparentPanel.FloatingWindow.Opacity = 0.4;
                // The bar is half the panel's width and 30 pixels high, centred horizontally, with
                // its top at half the height. For example, an 800x600 form gives a 400x30 bar at
                // (200, 300).
                transparentPanelProgressBar.Size = new System.Drawing.Size(transparentPanel.Size.Width / 2, 30);
                transparentPanelProgressBar.Location = new System.Drawing.Point(transparentPanel.Size.Width / 2 - transparentPanelProgressBar.Size.Width / 2, transparentPanel.Size.Height / 2);
                transparentPanelProgressBar.Name = "uiProgressBar1";
                transparentPanelProgressBar.Anchor = AnchorStyles.Left | AnchorStyles.Right;
                MaximizeBox = false;
                Log.ClientLog.Debug($"Form size: ({Size.Width},{Size.Height})");
        }

        /// <summary>
        /// Removes the overlay. MaximizeBox is restored even when no panel exists. Disposing the
        /// container also disposes the progress bar inside it. Errors are logged without the
        /// exception details and are not rethrown.
        /// </summary>
        private void ReleaseTransparentPanel()
        {
            try
            {
                MaximizeBox = true;
                if (transparentPanel != null)
                {
                    Log.ClientLog.Debug("=====Disposing transparent panel");
                    uiPanelManager1.Panels.Remove(transparentPanel);
                    transparentPanel.Dispose();
                    transparentPanel = null;
                    transparentPanelContainer.Dispose();
                    transparentPanelContainer = null;
                }
            }
            catch
            {
                Log.ClientLog.Error("Failed to release transparent panel");
            }
        }

        /// <summary>
        /// Keeps the overlay in step with the form. When it exists, it takes the form's new size
        /// and location, and the progress bar is re-centred using the same half-width rule as
        /// ShowTransparentPanel.
        /// </summary>
        protected override void HandleResize()
        {
            base.HandleResize();
            Log.ClientLog.Debug("HandleResize in EntityForm");
            if (transparentPanel != null)
            {
                transparentPanel.SuspendLayout();
                Log.ClientLog.Debug($"Form size: ({Size.Width},{Size.Height})");
                transparentPanel.Size = new Size(new System.Drawing.Point(Size.Width, Size.Height));
                transparentPanel.Location = Location;
                transparentPanelProgressBar.Size = new System.Drawing.Size(transparentPanel.Size.Width / 2, 30);
                transparentPanelProgressBar.Location = new System.Drawing.Point(transparentPanel.Size.Width / 2 - transparentPanelProgressBar.Size.Width / 2, transparentPanel.Size.Height / 2);
                transparentPanel.ResumeLayout();
                transparentPanel.PerformLayout();
                Log.ClientLog.Debug($"Transparent panel size: ({transparentPanel.Size.Width},{transparentPanel.Size.Height})");
            }
        }

        #endregion


        private void cbSplitItems_CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Checked splits the item to its recipients; unchecked sets SplitItem.None.
            data.SplitToRecipients = cbSplitItems.Checked ? SplitItem.Recipients : SplitItem.None;
        }

        private void EntityForm_Shown(object sender, EventArgs e)
        {
            // Refreshes the user details in the edit panel once the form is first shown.
            cDocBasicDetailsView1.RefreshUserDetailsInEditPanel();
        }

        protected override void Dispose(bool disposing)
        {
            // Detaches the cache change handler whatever the value of disposing. Otherwise the
            // proxy singleton's event would keep a reference to this form and keep calling
            // EntityAPI_EntityChanged on it after disposal.
            ClientProxy.Instance.EntityAPI.EntityChanged -= EntityAPI_EntityChanged;

            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }
    }
}
