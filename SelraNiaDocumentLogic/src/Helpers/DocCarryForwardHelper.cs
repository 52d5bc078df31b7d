/*
 * Builds a carry-forward document: a new document is created from a template, filled with a clone
 * of the source document's main item, and given an action table holding the items that
 * CarryForwardHelper selects from the server's latest copies of the source items. The flow runs
 * ShowCarryForwardDialog to collect CarryForwardArguments, GenerateCFProgressDialog to put a
 * progress dialog on the host, and BeginGenerateCarryForward to run GenerateCarryForward on a
 * background thread. Errors on that thread are published rather than thrown. The progress dialog
 * is shared through Globals.HostApplication.ProgressDialog, and CloseCarryForwardDialog clears it.
 * The static fields hold the values from the most recent constructor call, across all instances.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Logic.Document;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.Logic.Utils;
using SelraNia.Client.View.Document;
using SelraNia.Client.View.Dialogs;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Meeting;
using SelraNia.Document.Common.Interfaces.Host;
using SelraNia.Document.Logic.ActionTables;
using SelraNia.Shared.Resources.Messages;
using Microsoft.Office.Interop.Word;

namespace SelraNia.Document.Logic.Helpers
{
    public class DocCarryForwardHelper
    {
        /// <summary>
        /// Source document's extender; static, so every constructor call overwrites it for all
        /// instances and for the static ShowCarryForwardDialog.
        /// </summary>
        private static IDocumentExtender _docExtender;
        /// <summary>
        /// The new document's logic, assigned on the worker thread in GenerateCarryForward; it
        /// stays set after a run ends.
        /// </summary>
        private DocumentLogic docLogic;
        private static long UserID;
        private ProgressDialog _carryForwardProgressDialog;
        public ProgressDialog CFProgressDialog
        {
            get
            {
                return _carryForwardProgressDialog;
            }
            set
            {
                _carryForwardProgressDialog = value;
            }

        }
        public DocCarryForwardHelper(IDocumentExtender docExtender, long userID)
        {
            _docExtender = docExtender;
            UserID = userID;
        }

        /// <summary>
        /// The dialog is stored on the host as well as in this instance, because
        /// CloseCarryForwardDialog reads it back from the host.
        /// </summary>
        public void GenerateCFProgressDialog()
        {
            Globals.HostApplication.ProgressDialog = new ProgressDialog();
            CFProgressDialog = (ProgressDialog)Globals.HostApplication.ProgressDialog;
            CFProgressDialog.SetText(Properties.Resources.CarryForwardGenerating);
        }

        /// <summary>
        /// Returns false when the user does not confirm; CFargs is still assigned, with templateID
        /// -1 and null paths unless an extender is set.
        /// </summary>
        public static bool ShowCarryForwardDialog(out CarryForwardArguments CFargs)
        {
            string nametemplatePath = null;
            CFargs = new CarryForwardArguments();

            CFargs.templateID = -1;
            CFargs.templatePath = null;
            CFargs.selectedTableFormat = null;

            if (_docExtender != null)
            {
                CFargs.templateID = _docExtender.DocVariableFacade.DocData.GetMainItem().Datasource.PrimaryDoc.CustomTemplateID;
                // Returns the template path and, through the out parameter, the name shown in the
                // dialog.
                CFargs.templatePath = AttachmentHelper.GetActionTypeDotTemplatePath(UserID, CFargs.templateID, out nametemplatePath);
            }

            CarryForwardDialog dialog = new CarryForwardDialog();
            dialog.TableFormat = ActionTableManager.Instance.FileList;

            if (CFargs.templatePath != null)
            {
                dialog.TemplatePath = nametemplatePath;
            }

            // Modal call; it blocks until the user closes the carry-forward dialog.
            DialogResult result = dialog.ShowDialog(WindowHelper.GetCurrentMainWindow());

            if (result != DialogResult.OK)
            {
                return false;
            }

            // A kept template uses the path found above, unless no name was found, in which case
            // the dialog's path is used; clearing the template sets the path to null, so
            // CreateDocumentExtender receives null.
            if (dialog.HasTemplate)
            {
                if (nametemplatePath == null)
                {
                    CFargs.templatePath = dialog.TemplatePath;
                }
            }
            else
            {
                CFargs.templatePath = null;
            }

            if (dialog.TableFormat != null)
            {
                // Only the first entry of the dialog's TableFormat list is used.
                CFargs.selectedTableFormat = dialog.TableFormat[0];
            }

            return true;
        }

        /// <summary>
        /// Closes whichever progress dialog the host currently holds. It marshals to the dialog's
        /// thread when called from the worker, then clears the host reference so a second call does
        /// nothing.
        /// </summary>
        public void CloseCarryForwardDialog()
        {
            if (Globals.HostApplication.ProgressDialog != null)
            {
                _carryForwardProgressDialog = (ProgressDialog)Globals.HostApplication.ProgressDialog;

                if (_carryForwardProgressDialog.InvokeRequired)
                {
                    _carryForwardProgressDialog.Invoke(new MethodInvoker(_carryForwardProgressDialog.Close));
                }
                else
                {
                    _carryForwardProgressDialog.Close();
                }

                Globals.HostApplication.ProgressDialog = null;
            }
        }

        /// <summary>
        /// Copies both cultures so resources and formatting on the worker match the caller. The
        /// returned thread lets the caller wait for the run.
        /// </summary>
        public Thread BeginGenerateCarryForward(CarryForwardArguments CFargs)
        {
            ParameterizedThreadStart pt = GenerateCarryForward;
            Thread genThread = new Thread(pt);
            genThread.Name = "CARRY_FORWARD";

            genThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            genThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;

            genThread.Start(CFargs);
            return genThread;
        }

        /// <summary>
        /// Does nothing when no items qualify for carry forward, so no empty action table is
        /// inserted.
        /// </summary>
        public void AddCarriedForwardItems(DocumentLogic docLogic, IDocumentExtender newExtender, List<CDocDataSet> AllItems, string selectedTableFormat)
        {
            List<CDocDataSet> CarriedForwardDocItems = CarryForwardHelper.Instance.GetCarryForwardItems(AllItems);

            if (CarriedForwardDocItems.Count == 0)
            {
                return;
            }

            CreateActionTableWithDocs(docLogic, newExtender, selectedTableFormat, CarriedForwardDocItems);
        }

        /// <summary>
        /// Reuses the first action table it finds. Otherwise it inserts one at the end of the
        /// header edit area, or at position 0 when there is none. This path requires a table
        /// format.
        /// </summary>
        public void CreateActionTableWithDocs(DocumentLogic docLogic, IDocumentExtender newExtender, string selectedTableFormat, List<CDocDataSet> items)
        {
            ActionTableInfo actionTable = docLogic.ActionTableLogic.FindFirstActionTable(true);

            if (actionTable == null)
            {
                if (selectedTableFormat == null)
                {
                    throw new Exception("Error while trying to carryForward - No table format have been choosen.");
                }

                // Can be null - if no headerEditAreaExists due to freetext settings
                int position = 0;
                    HeaderEditAreaLogic headerLogic = new HeaderEditAreaLogic(docLogic);
                if (headerLogic.EditArea != null)
                {
                    position = headerLogic.EditArea.EndPosition;

                    // Handle image wrapping done on Header
                    position = newExtender.PreparePositionForEditArea(position, false, false);
                }
                // The cursor must be placed first because the table is inserted at the current
                // selection.
                newExtender.SetCursorPosition(position);

                docLogic.ActionTableLogic.InsertActionTableToSelection(selectedTableFormat, out actionTable);                
            }

            // The insert may still leave actionTable null; in that case the items are not added.
            if (actionTable != null)
            {
                CDocDataSet[] items2Arr = items.ToArray();
                docLogic.ActionTableLogic.AddExistingItems(items2Arr, actionTable);
            }
        }

        /// <summary>
        /// Thread entry point; it catches every exception so none escapes the background thread.
        /// </summary>
        public void GenerateCarryForward(Object CFargs)
        {
            try
            {
                GenerateCarryForward((CarryForwardArguments)CFargs);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.Publish(WindowHelper.GetCurrentMainWindow(), ex, Errors.DocumentCarryForwardFailed);
            }
        }

        /// <summary>
        /// Replaces the new document's template only when its ID differs from the source
        /// document's. It relies on docLogic, so it can run only after GenerateCarryForward has set
        /// that field.
        /// </summary>
        private void ChangeDocTemplateType()
        {
            long selectedTemplateId = _docExtender.DocVariableFacade.DocData.GetMainItem().Datasource.PrimaryDoc.CustomTemplateID;

            if (selectedTemplateId != docLogic.DocData.GetMainItem().Datasource.PrimaryDoc.CustomTemplateID)
            {
                CDocTemplateSync.ReplaceCDocTemplate(UserID, docLogic.DocData.GetMainItem().Datasource, selectedTemplateId, null);
            }
        }

        private void GenerateCarryForward(CarryForwardArguments CFargs)
        {
            bool success = false;
            IDocumentExtender docExtender = null;
            try
            {
                // Create a brand new document from the template path.
                docExtender = Globals.HostApplication.CreateDocumentExtender(CFargs.templatePath);
            }
            catch (COMException comEx)
            {
                // A COMException with a null template path goes on to the object overload, which
                // publishes it. With a path set, it is reported as a template error and generation
                // stops.
                if (CFargs.templatePath == null)
                {
					throw comEx;
                }

                ExceptionHandler.Instance.Publish(WindowHelper.GetCurrentMainWindow(), comEx, Errors.DocumentTemplateCurrupted);
                return;
            }

            try
            {
                bool UpdateContent = false;
                docLogic = new DocumentLogic(docExtender);

                // Remove refresh dialog showing - Should not be showed when generating CarryForward docs
                docLogic.ShowRefreshDialog = false;
                docLogic.SetUserID(UserID);
                // The new document is registered before conversion.
                Globals.AddinLogic.AddDocumentToList(docLogic);

                // The source document travels in CFargs as an object and is cast back here.
                docLogic.PublishType = ((DocumentLogic)CFargs.docLogic).PublishType;

                ClonedData clonedData = CloneHelper.GetClonedData(
                                            new List<DocumentItem>() 
                                            {
                                                ((DocumentLogic)CFargs.docLogic).DocData.GetMainItem()
                                            }, 
                                            UserID, false);

                if (clonedData != null && clonedData.DocItemList != null && clonedData.DocItemList.Count > 0)
                {
                    // Attachments are cleared so the new document does not inherit them. When
                    // cloning yields no item, the document is converted without data.
                    clonedData.DocItemList[0].Datasource.Attachments.Clear();
                    docLogic.ConvertToSelraNiaDocument(clonedData.DocItemList[0]);
                }
                else
                {
                    docLogic.ConvertToSelraNiaDocument();
                }

                // IDs come from the source document's underlying data sets. Their fresh server
                // copies both refresh the new document's metadata and serve as the candidates for
                // carry forward.
                List<long> docIds = new List<long>();
                foreach (CDocDataSet underlyingDocSet in _docExtender.DocVariableFacade.DocData.getUnderlyingDataSets())
                {
                    docIds.Add(underlyingDocSet.PrimaryDoc.DocID);
                }

                CDocDataSet[] updatedDocSets = UpdateFetcher.GetUpdatedCDocsFromServer(UserID, null, docIds.ToArray());
                docLogic.RefreshMetaData(updatedDocSets);
                
                AddCarriedForwardItems(docLogic, docExtender, new List<CDocDataSet>(updatedDocSets), CFargs.selectedTableFormat);
                ChangeDocTemplateType();
                
                if (docLogic.HeaderExists())
                {
                    UpdateContent = true;
                }

                if (UpdateContent)
                {
                    docLogic.HeaderEditArea.Render(false, false, true, -1, false);
                }

                // The progress dialog is closed before success is set, so the finally block closes
                // it again only when a step before this one failed.
                CloseCarryForwardDialog();
                success = true;

                // Changed items are serialized before the new document window is activated.
                docExtender.DocVariableFacade.SerializeChangedItems();

                Globals.AddinLogic.SetActiveDocument(docLogic);
                docExtender.ActivateDocumentWindow();
                docLogic.ActivateInitializedDocument();

                SelraNia.Common.Logging.Log.ClientLog.Info("Carry Forward ended");
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.Publish(
                    WindowHelper.GetCurrentMainWindow(), ex, Errors.DocumentCarryForwardFailed);

            }
            finally
            {
                if (!success)
                {
                    this.CloseCarryForwardDialog();
                }

                // This runs even when the DocumentLogic constructor threw before docLogic was set, so
                // here docLogic can be null or can still hold an earlier run's value.
                if (docLogic != null)
                {
                    docLogic.ShowRefreshDialog = true;
                }
            }
        }
    }
}
