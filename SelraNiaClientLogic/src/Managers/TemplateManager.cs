/*
 * Client-side manager for template datasets, run as one process-wide instance that the static
 * constructor creates. Entry points load templates through the ClientProxy cache API, open them
 * with the base class's Open, and call TypesAPI for server-side lists, permissions and favorite
 * changes. A handler on the base Created event keeps the cache current: it stores new datasets and
 * replaces modified ones only when their timestamp differs. Favorite templates are mirrored into
 * the user's settings dataset by rebuilding its FavoriteTemplates table from the server list and
 * then calling the virtual SaveUserSettings hook. SynchronizeFavoriteTemplates does this rebuild
 * under a lock on the instance, and adding or removing a favorite raises FavoriteTemplatesUpdated.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;

using SelraNia.Client.Common;
using SelraNia.Client.Common.Interfaces.Managers;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Logic.Controllers;
using SelraNia.Client.Logic.Controllers.Templates;
using SelraNia.Client.Logic.Factories;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Common;
using SelraNia.Common.BestPractice;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;

namespace SelraNia.Client.Logic.Managers
{
    internal class TemplateManager : BaseEntityManager, ITemplateManager
    {
        #region Public members

        #region Singleton members

        /// <summary>
        /// Assigned once by the static constructor, so every caller of Instance shares this object
        /// and its single Created subscription.
        /// </summary>
        private static readonly TemplateManager instance;

        public static TemplateManager Instance
        {
            [DebuggerNonUserCode]
            get { return instance; }
        }

        /// <summary>
        /// The runtime runs a static constructor once, before Instance is first read, so no lock is
        /// needed to build the singleton.
        /// </summary>
        static TemplateManager()
        {
            instance = new TemplateManager();
        }

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Private, so the static constructor is its only caller and the Created handler is
        /// subscribed exactly once.
        /// </summary>
        private TemplateManager()
        {
            this.Created += new EventHandler<SelraNia.Client.Common.DataSetEventArgs>(TemplateManager_Created);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Data must be a CTemplateDataset with at least one Template row. Created stores it in the
        /// cache under the user. Modified looks up the cached copy by the first row's TemplateID
        /// and stores the new one only if the TStamp values differ. Any other operation is ignored.
        /// </summary>
        void TemplateManager_Created(object sender, DataSetEventArgs e)
        {
            switch (e.Operation)
            {
                case DataSetEventArgs.DataSetOperation.Created:
                    ClientProxy.Instance.CacheAPI.AddObject(e.UserID, (e.Data as CTemplateDataset));
                    break;
                case DataSetEventArgs.DataSetOperation.Modified:
                    {
                        CTemplateDataset cachedTemplate = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(e.UserID,
                            (e.Data as CTemplateDataset).Template[0].TemplateID);

                        // Re-adding only on a timestamp change keeps an identical version from
                        // overwriting the cached object.
                        if (AreTimeStampsDifferent(cachedTemplate, e.Data))
                        {
                            ClientProxy.Instance.CacheAPI.AddObject(e.UserID, (e.Data as CTemplateDataset));
                        }
                    }
                    break;
            }
        }

        #endregion

        #region Protected members

        protected override void controller_IDChange(object sender, ConrollerIdChangeEventArgs e)
        {
        }

        #endregion

        #region ITemplateManager Members

        /// <summary>
        /// The factory builds an empty template dataset for the user, and the base Open takes it
        /// from there.
        /// </summary>
        public override void CreateEntity(long userID)
        {
            CTemplateDataset dataSet = TemplateFactory.CreateTemplate(userID);
            Open(userID, dataSet);
        }

        private static DialogResultEx GetUserConfirmationBeforeDuplication()
        {
            return LocalizedMessageBox.Show(Messages.Confirmations.DuplicateActionType, Captions.Confirmation,
                MessageBoxExButtons.YesNo);
        }

        /// <summary>
        /// Runs only when the user answers Yes. The source is read through LoadItemDataSet, and
        /// only the first attachment row, if any, gets its binary content fetched so that the copy
        /// carries the file itself and not just its ID.
        /// </summary>
        public override void DuplicateEntity(long userID, long itemID)
        {
            // Pop an are you sure question
            if (GetUserConfirmationBeforeDuplication() ==
                DialogResultEx.Yes)
            {
                List<long> addedFields;

                var srcDataSet = (CTemplateDataset)LoadItemDataSet(userID, itemID);

                if (srcDataSet.TemplateAttachments.Rows.Count > 0)
                {
                    long attachmentID = (long)srcDataSet.TemplateAttachments.Rows[0]["AttachID"];
                    var attachmentBinary = ((IClientAPI)ABClient.API.Proxy).EntityAPI.GetAttachmentData(userID, attachmentID);
                    srcDataSet.TemplateAttachments.Rows[0]["BinaryData"] = attachmentBinary;
                    // DataRow.SetAdded throws unless the row is Unchanged, so AcceptChanges must
                    // come first. The row then reads as Added, a new row rather than an edit of
                    // the source.
                    srcDataSet.TemplateAttachments.Rows[0].AcceptChanges();
                    srcDataSet.TemplateAttachments.Rows[0].SetAdded();
                }

                // DuplicateTemplate reports through addedFields the global fields it added to the
                // copy. They are appended to the opened TemplateController's AddedGlobalFields,
                // which is why Open's controller is cast to TemplateController.
                var newTempDataSet = TemplateFactory.DuplicateTemplate(userID, srcDataSet, out addedFields);
                ((TemplateController)Open(userID, newTempDataSet).Controller).AddedGlobalFields.AddRange(addedFields);
            }
        }

        public override void DeleteEntry(long userID, long[] entityIDs)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        internal override long GetID(DataSet dataSet)
        {
            return TemplateManager.GetID(dataSet as CTemplateDataset);
        }

        /// <summary>
        /// Reads the ID from the first Template row, so the dataset must hold at least one row.
        /// </summary>
        internal static long GetID(CTemplateDataset templateDataSet)
        {
            return templateDataSet.Template[0].TemplateID;
        }

        public CTemplateDataset GetTemplate(long userID, long templateID)
        {
            return GetTemplate(userID, templateID, false);
        }

        /// <summary>
        /// A templateID of zero or less returns null without touching the cache. For example,
        /// GetTemplate(u, 0, true) is null. forceRead picks GetObjectForcefully over the plain
        /// cached GetObject.
        /// </summary>
        public CTemplateDataset GetTemplate(long userID, long templateID, bool forceRead)
        {
            CTemplateDataset template = null;

            if (templateID > 0)
            {
                if (forceRead)
                {
                    template = ClientProxy.Instance.CacheAPI.GetObjectForcefully<CTemplateDataset>(userID, templateID);
                }
                else
                {
                    template = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userID, templateID);
                }
            }
            return template;
        }

        /// <summary>
        /// The initial true is always overwritten by the dialog's out parameter. The template is
        /// saved through a new controller over the same dataset, followed by the settings hook,
        /// only when the dialog reports a change.
        /// </summary>
        public override void OpenPermissions(long userID, long templateID)
        {
            bool templateChanged = true;
            CTemplateDataset template = (CTemplateDataset)LoadItemDataSet(userID, templateID);
            TemplateController.OpenPermissionsDialog(userID, template, out templateChanged);
            TemplateController controller = new TemplateController(userID, template);
            if (templateChanged)
            {
                controller.SaveTemplate(null);
                SaveUserSettings(userID);
            }
        }

        /// <summary>
        /// Takes the best-practice template ID stored on the entity's template and returns whatever
        /// window handle ActionItem.ProcessBestPractice produces for it as a CommonBestPractice.
        /// </summary>
        public override IntPtr OpenBestPractice(long userID, long entityID)
        {
            CTemplateDataset template = (CTemplateDataset)LoadItemDataSet(userID, entityID);
            long bpTemplateID = template.GetBestPractice();
            return ((IClientAPI)ABClient.API.Proxy).EntityAPI.ActionItem.ProcessBestPractice(userID, bpTemplateID, BestPracticeType.CommonBestPractice,
                                                            template);
        }

        /// <summary>
        /// The server-side toggle runs first, and the template is then re-read forcefully so the
        /// raised event carries the current dataset. Marking a favorite adds it to settings and
        /// raises OnCreated. Unmarking removes it and raises OnDeleted.
        /// </summary>
        public override void ToggleFavorite(long userID, long templateID, bool isFavorite)
        {
            TemplateController.ToggleFavorite(userID, templateID, isFavorite);
            CTemplateDataset template = GetTemplate(userID, templateID, true);
            if (isFavorite)
            {
                this.AddFavoriteTemplateToSettings(userID, template);
                OnCreated(new DataSetEventArgs(userID, template));
            }
            else
            {
                this.RemoveFavoriteTemplateFromSettings(userID, templateID);
                OnDeleted(new DataSetEventArgs(userID, template));
            }
        }

        /// <summary>
        /// Only disabling has a local effect: the template is dropped from favorites and OnDeleted
        /// is raised. Enabling does not restore a favorite removed earlier.
        /// </summary>
        public override void ToggleEnabled(long userID, long templateID, bool enable)
        {
            TemplateController.ToggleEnabled(userID, templateID, enable);
            CTemplateDataset template = GetTemplate(userID, templateID, true);

            if (!enable)
            {
                this.RemoveFavoriteTemplateFromSettings(userID, templateID);
                OnDeleted(new DataSetEventArgs(userID, template));
            }
        }
        /// <summary>
        /// Uses the plain cache read, not the forced one, so it may return an already cached copy.
        /// </summary>
        protected override DataSet LoadItemDataSet(long userID, long itemID)
        {
            return ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userID, itemID);
        }

        public override BaseListViewController CreateListViewController(long userID)
        {
            return new TemplateListViewController(userID);
        }

        internal override BaseController CreateController(long userID, DataSet dsItem)
        {
            return new TemplateController(userID, dsItem as CTemplateDataset);
        }

        /// <summary>
        /// Both arguments are cast to CTemplateDataset, and their first Template rows' TStamp
        /// values are compared with ==. A true result means the versions differ.
        /// </summary>
        protected override bool AreTimeStampsDifferent(DataSet dataSet, DataSet dsItem)
        {
            return !((dataSet as CTemplateDataset).Template[0].TStamp
                        == (dsItem as CTemplateDataset).Template[0].TStamp);
        }

        /// <summary>
        /// Returns an empty string, not null, when the cache has no dataset for the ID.
        /// </summary>
        internal string GetTemplateName(long userID, long selectedTemplate)
        {
            string templateName = string.Empty;
            CTemplateDataset cTemplate = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userID, selectedTemplate);
            if (cTemplate != null)
                templateName = cTemplate.Template[0].Name;

            return templateName;
        }

        /// <summary>
        /// Server list of active templates, requested with both the CanEditEntry and CanRunEntry
        /// rights. The overload below adds a document-type filter.
        /// </summary>
        internal CEntityList GetTemplateListFromServer(long userID)
        {
            return ClientProxy.Instance.TypesAPI.GetAllAvailableTemplates(userID, new TemplateAccessRightsEnum[]
                                            {
                                                TemplateAccessRightsEnum.CanEditEntry,
                                                TemplateAccessRightsEnum.CanRunEntry
                                            }, TemplateState.Active);
        }

        internal CEntityList GetTemplateListFromServer(long userID, DocTypeEnum docType)
        {
            return ClientProxy.Instance.TypesAPI.GetAllAvailableTemplates(userID, new TemplateAccessRightsEnum[]
                                            {
                                                TemplateAccessRightsEnum.CanEditEntry,
                                                TemplateAccessRightsEnum.CanRunEntry
                                            }, TemplateState.Active, docType);
        }

        /// <summary>
        /// Returns false for IDs of zero or less and for templates the cache cannot supply.
        /// Otherwise it is true when any field row matches the Usage filter.
        /// </summary>
        internal bool HasEditableCreatorFields(long userID, long templateID)
        {
            bool isEditableCreator = false;

            // DataTable.Select filter text. Enum GetHashCode yields the enum's underlying value
            // for an int-based enum, so the filter compares Usage with CREATOR_ONLY's number.
            string filter = string.Format("Usage = {0}", FieldUsageEnum.CREATOR_ONLY.GetHashCode());

            if (templateID > 0)
            {
                CTemplateDataset template = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userID, templateID);
                if (template != null && template.Fields.Select(filter).Length > 0)
                {
                    isEditableCreator = true;
                }
            }
            return isEditableCreator;
        }

        /// <summary>
        /// Sends the IDs and timestamps the client already holds and returns the server's answer as
        /// an EntityIDDataSet. The Thick variant below returns full template datasets instead.
        /// </summary>
        public EntityIDDataSet GetNewestVersionsTemplates(long userID, EntityIDDataSet exisitingItemsAndTimeStamps)
        {
            return
                ClientProxy.Instance.TypesAPI.GetNewestVersionsTemplates(userID, exisitingItemsAndTimeStamps);
        }

        public CTemplateDataset[]
            GetNewestVersionsTemplatesThick(long userID, EntityIDDataSet exisitingItemsAndTimeStamps)
        {
            return
                ClientProxy.Instance.TypesAPI.GetNewestVersionsTemplatesThick(userID, exisitingItemsAndTimeStamps);
        }

        /// <summary>
        /// The list controller's downloaded flag is cleared before Open is called on it.
        /// </summary>
        public override void OpenManager(long userID)
        {
            BaseListViewController listController = GetListController(userID);
            listController.ClearDataDownloadedFlag();
            listController.Open();
        }

        [System.Obsolete("Not in use!!", true)]
        public void CacheTemplate(long userID, CTemplateDataset templateDataSet)
        {
        }

        /// <summary>
        /// Returns true regardless, and any exception from the cache removal propagates to the
        /// caller.
        /// </summary>
        public bool RemoveCachedTemplate(long userID, long templateID)
        {
            ClientProxy.Instance.CacheAPI.RemoveObject<CTemplateDataset>(userID, templateID);
            return true;
        }

        #endregion

        /// <summary>
        /// Same as the overload below with no progress callback.
        /// </summary>
        public CEntityList SynchronizeFavoriteTemplates(long userID)
        {
            return SynchronizeFavoriteTemplates(userID, null);
        }

        public void ClearCache()
        {

        }

        /// <summary>
        /// The server list is fetched before the lock is taken. Inside the lock, the user's
        /// favorites table is emptied and rebuilt from rows that are both favorite and active, each
        /// of which is also reloaded forcefully into the cache. Settings are saved when they were
        /// found. For example, with 3 rows and a callback that returns false on the second, only
        /// rows one and two are processed, and the settings are still saved.
        /// </summary>
        public CEntityList SynchronizeFavoriteTemplates(long userID, SynchronizeFavoriteTemplatesCallback callback)
        {
            CEntityList templates = GetTemplateListFromServer(userID);
            // Logs -1 when the list or its table is missing, so an empty result can be told apart
            // from a failed one.
            Log.ClientLog.Debug(String.Format("SynchronizeFavoriteTemplates - Finished getting al templates from server, recieved {0} items",
                templates != null && templates.List != null ? templates.List.Rows.Count : -1));

            lock (this)
            {
                int templateNo = 0;
                Log.ClientLog.Debug(String.Format("SynchronizeFavoriteTemplates - getting settings for user {0}", userID));
                CSettingsDataSet userSettings = ClientProxy.Instance.DelegateAgentAPI.GetUserSettingsByDlegateID(userID);
                if (userSettings != null)
                {
                    Log.ClientLog.Debug("SynchronizeFavoriteTemplates - clearing favorite templates");
                    // Clear then AcceptChanges leaves an empty table with no pending deletions, so
                    // the rows added below are the only changes.
                    userSettings.FavoriteTemplates.Clear();
                    userSettings.FavoriteTemplates.AcceptChanges();
                }
                foreach (CEntityList.ListRow template in templates.List)
                {
                    templateNo++;

                    if (template.IsFavorite && template.IsActive)
                    {
                        Log.ClientLog.Debug(String.Format("SynchronizeFavoriteTemplates -getting template {0}", template.EntityID));
                        CTemplateDataset cTemplateDataset =
                            ClientProxy.Instance.CacheAPI.GetObjectForcefully<CTemplateDataset>(userID, template.EntityID);

                        if (userSettings != null)
                        {
                            Log.ClientLog.Debug(String.Format("SynchronizeFavoriteTemplates -getting settings for {0}", template.EntityID));
                            // FindByTemplateID looks up the table's key. Skipping IDs already
                            // present avoids a key conflict when the server list repeats an
                            // entity, and rows whose dataset came back null or empty are also left
                            // out.
                            if (userSettings.FavoriteTemplates.FindByTemplateID(template.EntityID) == null &&
                               template.IsFavorite && template.IsActive && cTemplateDataset != null && cTemplateDataset.Template.Count > 0)
                            {
                                Log.ClientLog.Debug(String.Format("SynchronizeFavoriteTemplates -Adding favorite template row{0} {1} {2} {3}", template.EntityID, template.Name, template.CanEdit, cTemplateDataset.Template[0].DocType));
                                 userSettings.FavoriteTemplates.AddFavoriteTemplatesRow( 
                                
                                    template.EntityID, 
                                    template.TStamp, 
                                    template.Name, 
                                    template.CanEdit, 
                                    cTemplateDataset.Template[0].DocType);
                            }
                        }
                    }

                    if (callback != null)
                    {
                        Log.ClientLog.Debug(String.Format("SynchronizeFavoriteTemplates -calling callback {0}", template.EntityID));
                        
                        // Called with the total count, the 1-based position and the name, so the
                        // third of 10 rows gives (10, 3, name). A false return stops the loop.
                        if (!callback(templates.List.Count, templateNo, template.Name))
                        {
                            break;
                        }
                    }
                }

                if (userSettings != null)
                {
                    Log.ClientLog.Debug(String.Format("SynchronizeFavoriteTemplates -save user settings {0}", userID));
                    SaveUserSettings(userID);
                }
                
                // An empty server list never enters the loop, so the callback gets one (0, 0, "")
                // call to signal completion.
                if (callback != null && templates.List.Count == 0)
                {
                    Log.ClientLog.Debug(String.Format("SynchronizeFavoriteTemplates -call callback {0}", userID));
                    callback(0, 0, string.Empty);
                }
            }

            return templates;
        }

        /// <summary>
        /// Errors reading the settings are logged and swallowed. The result is then null, as it is
        /// when no table came back.
        /// </summary>
        public virtual DataRowCollection GenerateFavoriteTypesListFromSettings(long userID)
        {
            CSettingsDataSet.FavoriteTemplatesDataTable favorietTempletesTable = null;
            try
            {
                favorietTempletesTable =
                    ClientProxy.Instance.DelegateAgentAPI.GetFavoriteTemplatesTableFromSettings(userID);
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Can't get favorits types list ", ex);
            }

            return favorietTempletesTable != null && favorietTempletesTable.Rows != null
                                ? favorietTempletesTable.Rows
                                : null;
        }

        /// <summary>
        /// Defaults the document type to Task.
        /// </summary>
        public virtual CEntityList GetFavoriteTemplatesFromSettings(long userID)
        {
            return GetFavoriteTemplatesFromSettings(userID, DocTypeEnum.Task);
        }

        /// <summary>
        /// TypeHelper converts the settings table into a CEntityList and collects into
        /// missingInfoTemplateIDList the favorites whose stored data is incomplete. Those are
        /// patched from the server. If patching fails, the list is still returned but its CanEdit
        /// values may be stale, and the affected IDs are logged as a comma-separated list. Settings
        /// are saved whenever any ID was missing, whether or not patching succeeded.
        /// </summary>
        public virtual CEntityList GetFavoriteTemplatesFromSettings(long userID, DocTypeEnum docType)
        {
            CSettingsDataSet.FavoriteTemplatesDataTable favoriteTemplatesTable = ClientProxy.Instance.DelegateAgentAPI.GetFavoriteTemplatesTableFromSettings(userID, docType);

            List<long> missingInfoTemplateIDList = new List<long>();
            CEntityList templatesList = TypeHelper.FavoriteTemplatesDataTableToCEntityList(favoriteTemplatesTable, ref missingInfoTemplateIDList);

            if (missingInfoTemplateIDList.Count > 0)
            {
                try
                {
                    GetMissingDataForTemplates(templatesList, favoriteTemplatesTable, missingInfoTemplateIDList, userID);
                }
                catch
                {
                    Log.ClientLog.Error(String.Format("Failed trying to fix missing templates information for user id {0}.", userID));
                    List<string> idsList = new List<string>();

                    foreach (long id in missingInfoTemplateIDList)
                    {
                        idsList.Add(id.ToString());
                    }
                    string[] array = idsList.ToArray();
                    string ids = string.Join(", ", array);

                    Log.ClientLog.Debug(String.Format("The following templates does not necessarily have the correct 'CanEdit' information: {0}", ids));
                }
                SaveUserSettings(userID);
            }

            return templatesList;
        }

        /// <summary>
        /// Makes one server call for all the IDs, then copies each returned template's CanEdit into
        /// the matching list row and settings row where they exist. A failure on one template is
        /// logged and the loop continues. The final AcceptChanges calls make the patched values
        /// count as unchanged.
        /// </summary>
        private void GetMissingDataForTemplates(CEntityList templatesList, CSettingsDataSet.FavoriteTemplatesDataTable settingsTable, List<long> idsList, long userID)
        {
            // Validate parameters
            if (templatesList == null || idsList == null)
            {
                return;
            }

            // Get template information for specified templates  
            var nativeIdsList = idsList.ToArray();
            var serverTemplatesList = ClientProxy.Instance.TypesAPI.GetClientTemplates(userID, nativeIdsList);

            // Iterate over the server template information 
            foreach (CTemplateDataset templateData in serverTemplatesList)
            {
                try
                {
                    // Validate and initialize template data row
                    CTemplateDataset.TemplateRow serverTemplateRow = templateData.Template[0];
                    long templateID = serverTemplateRow.TemplateID;

                    // Update control object, if exist
                    CEntityList.ListRow templateListRow = templatesList.List.FindByEntityID(templateID);
                    if (templateListRow != null)
                    {
                        templateListRow.CanEdit = serverTemplateRow.CanEdit;
                    }

                    // Update settings object, if exist
                    CSettingsDataSet.FavoriteTemplatesRow favoriteTemplateRow = settingsTable.FindByTemplateID(templateID);
                    if (favoriteTemplateRow != null)
                    {
                        try
                        {
                            favoriteTemplateRow.CanEdit = serverTemplateRow.CanEdit;
                        }
                        catch (Exception ex2)
                        {
                            Log.ClientLog.Debug(ex2.Message, ex2);
                        }
                    }
                }
                catch (Exception ex1)
                {
                    Log.ClientLog.Error(ex1.Message, ex1);
                }
            }

            templatesList.AcceptChanges();
            settingsTable.AcceptChanges();
        }

        /// <summary>
        /// The server update comes first, so FavoriteTemplatesUpdated listeners see the new state.
        /// AddFavoriteTemplateToSettings below follows the same order.
        /// </summary>
        public void RemoveFavoriteTemplateFromSettings(long userID, long templateID)
        {
            ClientProxy.Instance.TypesAPI.RemoveFavoriteTemplateFromSettings(userID, templateID);
            RaiseFavoriteTemplatesUpdated(userID);
        }

        public void AddFavoriteTemplateToSettings(long userID, CTemplateDataset template)
        {
            ClientProxy.Instance.TypesAPI.AddFavoriteTemplateToSettings(userID, template);
            RaiseFavoriteTemplatesUpdated(userID);
        }

        #region Methods
        /// <summary>
        /// Copies only favorite rows, with their ID, name, CanEdit and timestamp, into a new
        /// detached favorites table.
        /// </summary>
        private CSettingsDataSet.FavoriteTemplatesDataTable FromListToTable(CEntityList list)
        {
            CSettingsDataSet.FavoriteTemplatesDataTable templatesDataTable = new CSettingsDataSet.FavoriteTemplatesDataTable();
            foreach (CEntityList.ListRow item in list.List)
            {
                if (item.IsFavorite)
                {
                    CSettingsDataSet.FavoriteTemplatesRow favoriteTemplate = templatesDataTable.NewFavoriteTemplatesRow();
                    favoriteTemplate.CanEdit = item.CanEdit;
                    favoriteTemplate.TemplateID = item.EntityID;
                    favoriteTemplate.Name = item.Name;
                    favoriteTemplate.TStamp = item.TStamp;
                    templatesDataTable.AddFavoriteTemplatesRow(favoriteTemplate);
                }
            }
            return templatesDataTable;
        }

        public virtual CEntityList DownloadAllTemplatesFromServer(long userID)
        {
            return DownloadAllTemplatesFromServer(userID, DocTypeEnum.Task);
        }

        /// <summary>
        /// After the list is fetched and the settings favorites are rewritten, every listed ID goes
        /// into one forced cache load. For example, rows 5 and 9 produce ids [5, 9], and both
        /// datasets are refreshed.
        /// </summary>
        public virtual CEntityList DownloadAllTemplatesFromServer(long userID, DocTypeEnum docType)
        {
            CEntityList list = DownloadAllTemplatesFromServerWithoutRefresh(userID, docType);
            long[] ids = new long[list.List.Count];
            int index = 0;
            foreach (CEntityList.ListRow item in list.List)
            {
                ids[index++] = item.EntityID;
            }
            ClientProxy.Instance.CacheAPI.GetObjectForcefully<CTemplateDataset>(userID, ids);
            return list;
        }

        /// <summary>
        /// Fetches the list and replaces the favorites in settings, but does not reload any
        /// template dataset into the cache.
        /// </summary>
        public virtual CEntityList DownloadAllTemplatesFromServerWithoutRefresh(long userID, DocTypeEnum docType)
        {
            CEntityList list = GetTemplateListFromServer(userID, docType);
            SetFavoriteTemplatesToSettings(userID, list);
            return list;
        }

        /// <summary>
        /// Rows are copied by ItemArray because a DataRow can belong to only one table.
        /// </summary>
        private CEntityList GetFavoriteTemplatesFromList(CEntityList sourceList)
        {
            CEntityList templates = new CEntityList();
            foreach (CEntityList.ListRow row in sourceList.List)
            {
                if (row.IsFavorite)
                {
                    templates.List.Rows.Add(row.ItemArray);
                }
            }
            return templates;
        }

        /// <summary>
        /// Replaces the user's favorites wholesale: the table is emptied, committed, merged with
        /// the favorites built from the list, and then passed to the settings hook.
        /// </summary>
        private void SetFavoriteTemplatesToSettings(long userID, CEntityList list)
        {
            CSettingsDataSet userSettings = ClientProxy.Instance.DelegateAgentAPI.GetUserSettingsByDlegateID(userID);
            CSettingsDataSet.FavoriteTemplatesDataTable list2 = FromListToTable(list);
            userSettings.FavoriteTemplates.Clear();
            userSettings.FavoriteTemplates.AcceptChanges();
            userSettings.FavoriteTemplates.Merge(list2);
            SaveUserSettings(userID);
        }

        internal virtual void SaveUserSettings(long userID)
        {
        }

        #endregion

        /// <summary>
        /// Raised after a favorite is added to or removed from settings, and the event args carry
        /// the user ID.
        /// </summary>
        public event EventHandler<SelraNia.Client.Common.EventArgs<long>> FavoriteTemplatesUpdated;

        protected virtual void RaiseFavoriteTemplatesUpdated(long userID)
        {
            OnFavoriteTemplatesUpdated(this, new SelraNia.Client.Common.EventArgs<long>(userID));
        }

        /// <summary>
        /// The null check keeps the call from throwing when nothing is subscribed.
        /// </summary>
        protected virtual void OnFavoriteTemplatesUpdated(object sender, SelraNia.Client.Common.EventArgs<long> e)
        {
            if (FavoriteTemplatesUpdated != null)
                FavoriteTemplatesUpdated(sender, e);
        }
    }
}
