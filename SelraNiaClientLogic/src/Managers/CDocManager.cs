/*
 * Routes requests to open, edit, respond to, duplicate or email a cDoc dataset to the right client
 * view, through one process-wide instance. Most entry points get a view from GenericViewManager
 * keyed by user, DocID and view type. A freshly created view is laid out, data-bound and shown,
 * while an existing one is mostly just brought to the front. Open picks the entity form, the
 * quick-create QADE editor, the action-doc editor or the read-only offline form from connection
 * state, offline modification mode, a negative DocID, draft status and quick-doc status. The main
 * Open, Edit, Respond and OpenOffline overloads return IntPtr.Zero when run modally and the view's
 * window handle otherwise.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Security.Principal;

using SelraNia.Client.Common.Interfaces.Managers;
using SelraNia.Client.Common.View;
using SelraNia.Client.Common.View.QADE;
using SelraNia.Client.Common.Roles;
using SelraNia.Client.Logic.Controllers;
using SelraNia.Client.Logic.Document;
using SelraNia.Client.Logic.Factories;
using SelraNia.Client.Process.Proxy;

using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;

using SelraNia.Common.Meeting;
using SelraNia.Common.SoapExtension;
using SelraNia.Common.Types;
using SelraNia.Client.Common;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Common.IPC.Offline;


namespace SelraNia.Client.Logic.Managers
{
	/// <summary>
	/// Singleton: the static constructor builds the only instance, and the protected constructor
	/// keeps outside code from calling new, although a subclass still can.
	/// </summary>
	public class CDocManager : ICDocManager
	{
		/// <summary>                                        
		/// The static singleton instance
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private static readonly CDocManager s_Instance;


		/// <summary>
		/// Creates a singleton instance of CDocManager.
		/// </summary>
		[SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Reflection.Assembly.LoadFrom", Justification = "This singleton pattern is only meant to be locally used by this AddIn assembly.")]
		static CDocManager()
		{
			// The CLR runs a static constructor once, before the type is first used, so Instance
			// never returns null.
			s_Instance = new CDocManager();
		}

        protected CDocManager()
        {
        }

        #region Singleton implementation

		/// <summary>
		/// Gets the static singleton instance.
		/// </summary>
		/// <value>The instance.</value>
		public static CDocManager Instance
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return s_Instance; }
		}

        #endregion

        #region Constructors
        #endregion
        #region Getters and Setters
        #endregion
        #region Static Methods
        #endregion
        #region Instance Methods

        /// <summary>
        /// Checks the cDoc to see if we should Respond or just work offline in read-only mode
        /// and opens the new form accordingly.
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="docID"></param>
        public IntPtr Open(long userID, long docID)
        {
            // Non-modal shortcut, so the caller gets the opened window's handle, or IntPtr.Zero
            // when nothing opened.
            return Open(userID, docID, false);
        }

        /// <summary>
        /// Fetches the entity and its offline modification status through the proxy, then
        /// dispatches on that status. A dataset with no primary row, or no data at all, is reported
        /// as a UserNoPermissionException rather than as not found.
        /// </summary>
        public IntPtr Open(long userID, long docID, bool modal)
        {
            // totalTimer covers the whole call and itemGetEntityTimer only the server fetch, so
            // the debug log separates the two durations.
            LoggingTimer totalTimer = new SelraNia.Common.Logging.LoggingTimer();
            LoggingTimer itemGetEntityTimer = new SelraNia.Common.Logging.LoggingTimer();

            DataEntity<CDocDataSet> entity = ClientProxy.Instance.EntityAPI.ActionItem.GetEntity(userID, docID);

            Log.ClientLog.Debug(itemGetEntityTimer.End("======= ActionItem.GetEntity finished"));

            if (entity.Data == null || entity.Data.PrimaryDoc == null)
                throw new UserNoPermissionException(userID, docID);

            IntPtr res;

            switch (entity.Mode)
            {
                // No local modifications, so the dataset overload runs, and it can still fall back
                // to the offline form when the client is disconnected.
                case OfflineModificationStatus.None:
                    res = Open(userID, entity.Data, modal);
                    break;
                // Locally modified entities always open read-only offline, even when the client is
                // connected.
                case OfflineModificationStatus.Modified:
                    res = OpenOffline(userID, entity.Data, modal);
                    break;
                // Any mode other than None or Modified opens nothing and yields IntPtr.Zero.
                default:
                    res = IntPtr.Zero;
                    break;
            }

            Log.ClientLog.Debug(totalTimer.End("======= CDocManager.Open(long,long) finished"));

            // Modal callers always get IntPtr.Zero; only a non-modal open hands back a handle.
            if (modal) return IntPtr.Zero;
            else return res;
        }

        /// <summary>
        /// Opens an existing cDoc.
        /// </summary>
        /// <param name="userID">UserID under which to open the cDoc.</param>
        /// <param name="cdoc">The CDoc to open.</param>
        /// <returns></returns>
        public IntPtr Open(long userID, CDocDataSet cdoc)
        {
            return Open(userID, cdoc, false);
        }

        /// <summary>
        /// Discards the entity and QADE views that the full overload reports.
        /// </summary>
        public IntPtr Open(long userID, CDocDataSet cdoc, bool modal)
        {
            IEntityView entityView;
            IQADEView qadeView;
            return Open(userID, cdoc, modal, out entityView, out qadeView);  
        }

        /// <summary>
        /// Decision table, traced: DocID -5 with draft status goes to OpenNewMeetingDraft. DocID 12
        /// as a draft quick doc reopens in the QADE editor. DocID 12 as a draft that is not a quick
        /// doc, with OpenDraftAdInOutlook false, goes to the action-doc editor, which yields
        /// IntPtr.Zero. Every other case uses the entity form. At most one of the two out views is
        /// set.
        /// </summary>
        public IntPtr Open(long userID, CDocDataSet cdoc, bool modal, out IEntityView entityView, out IQADEView qadeView)
        {
            entityView = null;
            qadeView = null;

            // Disconnected clients always get the offline form, and both out views stay null.
            if (!ConnectionHelper.IsClientConnected()) return this.OpenOffline(userID, cdoc, modal);

            IntPtr res = IntPtr.Zero;
            LoggingTimer totalTimer = new SelraNia.Common.Logging.LoggingTimer();

            // A negative DocID is how this method recognizes a dataset that is new.
            bool isNew = cdoc.PrimaryDoc.DocID < 0;
            bool isDraft = cdoc.PrimaryDoc.Status == (int)StatusEnum.DraftAgendaItem;
            bool isQuickDoc = cdoc.IsQuickDoc();

            if (isNew)
            {
                #region New CDocDataSet
                if (isDraft)
                {
                    // res is still IntPtr.Zero here, and OpenNewMeetingDraft returns it unchanged
                    // when it takes the action-doc route.
                    res = this.OpenNewMeetingDraft(cdoc, userID, res, out qadeView);
                }
                else
                {
                    entityView = OpenEntityForm(cdoc, userID, modal);
                    res = entityView.Handle;
                }
                #endregion
            }
            else
            {
                if (isDraft && isQuickDoc)
                {
                    // An existing quick-doc draft reopens in the QADE editor, with its template
                    // read from the cache by CustomTemplateID.
                    CTemplateDataset templateDS = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userID, cdoc.PrimaryDoc.CustomTemplateID);
                    qadeView = OpenQuickDocForEdit(userID, cdoc, templateDS);
                    res = qadeView.Handle;
                }
                else
                {
                    // A draft that is not a quick doc uses the action-doc editor unless the
                    // OpenDraftAdInOutlook setting sends it to the entity form. The action-doc
                    // route returns IntPtr.Zero.
                    if (isDraft && !ClientProxy.Instance.ABSettings.Data.OpenDraftAdInOutlook)
                    {
                        res = this.OpenActionDocForEdit(userID, cdoc);                        
                    }
                    else
                    {
                        entityView = OpenEntityForm(cdoc, userID, modal);
                        res = entityView.Handle;
                    }
                }
            }

            Log.ClientLog.Debug(totalTimer.End("======= CDocManager.Open(long,CDoc) finished"));

            if (modal) return IntPtr.Zero;
            else return res;
        }

        /// <summary>
        /// Looks up the template through TypesAPI only when CustomTemplateID is positive, and keeps
        /// just the first array entry. With no template, or one whose HasDotAttachment is false,
        /// the draft opens in the quick-create editor after the CanCreateQuickDoc check. Otherwise,
        /// after the CanCreateActionDoc check, TypeHelper creates an action document from the
        /// template and the incoming res is returned untouched. Either permission check throws
        /// RoleUnAuthorizedException when its flag is false.
        /// </summary>
        private IntPtr OpenNewMeetingDraft(CDocDataSet cdoc, long userID, IntPtr res, out IQADEView view)
        {
            view = null;
            CTemplateDataset templateDS = null;

            LoggingTimer totalTimer = new SelraNia.Common.Logging.LoggingTimer();

            if (cdoc.PrimaryDoc.CustomTemplateID > 0)
            {
                CTemplateDataset[] templateArray = ClientProxy.Instance.TypesAPI.GetClientTemplate(userID, cdoc.PrimaryDoc.CustomTemplateID);
                // An empty array leaves templateDS null, which sends the draft to the quick-create
                // editor.
                if (templateArray.Length > 0)
                {
                    templateDS = templateArray[0];
                }
            }


            if (templateDS == null || !templateDS.HasDotAttachment())
            {
                // open this CDoc in the quick-create form
                if (!ClientProxy.Instance.DelegateAgentAPI.GetSettingsByUser(userID).CanCreateQuickDoc)
                    throw new RoleUnAuthorizedException(RoleUnAuthorizedOperation.QuickDocCreation);
                view = OpenQuickDocForEdit(userID, cdoc, templateDS);
                res = view.Handle;
            }

            else
            {
                if (!ClientProxy.Instance.DelegateAgentAPI.GetSettingsByUser(userID).CanCreateActionDoc)
                    throw new RoleUnAuthorizedException(RoleUnAuthorizedOperation.ActionDocCreation);
                if (cdoc.DocParents != null && cdoc.DocParents.Count > 0)
                {
                    // Only the first parent row's ParentID is passed, so any further parents are
                    // not used here.
                    TypeHelper.CreateActionDoc(userID, cdoc.PrimaryDoc.CustomTemplateID, cdoc.DocParents[0].ParentID);
                }
                else
                {
                    TypeHelper.CreateActionDoc(userID, cdoc.PrimaryDoc.CustomTemplateID);
                }

            }

            Log.ClientLog.Debug(totalTimer.End("======= CDocManager.OpenNewMeetingDraft(CDoc,long,Intptr) finished"));

            return res;
        }


        /// <summary>
        /// Opens a cDoc using the Generic Entity Form
        /// </summary>
        /// <param name="cdoc"></param>
        /// <param name="userID"></param>
        /// <param name="modal"></param>
        /// <returns></returns>
        private IEntityView OpenEntityForm(CDocDataSet cdoc, long userID, bool modal)
        {
            LoggingTimer totalTimer = new SelraNia.Common.Logging.LoggingTimer();

            bool createdNew;
            IEntityView view;

            // Keyed by user, DocID and Outlook view type, so opening the same item again returns
            // the existing window instead of building a second one.
            view = GenericViewManager<IEntityView>.GetView(userID, cdoc.PrimaryDoc.DocID, SelraNia.Client.Common.View.ViewType.Outlook, out createdNew);

            if (createdNew)
            {
                LoggingTimer timer = new LoggingTimer();
                // Layout is loaded before binding, and binding finishes before the view is
                // displayed in either mode.
                view.Loadlayout(cdoc);
                view.DataBind(userID, cdoc, null);
                Log.ClientLog.Debug(timer.End("======= view.DataBind finished"));


                // Modal opens use ViewDialog. Non-modal opens call View and then ShowNormal, each
                // timed separately.
                if (modal)
                {
                    view.ViewDialog();
                }
                else
                {
                    LoggingTimer viewTimer = new LoggingTimer();
                    view.View();

                    Log.ClientLog.Debug(viewTimer.End("======= view.View() finished"));

                    LoggingTimer showNormalTimer = new LoggingTimer();
                    view.ShowNormal();


                    Log.ClientLog.Debug(showNormalTimer.End("======= view.ShowNormal() finished"));

                }
            }
            else
            {
                try
                {
                    // Raising a cached view whose form has been disposed throws. The stale cache
                    // entry is then removed before rethrowing, so the next call for this item
                    // builds a fresh view.
                    view.BringToFront();
                    view.ShowNormal();
                }
                catch (ObjectDisposedException)
                {
                    Log.ClientLog.Info("Removing disposed view of item: " + cdoc.PrimaryDoc.DocID + " for user: " + userID);
                    GenericViewManager<IEntityView>.RemoveView(userID, cdoc.PrimaryDoc.DocID, SelraNia.Client.Common.View.ViewType.Outlook);

                    throw;
                }

            }

            Log.ClientLog.Debug(totalTimer.End("======= CDocManager.OpenEntityForm(CDoc,long,bool) finished"));

            return view;
        }

        /// <summary>
        /// Open means Active, Draft, Pending or Response; every other status counts as not open.
        /// </summary>
        public static bool TaskIsOpen(StatusEnum status)
        {
            return
                status == StatusEnum.Active ||
                status == StatusEnum.Draft ||
                status == StatusEnum.Pending ||
                status == StatusEnum.Response;
        }

        /// <summary>
        /// Casts the primary row's integer Status to StatusEnum before testing it.
        /// </summary>
        public static bool TaskIsOpen(CDocDataSet cDoc)
        {
            return TaskIsOpen((StatusEnum)cDoc.PrimaryDoc.Status);
        }

        /// <summary>
        /// Tests the dataset behind the item's Datasource.
        /// </summary>
        public static bool TaskIsOpen(DocumentItem documentItem)
        {
            return TaskIsOpen(documentItem.Datasource);
        }

        /// <summary>
        /// Builds a duplicate quick doc from the choices in duplicateResult. When IsActive is set,
        /// a false Content clears both description fields and a false Attachments empties the
        /// attachment rows. ParentItems copies every parent row. Both documents are then opened
        /// hidden in QADE editors to get their DocumentData. If either fails, any editor already
        /// opened is dismissed and IntPtr.Zero is returned. Otherwise sub-items are added, the
        /// original editor is dismissed, and the duplicate is refreshed, shown and its handle
        /// returned.
        /// </summary>
        public IntPtr DuplicateQuickDoc(long userID, CDocDataSet originalCdoc, CDocDataSet duplicatedCdoc, DuplicateResult duplicateResult)
        {
            DocumentData originalDocData;
            DocumentData duplicatedDocData;

            CTemplateDataset templateDS = null;

            if (duplicateResult.IsActive && !duplicateResult.Content)
            {
                duplicatedCdoc.PrimaryDoc.SetDescriptionHTMLNull();
                duplicatedCdoc.PrimaryDoc.SetDescriptionTextNull();
            }

            if (duplicateResult.IsActive && !duplicateResult.Attachments)
            {
                duplicatedCdoc.Attachments.Rows.Clear();
            }

            if (duplicateResult.ParentItems)
            {
                foreach (CDocDataSet.DocParentsRow row in originalCdoc.DocParents)
                {
                    // Each copied parent row takes DateTime.Now for the timestamp argument instead
                    // of a value from the original row.
                    duplicatedCdoc.DocParents.AddDocParentsRow(row.ParentID, row.Subject, row.CanView, DateTime.Now, row.DocType, row.Reference);
                }
            }

            if (originalCdoc.PrimaryDoc.CustomTemplateID > 0)
            {
                // Both documents use the original's template, read from the cache only when its ID
                // is positive; otherwise null is passed.
                templateDS = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userID, originalCdoc.PrimaryDoc.CustomTemplateID);
            }

            // displayQD is false inside getDocumentData, so the original editor stays hidden and
            // serves only as a source of DocumentData.
            IQADEView originalView = getDocumentData(userID, originalCdoc, templateDS, out originalDocData);
            if (originalView == null)
                return IntPtr.Zero;

            IQADEView duplicatedView = getDocumentData(userID, duplicatedCdoc, templateDS, out duplicatedDocData);
            // The original editor is already open at this point, so it is dismissed before giving
            // up.
            if (duplicatedView == null)
            {
                (Control.FromHandle(originalView.Handle) as IQADEView).Dismiss();
                return IntPtr.Zero;
            }

            DocumentItem duplicatedDocItem = duplicatedDocData.GetMainItem();



            if (!duplicateResult.IsActive ||                                    // does not return subItems
                duplicateResult.SubItems == SubItemsEnum.All ||      // return only AIs and DIs
                duplicateResult.SubItems == SubItemsEnum.Open // return only AIs and DIs (but only active ones)
            )
            {
                // Only cloned items of type Task are kept. Each is linked both ways: the
                // duplicate's main item gains it as a child, and it gains that main item as a
                // parent.
                foreach (DocumentItem documentItem in CloneHelper.GetClonedData(originalDocData.DocumentItems, userID, false, duplicateResult).DocItemList)
                {
                    if (documentItem.ItemType == DocTypeEnum.Task)
                    {
                        duplicatedDocData.DocumentItems.Add(documentItem);
                        duplicatedDocItem.Datasource.AddDocChild(documentItem.Datasource);
                        documentItem.Datasource.AddDocParent(duplicatedDocItem.Datasource);
                    }
                }

                // maxOrdinal counts the rows copied so far, so the k-th kept original row writes
                // its ordinal to duplicate row k. Example: with IsActive set, SubItems Open and
                // original statuses Active, a non-open status, then Pending, rows 0 and 2 are kept
                // and their ordinals go to duplicate rows 0 and 1.
                int maxOrdinal = 0;
                for (int i = 0; i < originalCdoc.Docs.Count; i++)
                {
                    CDocDataSet.DocsRow originalDocsRow = originalCdoc.Docs[i];

                    // A row is skipped only when duplication is active with SubItems Open and
                    // TaskIsOpen rejects the row's status.
                    if (!duplicateResult.IsActive ||
                        duplicateResult.SubItems != SubItemsEnum.Open ||
                        TaskIsOpen((StatusEnum)originalDocsRow.Status)
                    )
                    {
                        CDocDataSet.DocsRow duplicatedDocsRow = duplicatedCdoc.Docs[maxOrdinal];
                        // handle nulls
                        if (originalDocsRow.IsOrdinalNull())
                        {
                            // A null ordinal stays null, written through the indexer as DBNull
                            // because the typed Ordinal property takes a value.
                            duplicatedDocsRow["Ordinal"] = DBNull.Value;
                        }
                        else
                        {
                            duplicatedDocsRow.Ordinal = originalDocsRow.Ordinal;
                        }
                        maxOrdinal++;
                    }
                }
            }
            else if (duplicateResult.SubItems == SubItemsEnum.CarryForward)
            {
                // CarryForward re-links existing tasks instead of cloning them. Each Task row's
                // full dataset is fetched from the cache, and each open one is linked both ways to
                // the duplicate, using the original's DocumentItems entry at the same index i.
                for (int i = 0; i < originalCdoc.Docs.Count; i++)
                {
                    if (originalCdoc.Docs[i].DocType == (int)DocTypeEnum.Task)
                    {
                        CDocDataSet childCdoc = InternallyGetObjects(userID, originalCdoc.Docs[i].DocID);
                        if (TaskIsOpen(childCdoc))
                        {
                            duplicatedDocData.DocumentItems.Add(originalDocData.DocumentItems[i]);
                            duplicatedDocItem.Datasource.AddDocChild(childCdoc);
                            childCdoc.AddDocParent(duplicatedDocItem.Datasource);
                        }
                    }
                }
            }

            (Control.FromHandle(originalView.Handle) as IQADEView).Dismiss();
            // The hidden original editor is dismissed first. The duplicate is then refreshed so
            // the added sub-items appear, and made visible.
            duplicatedView.RefreshSubItems();
            duplicatedView.ShowNormal();

            return duplicatedView.Handle;
        }



        public CDocDataSet InternallyGetObjects(long userID, long docID)
        {
            // Uses GetObjectForcefully rather than GetObject; the carry-forward branch calls this
            // for each task.
            return ClientProxy.Instance.CacheAPI.GetObjectForcefully<CDocDataSet>(userID, docID);
        }

        public IntPtr Edit(long userID, long docID)
        {
            return Edit(userID, docID, false);
        }

        /// <summary>
        /// Loads the dataset from the cache by ID, then edits it in the Outlook view.
        /// </summary>
        public IntPtr Edit(long userID, long docID, bool modal)
        {
            CDocDataSet cDocDS = ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(userID, docID);
            return this.Edit(userID, cDocDS);
        }

        public IntPtr Edit(long userID, CDocDataSet cdoc)
        {
            return Edit(userID, cdoc, false, ViewType.Outlook);
        }

        public IntPtr Edit(long userID, CDocDataSet cdoc, ViewType viewType)
        {
            return Edit(userID, cdoc, false, viewType);
        }

        public IntPtr Edit(long userID, CDocDataSet cdoc, bool modal)
        {
            return Edit(userID, cdoc, modal, ViewType.Outlook);
        }

        /// <summary>
        /// A saved meeting (positive DocID and Meeting type) goes to the QADE editor when it is a
        /// quick doc, otherwise to the action-doc editor, which leaves res as IntPtr.Zero.
        /// Everything else uses the entity view of the requested type. A new view is bound, then
        /// EditDialog runs when modal, or Edit plus ShowNormal when not.
        /// </summary>
        public IntPtr Edit(long userID, CDocDataSet cdoc, bool modal, ViewType viewType)
        {
            IntPtr res = new IntPtr();

             CTemplateDataset templateDS = null;

            // The template is fetched only for a positive ID; otherwise null reaches the QADE
            // editor.
            if (cdoc.PrimaryDoc.CustomTemplateID > 0)
            {
                 templateDS = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userID, cdoc.PrimaryDoc.CustomTemplateID);
            }

            // A meeting whose DocID is zero or negative skips this branch and goes to the entity
            // view.
            if (cdoc.PrimaryDoc.DocID > 0 && cdoc.PrimaryDoc.DocType == (int)DocTypeEnum.Meeting)
            {
                if (cdoc.IsQuickDoc())
                {
                    res = OpenQuickDocForEdit(userID, cdoc, templateDS).Handle;

                }
                else
                {
                    OpenActionDocForEdit(userID, cdoc);
                }
            }
            else
            {
                bool createdNew;
                // get the views
                IEntityView view = GenericViewManager<IEntityView>.GetView(userID, cdoc.PrimaryDoc.DocID, viewType, out createdNew);

                if (createdNew == true)
                {
                    view.DataBind(userID, cdoc, null);

                    if (modal)
                    {
                        view.EditDialog();
                    }
                    else
                    {
                        view.Edit();
                        view.ShowNormal();
                    }
                }
                else
                {
                    // An existing view is only raised; it is not switched into edit mode.
                    view.BringToFront();
                }

                res = view.Handle;
            }

            if (modal) return IntPtr.Zero;
            else return res;
        }

        /// <summary>
        /// Word-view editor driven by DialogEditParams. A new view receives its position flags,
        /// RTL, culture, formats, validation delegate and minimize permission from p, and its
        /// options from opt, all before DataBind. An existing view is only raised.
        /// </summary>
        public IEntityView Edit(DialogEditParams p, EntityViewOptions opt)
        {
            bool createdNew;

            IEntityView view = GenericViewManager<IEntityView>.GetView(p.UserID, p.DocItem.Datasource.PrimaryDoc.DocID,
                ViewType.Word, out createdNew);

            if (createdNew)
            {
                view.IsFirstItem = p.IsFirstItem;
                view.IsLastItem = p.IsLastItem;
                view.IsApprearsInDocument = p.ApprearsInDocument;
                view.RtlOnStartUp = p.RTL;
                view.Culture = p.Culture;
                view.SelectedFormatPath = p.DocItem.FormatPath;
                view.Formats = p.Formats;
                view.ValidationDelegate = p.ValidationDelegate;
                view.AllowMinimize = p.AllowMinimize;

                view.ViewOptions = opt;
                // binds itemID to view & any other stuff
                view.DataBind(p.UserID, p.DocItem.Datasource, null);

                // opens an edit window
                if (p.Modal)
                {
                    view.EditDialog();

                    // After a modal edit with formats allowed, the chosen path is stored on the
                    // document item with every occurrence of the install directory removed. For
                    // example, InstallDir followed by \Formats\x.dot becomes \Formats\x.dot.
                    if (opt.AllowFormats && view.SelectedFormatPath != null)
                    {
                        p.DocItem.FormatPath = view.SelectedFormatPath.Replace(ClientProxy.Instance.ABSettings.FilesAndFolders.InstallDir, "");
                    }

                    DialogResult res = (DialogResult)view.FormResult;
                }
                else
                {
                    view.Edit();
                }
            }
            else
            {
                view.BringToFront();
            }

            return view;
        }




        private IQADEView OpenQuickDocForEdit(long userID, CDocDataSet cdocDS, CTemplateDataset templateDS)
        {
            DocumentData docData = new DocumentData();
            // Always displays the editor; the DocumentData it reports is thrown away.
            return OpenQuickDocForEdit(userID, cdocDS, templateDS, true, out docData);
        }

        /// <summary>
        /// Reuses the cached QADE view for this user and DocID. Only a freshly created view runs
        /// EditActionDoc and LoadWindowSize and reports its DocData; a reused view yields null.
        /// ShowNormal runs only when displayQD is true, between loading and sizing.
        /// </summary>
        private IQADEView OpenQuickDocForEdit(long userID, CDocDataSet cdocDS, CTemplateDataset templateDS, bool displayQD, out DocumentData docData)
        {
            bool createdNew = false;

            LoggingTimer totalTimer = new SelraNia.Common.Logging.LoggingTimer();
            

            // get the views
            IQADEView view = GenericViewManager<IQADEView>.GetView(userID, cdocDS.PrimaryDoc.DocID, ViewType.Outlook, out createdNew);

            if (createdNew)
            {
                view.EditActionDoc(userID, cdocDS, templateDS);
            }

            if (displayQD)
            {
                view.ShowNormal();
            }
            if (createdNew)
            {
                view.LoadWindowSize();
                docData = view.DocData;
            }
            else
            {
                // getDocumentData reads this null as "no fresh editor" and dismisses the view.
                docData = null;
            }


            Log.ClientLog.Debug(totalTimer.End("======= CDocManager.OpenQuickDocForEdit(long,CDoc,CTemplate) finished"));
            return view;
        }







        /// <summary>
        /// Rebuilds the view when it is new or when the dataset has document-link attachments:
        /// layout, binding, the action-doc editor, then CloseView. An existing view without such
        /// attachments is left alone. Always returns IntPtr.Zero.
        /// </summary>
        private IntPtr OpenActionDocForEdit(long userID, CDocDataSet cdoc)
        {
            bool createdNew;
            // get the views
            IEntityView view = GenericViewManager<IEntityView>.GetView(userID, cdoc.PrimaryDoc.DocID, ViewType.Outlook, out createdNew);

            if (createdNew || cdoc.IsDocumentLinkAttachments() )
            {
                view.Loadlayout(cdoc);
                view.DataBind(userID, cdoc, null);
                view.EditActionDoc();
                view.CloseView();
            }

            return new IntPtr();
        }

        /// <summary>
        /// Shows the edit-updates view modally whether or not it was just created. When hasChanges
        /// is false, IsDirty is cleared first, so changed reflects only edits made in this dialog.
        /// Returns IntPtr.Zero.
        /// </summary>
        public IntPtr EditUpdates(long userID, CDocDataSet data, bool hasChanges, out bool changed)
        {
            bool createdNew;
            IEditUpdatesView view = GenericViewManager<IEditUpdatesView>.GetView(userID, data.PrimaryDoc.DocID,
                ViewType.Outlook, out createdNew);

            
            view.UserId = userID;
            view.ItemData = data;

            if (!hasChanges)
                view.IsDirty = false;

            view.ShowModal();

            changed = view.IsDirty;

            return new IntPtr();
        }

        /// <summary>
        /// Copies the item-link and preview-edit audit email settings onto the view before binding.
        /// The view is then shown modally with a wrapper around its own handle, and the method
        /// returns IntPtr.Zero.
        /// </summary>
        public IntPtr SendEmail(long userID, CDocDataSet data, CTemplateDataset templateDS, MailDistribution distribution)
        {
            bool createdNew;
            IEmailView view = GenericViewManager<IEmailView>.GetView(userID, data.PrimaryDoc.DocID,
                ViewType.Outlook, out createdNew);

            view.ShowItemLink = ClientProxy.Instance.ABSettings.UI.AuditEmailSettings.ShowItemLink;
            view.AllowEditPreview = ClientProxy.Instance.ABSettings.UI.AuditEmailSettings.AllowEditPreview;
            view.DataBind(userID, data, templateDS, distribution);
            view.ShowModal(new Common.IPC.WindowHandleWrapper(view.Handle));

            return new IntPtr();
        }



        public IntPtr Respond(long userID, long docID)
        {
            return Respond(userID, docID, false);
        }


        public IntPtr Respond(long userID, long docID, bool modal)
        {
            // Loads the dataset from the cache by ID, then hands it to the dataset Respond
            // overload.
            CDocDataSet cDocDS = ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(userID, docID);
            return this.Respond(userID, cDocDS);
        }

        public IntPtr Respond(long userID, CDocDataSet cdoc)
        {
            return Respond(userID, cdoc, false);
        }

        /// <summary>
        /// A new view gets layout and data, then RespondDialog when modal or Respond otherwise. An
        /// existing view is put into respond mode, raised and restored.
        /// </summary>
        public IntPtr Respond(long userID, CDocDataSet cdoc, bool modal)
        {
            bool createdNew;
            // get the views
            IEntityView view = GenericViewManager<IEntityView>.GetView(userID, cdoc.PrimaryDoc.DocID,ViewType.Outlook, out createdNew);

            if (createdNew == true)
            {
                view.Loadlayout(cdoc);
                view.DataBind(userID, cdoc, null);

                if (modal)
                {
                    view.RespondDialog();
                }
                else
                {
                    view.Respond();
                }
            }
            else
            {
                view.Respond();
                view.BringToFront();
                view.ShowNormal();
            }

            if (modal) return IntPtr.Zero;
            else return view.Handle;
        }

        /// <summary>
        /// Opens a CDoc in offline mode.
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="cdoc"></param>
        public IntPtr OpenOffline(long userID, CDocDataSet cdoc)
        {
            return OpenOffline(userID, cdoc, false);
        }

        /// <summary>
        /// New views are laid out, bound and shown offline, modally through ShowOfflineDialog. An
        /// existing view is only raised, whatever mode it is in.
        /// </summary>
        public IntPtr OpenOffline(long userID, CDocDataSet cdoc, bool modal)
        {
            bool createdNew;
            // get the views
            IEntityView view = GenericViewManager<IEntityView>.GetView(userID, cdoc.PrimaryDoc.DocID,ViewType.Outlook, out createdNew);

            if (createdNew)
            {
                view.Loadlayout(cdoc);
                view.DataBind(userID, cdoc, null);

                if (modal)
                {
                    view.ShowOfflineDialog();
                }
                else
                {
                    view.ShowOffline();
                }
            }
            else
            {
                view.BringToFront();
            }

            if (modal) return IntPtr.Zero;
            else return view.Handle;
        }

        #region Offline Warmup
        public void WarmUp(long userID)
        {
            // Warms up a task entity view in the Outlook view.
            WarmUp(userID, DocTypeEnum.Task, ViewType.Outlook);
        }

        public void WarmUpDocument(long userID)
        {
            // Warms up a meeting entity view in the Word view.
            WarmUp(userID, DocTypeEnum.Meeting, ViewType.Word);
        }

        /// <summary>
        /// Creates a draft view, runs View on it only for tasks, then removes the cache entry keyed
        /// by the draft's ID. A null view is logged as a warning, and any exception is logged,
        /// never rethrown.
        /// </summary>
        public void WarmUp(long userID, DocTypeEnum docType, ViewType viewType)
        {
            try
            {
                long itemID;
                IEntityView view = CreateWarmupForm(userID, docType, viewType, out itemID);

                if (view != null)
                {
                    if (docType == DocTypeEnum.Task)
                    {
                        view.View();
                    }

                    GenericViewManager<IEntityView>.RemoveView(userID, itemID, viewType);
                }
                else
                {
                    Log.ClientLog.WarnFormat("Warm-up view '{0}' wasn't created. See previous log messages.", viewType);
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error(string.Format("Failed to create warm-up form '{0}'.", docType), ex);
            }
        }

        /// <summary>
        /// Creates a warm-up form, so that the AB Plugin can jump straight to an item without having to wait for the entire application to initialize.
        /// </summary>
        public IEntityView CreateWarmupForm(long userID, DocTypeEnum docType, ViewType viewType, out long itemID)
        {
            // The new draft supplies the DocID used as the view-cache key. itemID returns it so
            // the caller can remove the view. When a view for that ID already exists, nothing is
            // bound and null is returned.
            CDocDataSet cDoc = DocFactory.Instance.CreateDraft(userID, docType);

            bool createdNew;
            IEntityView view = GenericViewManager<IEntityView>.GetView(userID, cDoc.PrimaryDoc.DocID, viewType, out createdNew);

            itemID = cDoc.PrimaryDoc.DocID;

            if (createdNew)
            {
                view.DataBind(userID, cDoc, null);
                return view;
            }

            return null;
        }

        #endregion

        public IQADEView getDocumentData(long userID, CDocDataSet cdoc, CTemplateDataset templateDS, out DocumentData docData)
        {
            // Opens the QADE editor hidden. A null docData means the view was reused, so that view
            // is dismissed and null returned, and DuplicateQuickDoc proceeds only with freshly
            // created editors.
            IQADEView activeView = OpenQuickDocForEdit(userID, cdoc, templateDS, false, out docData);
            
            if (docData == null)
            {
                (Control.FromHandle(activeView.Handle) as IQADEView).Dismiss();
                return null;
            }
            return activeView;
        }

        public bool viewExist(long userID, long docID)
        {
            // Checks the Outlook entity view first and the Word view only if that fails; other
            // view types are not checked.
            bool flag = GenericViewManager<IEntityView>.ViewExists(userID, docID, ViewType.Outlook);
            if (!flag)
            {
                flag = GenericViewManager<IEntityView>.ViewExists(userID, docID, ViewType.Word);
            }

            return flag;
        }
        #endregion
	}

	/// <summary>
	/// Holds the controller passed to its constructor in a public field.
	/// </summary>
	public class OpenResult
	{
		public BaseController Controller;

		public OpenResult(BaseController control)
		{
			this.Controller = control;
		}
	}
}
