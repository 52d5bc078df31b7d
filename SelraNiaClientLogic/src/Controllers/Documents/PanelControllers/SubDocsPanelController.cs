/*
 * Controls the sub-documents panel of an open document, and keeps DocDataSource and the panel's
 * grid in step. Row 0 of DocDataSource.Docs is the source document, and every later row is a
 * sub-document. Linking an existing document, by search selection or by drag and drop, checks that
 * it is not already present and that no meeting would nest in a meeting. It then picks a
 * SetParentChildRelation manager by the source document's type, loads the row with IsPrimary
 * cleared, and calls BindData to rebuild the flat grid view. Creating, duplicating and searching
 * begin with SaveChangesWithPrompt and stop when it returns false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using SelraNia.Client.Common;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Logic.Managers;
using SelraNia.Client.Logic.Factories;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI;
using SelraNia.Client.UI.Documents;
using SelraNia.Client.UI.Documents.UserControls;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;


namespace SelraNia.Client.Logic.Controllers.Documents.PanelControllers
{
	internal class SubDocsPanelController : BaseDocumentPanelController
	{
		internal SubDocsPanelController(long userID, SubDocsPanel panel)
			: base(userID, panel)
		{ }

        /// <summary>
        /// The as-cast yields null if the base user control is not a SubDocsPanel.
        /// </summary>
        private SubDocsPanel SubDocsPanel
        {
            get
            {
                return m_userControl as SubDocsPanel;
            }
        }

        /// <summary>
        /// The base registration runs first. The panel's OpenDoc event is wired to
        /// SubDocsPanel_OpenParentDoc, which opens whatever document ID the event carries.
        /// </summary>
        protected override void RegisterEvents()
        {
        	base.RegisterEvents();

        	SubDocsPanel.OpenSubDoc += SubDocsPanel_OpenSubDoc;
            SubDocsPanel.RemoveSubDoc += SubDocsPanel_RemoveSubDoc;
            SubDocsPanel.AddNewDoc += SubDocsPanel_AddNewDoc;
            SubDocsPanel.SelectDoc += SubDocsPanel_SelectDoc;
            SubDocsPanel.DuplicateSubDoc += SubDocsPanel_DuplicateSubDoc;
            SubDocsPanel.GridSelectionChanged += SubDocsPanel_GridSelectionChanged;
            SubDocsPanel.DropExistingDoc += SubDocsPanel_DropExistingDoc;
            SubDocsPanel.OpenTemplateManager += SubDocsPanel_OpenTemplateManager;
            SubDocsPanel.OpenDoc += SubDocsPanel_OpenParentDoc;
            SubDocsPanel.OpenExisting += SubDocsPanel_OpenExisting;
        }

        private void SubDocsPanel_SelectDoc(object sender, CreateDocumentEventArgs e)
        {
            // Passes the chosen template and the whole source data set to MeetingManager, which
            // does the selection and creation.
            MeetingManager.Instance.SelectAndCreateSubDocument(UserID, e.TemplateId, DocDataSource);
        }

        private void SubDocsPanel_OpenExisting(object sender, EventArgs e)
        {
            // The connection is checked before anything else, then pending edits are saved. If
            // SaveChangesWithPrompt returns false, nothing is searched or linked.
            ConnectionHelper.EnsureClientConnected();
            if (!SaveChangesWithPrompt())
            {
                return;
            }

            // The search result pairs a document ID with its status, and an ID of 0 means nothing
            // was selected.
            KeyValuePair<long, StatusEnum> keyValue = SearchManager.Instance.SelectedDocumentDetails(UserID);
            long selectedDocId = keyValue.Key;
            if (selectedDocId == 0)
            {
                return;
            }

            // Rejects linking the source document to itself, since row 0 is the source.
            if (selectedDocId == DocDataSource.Docs[0].DocID)
            {
                MessagesHandler.Instance.ShowMessage(Shared.Resources.Messages.Validations.DocAdditionFailedSelf);
                return;
            }

            // A filter such as "DocID=42" finds any row already listed, so the same document is
            // never added twice.
            if (DocDataSource.Docs.Select("DocID=" + selectedDocId).Length > 0)
            {
                MessagesHandler.Instance.ShowMessage(Shared.Resources.Messages.Validations.DocAdditionFailedExists);
                return;
            }

            // A null status leaves sourceDocStatus null, so sourceDocIsDraft is false and a
            // document of any status may then be added.
            StatusEnum? sourceDocStatus = null;
            if (this.DocDataSource.Docs[0].IsStatusNull() == false)
            {
                sourceDocStatus = (StatusEnum)this.DocDataSource.Docs[0].Status;
            }

            bool sourceDocIsDraft = 
                sourceDocStatus == StatusEnum.Draft ||
                sourceDocStatus == StatusEnum.Recovered ||
                sourceDocStatus == StatusEnum.Pending;

            StatusEnum addedDocStatus = keyValue.Value;
            bool addedDocIsDraft =
                addedDocStatus == StatusEnum.Draft ||
                addedDocStatus == StatusEnum.Recovered ||
                addedDocStatus == StatusEnum.Pending;

            // Only a draft-like source (Draft, Recovered or Pending) is restricted. It refuses a
            // child whose status is outside those three, while a non-draft source accepts children
            // of every status.
            if (sourceDocIsDraft && !addedDocIsDraft)
            {
                MessagesHandler.Instance.ShowMessage(Shared.Resources.Messages.Validations.DocAdditionFailedPublishToDraft);
                return;
            }

            // Retrieve selected document from server
            CDocDataSet selectedDocDs = ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(this.UserID, selectedDocId);

            // This check runs only after the selected document has been fetched from the cache,
            // because it needs that document's type.
            if (DocDataSource.Docs[0].DocType == (int)DocTypeEnum.Meeting &&
                selectedDocDs.Docs[0].DocType == (int)DocTypeEnum.Meeting)
            {
                MessagesHandler.Instance.ShowMessage(Shared.Resources.Messages.Errors.MeetingCantBeAddedAsMeetingSubDoc);
                return;
            }

            // The manager is chosen by the source document's type. For any other type no relation
            // is set, but the row is still added below.
            switch (((CDocDataSet)this.DataSource).Docs[0].DocType)
            {
                case (int)DocTypeEnum.Task:
                    TaskManager.Instance.SetParentChildRelation((CDocDataSet)this.DataSource, selectedDocDs, true);
                    break;
                case (int)DocTypeEnum.Meeting:
                    MeetingManager.Instance.SetParentChildRelation((CDocDataSet)this.DataSource, selectedDocDs, true);
                    break;
                case (int)DocTypeEnum.Decision:
                    DecisionManager.Instance.SetParentChildRelation((CDocDataSet)this.DataSource, selectedDocDs, true);
                    break;
            }

            // The selected document's FromUser, CreateByDelegate and CreatedBy users are copied
            // into this data set's Users table when missing. If FromUser and CreatedBy are both 7,
            // the first pass adds user 7, and the second pass finds it present and gets null.
            long[] userIDs = new long[] { selectedDocDs.Docs[0].FromUser, selectedDocDs.Docs[0].CreateByDelegate, selectedDocDs.Docs[0].CreatedBy };
            foreach (long id in userIDs)
            {
                CDocDataSet.UsersRow row = GetUserRowByUserID(selectedDocDs, id);
                if (row != null)
                {
                    ((CDocDataSet)this.DataSource).Users.AddUsersRow(row);
                }
            }

            // Add selected doc to sub-docs list
            this.DocDataSource.Docs.LoadDataRow(selectedDocDs.Docs[0].ItemArray, false);

            // Set IsPrimary attribute to false (sub-doc is not primary)
            this.DocDataSource.Docs.FindByDocID(selectedDocDs.Docs[0].DocID).IsPrimary = false;

            // Bind grid
            this.BindData();
        }

        /// <summary>
        /// Builds a detached copy of the user's row from cDocDs, or returns null when this data
        /// source already has that principal; the caller adds the returned row. Indexing [0] throws
        /// IndexOutOfRangeException if cDocDs has no row for the ID.
        /// </summary>
        private CDocDataSet.UsersRow GetUserRowByUserID(CDocDataSet cDocDs, long userID)
        {
            if(((CDocDataSet)this.DataSource).Users.Select("PrincipalID = " + userID).Length == 0)
            {
                var newUserRow = ((CDocDataSet)this.DataSource).Users.NewRow();
                newUserRow.ItemArray = (object[])cDocDs.Users.Select("PrincipalID = " + userID)[0].ItemArray.Clone();

                return newUserRow as CDocDataSet.UsersRow;
            }
            return null;
        }

        /// <summary>
        /// Opens the document whose ID the event carries, through ABClient.
        /// </summary>
        private void SubDocsPanel_OpenParentDoc(object sender, EventArgs<long> e)
        {
            ABClient.Open(this.UserID, e.Argument);
        }

        /// <summary>
        /// Ends editing on the hosting form first so pending edits reach the data. A template ID of
        /// 0 means none was chosen, so the host storage's selected template for that document type
        /// is used when host storage exists; otherwise the ID stays 0.
        /// </summary>
        private void SubDocsPanel_AddNewDoc(object sender, CreateDocumentEventArgs e)
        {
            ((BaseForm)this.m_userControl.FindForm()).OnEndEdit();
            long templateID = e.TemplateId;
            if (templateID == 0)
            {
                if (ABClient.API.HostStorage != null)
                {
                    templateID = ABClient.API.HostStorage.GetSelectedTemplateID(this.UserID, e.DocType);
                }
            }
            // Task and Decision go through the shared creation path. Meeting goes through
            // CreateNewSubMeeting, and any other type creates nothing.
            switch (e.DocType)
            {
                case DocTypeEnum.Task:
                    CreateNewSubTask(templateID);
                    break;
                case DocTypeEnum.Decision:
                    CreateNewSubDecision(templateID);
                    break;
                case DocTypeEnum.Meeting:
                    CreateNewSubMeeting(templateID);
                    break;
            }
        }


        #region ApplicationController overide methods

        /// <summary>
        /// Each column maps to the same name. The flat view is built for this user with an empty
        /// second map, bound together with the full data set, and then the selection is cleared so
        /// no row starts selected.
        /// </summary>
        internal override void BindData()
        {
            Hashtable mapcols = new Hashtable();

            mapcols.Add("Priority", "Priority");
            mapcols.Add("IsDirty", "IsDirty");
            mapcols.Add("UserStatus", "UserStatus");
            mapcols.Add("AttachmentCount", "AttachmentCount");
            mapcols.Add("Subject", "Subject");
            mapcols.Add("FromUser", "FromUser");
            mapcols.Add("Recipients", "Recipients");
            mapcols.Add("DueDate", "DueDate");
            mapcols.Add("AppearsIn", "AppearsIn");
            mapcols.Add("AppearsInDocType", "AppearsInDocType");
            mapcols.Add("StartDate", "StartDate");
            mapcols.Add("Reference", "Reference");
            mapcols.Add("StatusDate", "StatusDate");
            mapcols.Add("DocType", "DocType");

            DataTable data = DocFactory.Instance.GetFlatDocView(this.UserID, this.DataSource as CDocDataSet, mapcols, new Hashtable());

            this.SubDocsPanel.Bind(data, this.DataSource as CDocDataSet);
            ((SubDocsPanel)this.m_userControl).RemoveRowSelection();
        }


        /// <summary>
        /// currentDocRow is row 0 of the selected row's table, which is the source document. Delete
        /// needs the source to allow sub-documents, the source not to be a meeting, and the
        /// selected row to have been created by this user. Duplicate needs only the first two, and
        /// Open is always allowed.
        /// </summary>
        private void SubDocsPanel_GridSelectionChanged(object sender, DataRowEventArgs e)
        {
            CDocDataSet.DocsRow selectedRow = (CDocDataSet.DocsRow)e.Row;
            bool isMeetingDoc = this.DocDataSource.Docs[0].DocType == (int)DocTypeEnum.Meeting;
            CDocDataSet.DocsRow currentDocRow = ((CDocDataSet.DocsDataTable)selectedRow.Table)[0];
            ((SubDocsPanel)this.m_userControl).CanDelete = currentDocRow.CanAddSub && !isMeetingDoc && selectedRow.CreatedBy == this.UserID;
            ((SubDocsPanel)this.m_userControl).CanDuplicate = currentDocRow.CanAddSub && !isMeetingDoc;
            ((SubDocsPanel)this.m_userControl).CanOpen = true;
            ((SubDocsPanel)this.m_userControl).SetDuplicateButtonForTaskDecision();
        }


        /// <summary>
        /// Nothing happens unless the save succeeds. A meeting sub-document is duplicated through
        /// ABClient. Any other type is duplicated through TaskManager, linked to the source through
        /// TaskManager, and then opened by the manager that matches the duplicate's own type.
        /// </summary>
        private void SubDocsPanel_DuplicateSubDoc(object sender, DataRowEventArgs e)
        {
            if (this.SaveChangesWithPrompt())
            {
                CDocDataSet.DocsRow subDocRow = e.Row as CDocDataSet.DocsRow;
                if (subDocRow.DocType == (int)DocTypeEnum.Meeting)
                {
                    this.DuplicateDocument(this.UserID, subDocRow.DocID);
                }
                else
                {
                    // Duplicate sub-doc
                    CDocDataSet dupDs = TaskManager.Instance.Duplicate(this.UserID, TaskManager.Instance.GetDocument(this.UserID, subDocRow.DocID));

                    // If duplicated is failed (user has rejected the assignment prompt, for instance),
                    // then do nothing
                    if (dupDs == null) return;

                    TaskManager.Instance.SetParentChildRelation((CDocDataSet)this.DataSource, dupDs, true);

                    switch ((DocTypeEnum)dupDs.Docs[0].DocType)
                    {
                        case DocTypeEnum.Task:
                            TaskManager.Instance.Open(UserID, dupDs);
                            break;
                        case DocTypeEnum.Decision:
                            DecisionManager.Instance.Open(UserID, dupDs);
                            break;
                        case DocTypeEnum.Meeting:
                            MeetingManager.Instance.Open(UserID, dupDs);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Loads the meeting through MeetingManager and passes it to ABClient.Duplicate with true
        /// as its last argument.
        /// </summary>
        private void DuplicateDocument(long userID, long docID)
        {
            CDocDataSet dupDs;

            // Get the document in the local variable
            dupDs = MeetingManager.Instance.GetDocument(userID, docID);

            ABClient.Duplicate(userID, dupDs, true);
        }

        /// <summary>
        /// When the table holds more than the source row, the child's cached data set loses its
        /// DocParents row for the source. Delete followed by AcceptChanges removes that row from
        /// the table outright, not just marks it. The grid row is then always deleted and the grid
        /// rebound.
        /// </summary>
        private void SubDocsPanel_RemoveSubDoc(object sender, DataRowEventArgs e)
        {
            if (e != null && e.Row != null)
            {
                CDocDataSet.DocsDataTable dt = (CDocDataSet.DocsDataTable)e.Row.Table;
                if (dt.Count > 1)
                {
                    CDocDataSet.DocsRow r = (CDocDataSet.DocsRow)e.Row;

                    // first row in datatable is source Doc
                    long sourceDocID = dt[0].DocID;

                    long childDocID = r.DocID;

                    CDocDataSet cds = ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(this.UserID, childDocID);
                    CDocDataSet.DocParentsRow drRel = cds.DocParents.FindByParentID(sourceDocID);
                    if (drRel != null)
                    {
                        drRel.Delete();
                        drRel.AcceptChanges();
                    }
                }
                e.Row.Delete();
                this.BindData();
            }
        }

        /// <summary>
        /// Opens the clicked sub-document by its ID; a null event or row does nothing.
        /// </summary>
        private void SubDocsPanel_OpenSubDoc(object sender, DataRowEventArgs e)
        {
            if (e != null && e.Row != null)
            {
                CDocDataSet.DocsRow d = (CDocDataSet.DocsRow)e.Row;
                ABClient.Open(this.UserID, d.DocID);
            }
        }

        /// <summary>
        /// When the settings show the full templates manager, that manager is opened and nothing is
        /// created here. Otherwise the dialog returns the chosen template, where -1 means
        /// cancelled, and the sub-document type comes from the event argument.
        /// </summary>
        private void SubDocsPanel_OpenTemplateManager(object sender, EventArgs<DocTypeEnum> e)
        {
            if (ClientProxy.Instance.ABSettings.UI.ShowTemplatesManager)
            {
                TemplateManager.Instance.OpenManager(this.UserID);
            }
            else
            {
                long selectedTemplateID = TemplateManager.Instance.OpenManagerAsDialog(this.UserID);
                if (selectedTemplateID == -1)
                {
                    return;
                }
                switch (e.Argument)
                {
                    case DocTypeEnum.Decision:
                        CreateNewSubDecision(selectedTemplateID);
                        break;
                    case DocTypeEnum.Meeting:
                        CreateNewSubMeeting(selectedTemplateID);
                        break;
                    case DocTypeEnum.Task:
                        CreateNewSubTask(selectedTemplateID);
                        break;
                }
            }
        }

        /// <summary>
        /// The drag data is unboxed as a long, so data without a long payload throws here.
        /// </summary>
        private void SubDocsPanel_DropExistingDoc(object sender, DragEventArgs e)
        {
            long droppedDocID = (long)e.Data.GetData(typeof(long));

            // Docs includes the source in row 0, so dropping the source onto itself is caught here
            // as well as any existing child.
            if (this.DocDataSource.Docs.FindByDocID(droppedDocID) != null)
            {
                ExceptionHandler.Instance.Publish(Shared.Resources.Messages.Validations.DocAdditionFailedExistsInChildren);
                return;
            }

            // A document that is already a parent of the source is refused, so it cannot also
            // become the source's child.
            if (this.DocDataSource.DocParents.FindByParentID(droppedDocID) != null)
            {
                ExceptionHandler.Instance.Publish(Shared.Resources.Messages.Validations.DocAdditionFailedExistsInParent);
                return;
            }

            CDocDataSet droppedDocDs = TaskManager.Instance.GetDocument(this.UserID, droppedDocID);

            // Unlike OpenExisting, a drop is not checked for draft status, copies no user rows,
            // and reports its refusals through ExceptionHandler instead of MessagesHandler.
            if (DocDataSource.Docs[0].DocType == (int)DocTypeEnum.Meeting &&
                droppedDocDs.Docs[0].DocType == (int)DocTypeEnum.Meeting)
            {
                ExceptionHandler.Instance.Publish(Shared.Resources.Messages.Errors.MeetingCantBeAddedAsMeetingSubDoc);
                return;
            }

            switch (((CDocDataSet)this.DataSource).Docs[0].DocType)
            {
                case (int)DocTypeEnum.Task:
                    TaskManager.Instance.SetParentChildRelation((CDocDataSet)this.DataSource, droppedDocDs, true);
                    break;
                case (int)DocTypeEnum.Meeting:
                    MeetingManager.Instance.SetParentChildRelation((CDocDataSet)this.DataSource, droppedDocDs, true);
                    break;
                case (int)DocTypeEnum.Decision:
                    DecisionManager.Instance.SetParentChildRelation((CDocDataSet)this.DataSource, droppedDocDs, true);
                    break;
            }

            // Add dropped doc to sub-docs list
            this.DocDataSource.Docs.LoadDataRow(droppedDocDs.Docs[0].ItemArray, false);

            // Set IsPrimary attribute to false (sub-doc is not primary)
            this.DocDataSource.Docs.FindByDocID(droppedDocDs.Docs[0].DocID).IsPrimary = false;

            // Bind grid
            this.BindData();
        }

        private void CreateNewSubTask(long templateID)
        {
            CreateNewSubDocument(TaskManager.Instance, templateID);
        }

        private void CreateNewSubDecision(long templateID)
        {
            CreateNewSubDocument(DecisionManager.Instance, templateID);
        }

        private void CreateNewSubMeeting(long templateID)
        {
            this.SaveChangesWithPrompt();
        }

        /// <summary>
        /// Stops if saving fails or the manager returns null. The manager receives the source data
        /// set, and the grid is rebound from DataSource before the new sub-document is opened.
        /// </summary>
        private void CreateNewSubDocument(BaseDocumentManager manager, long templateID)
        {
            if (this.SaveChangesWithPrompt())
            {
                CDocDataSet newSubDs = manager.Create(this.UserID, templateID, this.DataSource as CDocDataSet);

                // If create doc is failed, then do nothing
                if (newSubDs == null) return;

                this.BindData();
                manager.Open(UserID, newSubDs);
            }
        }

        #endregion ApplicationController overide methods
    }
}
