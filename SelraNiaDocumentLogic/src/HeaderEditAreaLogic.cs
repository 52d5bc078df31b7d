/*
 * Manages the single header area of a Word document. The constructor finds the first metadata item
 * of type Meeting and resolves its edit area by item GUID. OpenEditWindow shows a properties
 * dialog where the user picks a header format and publish method, or removes the header. The
 * dialog's approval-process button loads a cached document and either opens its matching parent
 * item or builds a new draft task that carries a PDF of the open document. Windows opened this way
 * are registered with the document's edit window manager, and when one closes, its result may
 * publish the item.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Meeting;
using SelraNia.Common.Types;
using SelraNia.Common.Validation;
using SelraNia.Document.Common;
using SelraNia.Document.Common.Interfaces.Host;
using SelraNia.Document.Common.Interfaces.Logics;
using SelraNia.Document.Logic.Helpers;
using SelraNia.Client.API;
using SelraNia.Client.Common.Interfaces.Managers;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Common.View;
using SelraNia.Client.Logic;
using SelraNia.Client.Logic.Factories;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Client.View;
using SelraNia.Client.View.Document;
using Microsoft.Office.Interop.Word;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Process.Proxy;

namespace SelraNia.Document.Logic
{
    /// <summary>
    ///     Logic for header edit area - including edit area and type specific logic
    /// </summary>
    public class HeaderEditAreaLogic : EditAreaLogic
    {
        /// <summary>
        ///     Return document header if it exists
        /// </summary>
        public override IEditArea EditArea
        {
            // When no area has been assigned but a header item exists, the area is looked up by
            // GUID on each read, so an area added after construction is still found; the lookup
            // result is not stored.
            get
            {
                if (base.EditArea == null && DocItem != null) //get header
                {
                    return DocLogic.DocExtender.GetEditAreaByGuid(DocItem.ItemGuid);
                }
                return base.EditArea;
            }
            set
            {
                base.EditArea = value;
            }
        }

        public override CDocDataSet Datasource
        {
            get
            {
                return base.Datasource;
            }
            // Both description fields of the incoming data set are blanked and then accepted, so
            // the clearing is not counted as a pending change before the data set becomes the
            // source.
            set
            {
                //clear the html 
                value.PrimaryDoc.DescriptionHTML = value.PrimaryDoc.DescriptionText = string.Empty;
                value.PrimaryDoc.AcceptChanges();
                base.Datasource = value;
            }
        }
        /// <summary>
        ///     Create logic for edit area that points to given document item
        /// </summary>
        /// <param name="parentDocument">owner document logic</param>
        public HeaderEditAreaLogic(DocumentLogic parentDocument)
            : base(parentDocument)
        {
            // If the metadata holds no Meeting item, DocItem stays null and no edit area is
            // resolved, so EditArea later returns only what the base holds.
            _docItem = FindHeaderItemInMetaData();

            if (DocItem != null)
                _editArea = DocLogic.DocExtender.GetEditAreaByGuid(DocItem.ItemGuid);
        }

        public override bool IsHeaderItem
        {
            get { return true; }
        }
        /// <summary>
        ///   Create new document item
        /// </summary>
        /// <param name="userId">user identifier</param>
        protected override void CreateDocItem(long userId, long typeId)
        {
            // Creation is refused when the known header item already has an edit area in the
            // document.
            ValidateHeaderSingularity();

            // The new item gets type Meeting, which is the type FindHeaderItemInMetaData searches
            // for, so the constructor of a later instance picks it up as the header.
            CreateDocItem(userId, DocTypeEnum.Meeting, typeId);
        }

        #region overrides

        /// <summary>
        /// The format path is dropped and the call routes to the two-argument overload, so every
        /// creation path passes the singularity check.
        /// </summary>
        protected override void CreateDocItem(long userId, long typeId, string formatPath)
        {
            CreateDocItem(userId, typeId);
        }

        private void ValidateHeaderSingularity()
        {
            // With no header item yet there is nothing to collide with; once an area with the
            // item's GUID exists, a second header is rejected.
            if (DocItem == null)
                return;
            if (DocLogic.DocExtender.GetEditAreaByGuid(DocItem.ItemGuid) != null)
            {
                throw new NotSupportedException("A single document can't hold more than a single header area");
            }
        }

        #endregion
        #region virtual methods

        /// <summary>
        /// Neither parameter is read here; the dialog's result alone decides between cancel, delete
        /// and re-render.
        /// </summary>
        public override void OpenEditWindow(ItemEditingStatus editingStatus, bool typeSpecificFormat)
        {
            DocumentPropertiesDialog f = new DocumentPropertiesDialog();
            f.HeaderTypes = GetHeaderEditAreaTemplatesList();

            // An area the host reports as deleted counts as absent, so the dialog shows no header
            // on the document.
            bool isSrcDocHeader = EditArea != null && !EditArea.IsDeleted();

            f.IsHeaderOnDocument = isSrcDocHeader;
            
            //set default header template from ABConfig_8.8 if exists
            string defaultHdrPath = "";
            defaultHdrPath = ClientProxy.Instance.ABSettings.Document.DotDefaultHeaderTemplateOnInit;
            // When the item still uses the configured on-init default template, it is switched to
            // the on-update template before the dialog opens, so the dialog preselects the newer
            // format. DocItem must be non-null at this point.
            if (!String.IsNullOrEmpty(defaultHdrPath) && DocItem.FormatPath == defaultHdrPath)
            {
                string newHeaderPath = "";
                newHeaderPath = ClientProxy.Instance.ABSettings.Document.DotDefaultHeaderTemplateOnUpdate;
                if (!String.IsNullOrEmpty(newHeaderPath))
                {
                    DocItem.FormatPath = newHeaderPath;
                    EditingPreferencesHelper.ActionDocFormat = newHeaderPath;
                }
            }
            // Only the path string identifies the selection; the key is left null.
            f.SelectedHeaderFormat = new KeyValuePair<IPathProperty, string>(null, DocItem.FormatPath);
            
            f.PublishMethod = DocLogic.PublishType;
            f.OnApprovalProcessClick += OnApprovalProcessClick;
            f.DataBind(DocLogic.UserID, DocItem.Datasource);

            if (f.ShowDialog() != DialogResult.OK)
            {
                // On cancel, an area that was present is exited and nothing is saved.
                if (isSrcDocHeader) EditArea.Exit();
                return;
            }

            // Changed document variables are serialized before the dialog's choices are applied.
            DocLogic.DocExtender.DocVariableFacade.SerializeChangedItems();

            DocLogic.PublishType = f.PublishMethod;

            // Unchecking the header deletes the area only if one exists; otherwise nothing
            // changes.
            if (!f.IsHeaderOnDocument)
            {
                if (EditArea != null)
                    Delete();
            }
            else
            {
                // The chosen format is stored on the item and in the editing preferences before
                // rendering, so the render uses the new template.
                DocItem.FormatPath = f.SelectedHeaderFormat.Value;
                EditingPreferencesHelper.ActionDocFormat = f.SelectedHeaderFormat.Value;
                Render(false, false, true, -1, false);
            }
        }

        /// <summary>
        /// Opens a non-modal editor for the given data set, wrapped in a new DocumentItem that
        /// serves as both edited and original item. The editor uses the current keyboard culture,
        /// the document's text direction and ValidateItem. The window is registered with the
        /// manager so closeDelegate runs when it closes.
        /// </summary>
        private void OpenNewEditWindow(ItemEditingStatus editingStatus, bool typeSpecificFormat, ItemWindowDelegate closeDelegate, CDocDataSet doc)
        {
            // Update area indexes
            DocLogic.DocExtender.GetAllEditAreas(BookmarkType.Item);
            // Edit area indexes are refreshed, item bookmarks first and then all areas, before the
            // editor opens.
            DocLogic.DocExtender.GetAllEditAreas();

            // get the current input language
            System.Globalization.CultureInfo cultureInfo = SelraNia.Client.UI.HtmlEditor.NativeMethods.GetKeyboardCulture();
            // The edited item is always marked as not appearing in the document.
            bool headerAndAppendsOnDoc = false;

            // create the item and edit window
            DocumentItem item = new DocumentItem(doc);

            DialogEditParams editParams = new DialogEditParams();
            editParams.UserID = DocLogic.UserID;
            editParams.DocItem = item;

            editParams.Modal = false;
            editParams.IsFirstItem = false;
            editParams.IsLastItem = false;
            editParams.ApprearsInDocument = headerAndAppendsOnDoc;
            editParams.RTL = _docLogic.DocExtender.IsTextDirectionRTL;
            editParams.Culture = cultureInfo;
            editParams.Formats = EditAreaTemplateHelper.LanguagesList;
            editParams.AllowMinimize = true;
            editParams.ValidationDelegate = ValidateItem;

            EntityViewOptions viewOptions = new EntityViewOptions();
            // Neighbour navigation is disabled because this editor stands alone, outside any list
            // of document items.
            viewOptions.AllowNextItem = viewOptions.AllowPreviousItem = false;
            viewOptions.AlwaysSaveBeforeDuplicate = true;

            IWin32Window owner = WindowHelper.GetCurrentMainWindow();

            IEntityView newView = ABClientAPI.CDocManager.Edit(editParams, viewOptions);
            ItemEditWindow iw = new ItemEditWindow(item, item, editingStatus, newView, closeDelegate, owner, typeSpecificFormat);
            DocLogic.ItemEditWindowManager.Add(iw);
        }

        private void ValidateItem(ValidationInfo info)
        {
            // Validation runs only when the document data asks for validation on save; otherwise
            // any input is accepted.
            if (_docLogic.DocData.ValidateItemsOnSave)
            {
                SelraNia.Client.Logic.Helpers.EntityFormActionsHelper.Instance.Validate(info.UserId, info.ValidatedData, info.ValidatorType, info.DataTemplate, info.PartOfDocument);
            }
        }

        /// <summary>
        /// The loaded document becomes the Datasource, and the setter clears its description
        /// fields. If a parent matching the approval sub-task already exists, that parent is opened
        /// for editing. Otherwise a new draft task of the sub-task type is built, but only when the
        /// approval process is allowed and the document is saved (DocID above zero), related to the
        /// user and still a draft.
        /// </summary>
        private void OnApprovalProcessClick(long docID, CTemplateDataset template)
        {
            CDocDataSet doc = ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(DocLogic.UserID, docID);
            // if we already have this doc as a parent on the document, we open it.
            // if not, we check the "You have a valid subject to edit" and open it.
            Datasource = doc;
            long parentID = -1;
            if (ApprovalProcessParentItemExists(Datasource, template, out parentID))
            {
                CDocDataSet parentDoc = ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(DocLogic.UserID, parentID);
                OpenNewEditWindow(ItemEditingStatus.NewItem, false, new ItemWindowDelegate(EditWindowClosedHandler), parentDoc);
            }
            else
            {
                // Only the first template row's approval settings are read; a null or empty
                // template does nothing.
                if (template != null && template.Template != null && template.Template.Count > 0)
                {
                    ApprovalProcess approvalProcess = new ApprovalProcess(template.Template[0].ApprovalProcessJSON);
                    if (approvalProcess.ApprovalProcessAllowed && Datasource.PrimaryDoc.DocID > 0 && Datasource.RelatedToItem(DocLogic.UserID) && Datasource.PrimaryDoc.IsDraftStatus)
                    {
                        CDocDataSet newDraft = DocFactory.Instance.CreateDraft(DocLogic.UserID, DocTypeEnum.Task, approvalProcess.ApprovalSubTaskID);
                        //Create ApprovalProcess parent on the new task
                        CDocDataSet.AttachmentsRow row = newDraft.Attachments.NewAttachmentsRow();
                        row.Notes = string.Empty;
                        row.AttachedBy = DocLogic.UserID;
                        row.AttachType = (int)AttachmentTypeEnum.EMBEDDED;
                        // The attachment name is the subject plus ".pdf"; a subject of "Budget"
                        // gives "Budget.pdf".
                        row.Name = Datasource.PrimaryDoc.Subject + ".pdf"; //Filename in Attachment panel on Task item
                        row.AttachedOn = DateTime.Now;
                        // The bytes come from GetDocPDF, which asks the host extender for the PDF
                        // of the open document.
                        row.BinaryData = GetDocPDF(Datasource);
                        row.CanEdit = true;
                        row.CanDelete = true;
                        newDraft.Attachments.AddAttachmentsRow(row);
                        // The current document is added as a child of the new draft, linking the
                        // task to the document it reviews.
                        newDraft.AddDocChild(Datasource);
                        // we send it for drafting to the user to be able to edit/attach etc.
                        OpenNewEditWindow(ItemEditingStatus.NewItem, false, new ItemWindowDelegate(EditWindowClosedHandler), newDraft);
                    }
                }
            }
        }

        /// <summary>
        /// Exceptions from the close action are published through the exception handler against the
        /// main window and do not propagate further.
        /// </summary>
        private void EditWindowClosedHandler(ItemEditWindowArgs args)
        {
            try
            {
                ExecuteEditWindowAction(args);
            }
            catch (Exception ex)
            {
                SelraNia.Client.Logic.ExceptionManagement.ExceptionHandler.Instance.Publish(WindowHelper.GetCurrentMainWindow(), ex);
            }
        }

        /// <summary>
        /// Only a SendNow result has an effect: the item is published for the user and a
        /// confirmation is shown. Any other result does nothing.
        /// </summary>
        public override void ExecuteEditWindowAction(ItemEditWindowArgs args)
        {
            switch (args.Window.View.FormResult)
            {
                case EntityFormDialogResult.SendNow:
                    {
                        PublishHelper.PublishSingleItem(_docLogic.UserID, args.Window.DocItem.Datasource);
                        LocalizedMessageBox.Show(WindowHelper.GetWordWindow(), Messages.Information.ActionMailSentSuccessfully, Captions.SelraNia);
                    }break;
            }
        }

        /// <summary>
        /// Scans the parents of the current Datasource and fetches each one from the cache,
        /// skipping nulls. The first parent whose custom template ID equals the approval sub-task
        /// ID is returned. If none is found, the result is false and docID is -1.
        /// </summary>
        public bool ApprovalProcessParentItemExists(CDocDataSet doc, CTemplateDataset template, out long docID)
        {
            bool itemFound = false;
            docID = -1;
            //Get the subtype from the template.  
            if (template != null && template.Template != null  && template.Template.Count > 0)
            {
                ApprovalProcess approvalProcess = new ApprovalProcess(template.Template[0].ApprovalProcessJSON);
                if (approvalProcess.ApprovalProcessAllowed)
                {
                    long subType = approvalProcess.ApprovalSubTaskID;
                    if (Datasource.DocParents != null && Datasource.DocParents.Count > 0)
                    {
                        foreach (CDocDataSet.DocParentsRow parentRow in Datasource.DocParents)
                        {
                            CDocDataSet parentItem = ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(DocLogic.UserID, parentRow.ParentID);
                            if (parentItem != null && parentItem.PrimaryDoc.CustomTemplateID == subType)
                            {
                                itemFound = true;
                                docID = parentItem.PrimaryDoc.DocID;
                                break;
                            }
                        }
                    }
                }
            }
            return itemFound;
        }

        /// <summary>
        /// Returns the PDF of the document open in the host, obtained through the extender.
        /// </summary>
        public byte[] GetDocPDF(CDocDataSet doc)
        {
            return DocLogic.DocExtender.GetDocPDFBinaryData();
        }

        /// <summary>
        /// The area's start position is captured before deletion, or -1 if no area is held, and
        /// passed to the Deleted event so listeners know where the header stood. DocItem must be
        /// non-null.
        /// </summary>
        public override void Delete()
        {
            int index = -1;
            if (_editArea != null)
            {
                index = _editArea.StartPosition;
            }

            // Delete the edit area
            _docLogic.DocExtender.DeleteEditArea(DocItem.ItemGuid);
            EditArea = null;
            OnDeleted(new Client.Common.EventArgs<int>(index));
        }

        #endregion
        #region private methods

        /// <summary>
        /// Each header template is cast to IPathProperty, so a template that does not implement it
        /// throws InvalidCastException. The caption becomes the display text.
        /// </summary>
        private List<KeyValuePair<IPathProperty, string>> GetHeaderEditAreaTemplatesList()
        {
            List<KeyValuePair<IPathProperty, string>> headerEditAreaTemplatesList = new List<System.Collections.Generic.KeyValuePair<IPathProperty, string>>();
            foreach (IEditAreaTemplate item in EditAreaTemplateHelper.HeaderEditAreaTemplatesList)
            {
                headerEditAreaTemplatesList.Add(new KeyValuePair<IPathProperty, string>((IPathProperty)item, item.Caption));
            }

            return headerEditAreaTemplatesList;
        }

        /// <summary>
        /// The first Meeting item in metadata order is taken as the header; later ones are ignored.
        /// </summary>
        private DocumentItem FindHeaderItemInMetaData()
        {
            foreach (DocumentItem item in DocLogic.DocExtender.DocVariableFacade.DocData.DocumentItems)
            {
                if (item.ItemType == DocTypeEnum.Meeting)
                {
                    return item;
                }
            }
            return null;
        }
        #endregion
    }
}
