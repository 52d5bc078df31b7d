using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using SelraNia.Client.API;
using SelraNia.Client.Common.Utils;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;

namespace SelraNia.Document.Logic.Helpers
{
    /// <summary>
    /// Helper class for accessing a users internal type list.
    /// </summary>
    public class TypeListHelper
    {
        /// <summary>
        /// Cache of type lists keyed by user ID, filled lazily per user and never cleared, so later
        /// server-side changes are not seen by this instance.
        /// </summary>
        private Dictionary<long, CEntityList.ListDataTable> _typeList;
        private DocTypeEnum _currentDocType;

        /// <summary>
        /// Gets or creates the task type instance.
        /// </summary>
        /// <value>The task type instance.</value>
        public static TypeListHelper TaskTypesInstance
        {
            get
            {
                // The lazy creation has no lock, so two threads reaching this at once can each
                // build a separate instance.
                if (_taskTypesInstance == null)
                {
                    _taskTypesInstance = new TypeListHelper(DocTypeEnum.Task);
                }
                return _taskTypesInstance;
            }
        }

        /// <summary>
        /// Gets or creates the document type instance.
        /// </summary>
        /// <value>The document type instance.</value>
        public static TypeListHelper DocumentTypesInstance
        {
            get
            {
                if (_documentTypesInstance == null)
                {
                    _documentTypesInstance = new TypeListHelper(DocTypeEnum.Meeting);
                }
                return _documentTypesInstance;
            }
        }

        /// <summary>
        /// Internal Singleton for the Task <see cref="TypeListHelper"/>
        /// </summary>
        private static TypeListHelper _taskTypesInstance = null;

        /// <summary>
        /// Internal Singleton for the <see cref="TypeListHelper"/>
        /// </summary>
        private static TypeListHelper _documentTypesInstance = null;

        /// <summary>
        /// Private so that only the task and document singletons exist, each fixed to one document
        /// type.
        /// </summary>
        private TypeListHelper(DocTypeEnum type)
        {
            _currentDocType = type;
        }

        #region Accessors

        /// <summary>
        /// <para>
        /// Gets all task and document types that are available
        /// to the current application user.
        /// </para>
        /// <para>
        /// This is accomplished by loading the type lists of all users that
        /// are currently in the users delegate list and the users type list itself.
        /// </para>
        /// </summary>
        /// <returns></returns>
        public Dictionary<long, string> CreateCompleteTypeList()
        {
            // The application user comes first, then every user they act as a delegate for.
            List<long> allUserIDs = GetAllAvailableUserIDs();
            CEntityList.ListDataTable typeList = GetTypesOfAllUsers(allUserIDs);
            return ConvertTypeListToOrderedDictionary(typeList);
        }

        /// <summary>
        /// Converts a type list (<see cref="CEntityList.ListDataTable"/>) into a
        /// dictionary of type IDs and names, ordered by name.
        /// </summary>
        /// <param name="typeList">The type list.</param>
        /// <returns></returns>
        private Dictionary<long, string> ConvertTypeListToOrderedDictionary(CEntityList.ListDataTable typeList)
        {
            ExceptionHelper.ThrowIfArgumentNull(typeList, "typeList");

            Dictionary<long, string> retDictionary = new Dictionary<long, string>();
            // The empty filter keeps every current row, and the view sorts rows by name before
            // they are copied.
            DataView dataTypeView = new DataView(typeList, "", "Name ASC", DataViewRowState.CurrentRows);
            foreach (DataRowView drv in dataTypeView)
            {
                // A null name is stored as a null value rather than skipped, so the type ID still
                // appears in the result.
                string templateName = drv.Row.IsNull(typeList.NameColumn) ? null : (string)drv[typeList.NameColumn.ColumnName];
                Log.ClientLog.Debug("ConvertTypeListToOrderedDictionary type: " + (long)drv[typeList.EntityIDColumn.ColumnName]);
                // Add throws on a duplicate ID, so this relies on the merged table holding each
                // entity ID only once.
                retDictionary.Add((long)drv[typeList.EntityIDColumn.ColumnName], templateName);
            }

            return retDictionary;
        }

        /// <summary>
        /// Gets all types of all users listed in the collection.
        /// <para>
        /// Those collections are merged with each other, thus creating a unified list of
        /// available templates for all these users.
        /// </para>
        /// </summary>
        /// <param name="userIDs">The list of users to be loaded.</param>
        /// <returns></returns>
        private CEntityList.ListDataTable GetTypesOfAllUsers(List<long> userIDs)
        {
            CEntityList.ListDataTable currentTypeList = new CEntityList.ListDataTable();

            foreach (long userID in userIDs)
            {
                // The cached table is returned, and Merge only reads from it, so the per-user
                // cache is left unchanged.
                CEntityList.ListDataTable mergeTypeList = GetTypeList(userID);
                foreach (CEntityList.ListRow templateRow in mergeTypeList)
                {
                    Log.ClientLog.Debug("GetTypesOfAllUsers user: " + userID + ", type: " + templateRow[mergeTypeList.EntityIDColumn.ColumnName]);
                }
                // Merge matches rows by primary key when the table has one, which keeps a type
                // shared by several users to a single row.
                currentTypeList.Merge(mergeTypeList);
                foreach (CEntityList.ListRow templateRow in mergeTypeList)
                {
                    Log.ClientLog.Debug("GetTypesOfAllUsers after merge user: " + userID + ", type: " + templateRow[mergeTypeList.EntityIDColumn.ColumnName]);
                }
                // Accepting changes after each merge leaves every row unchanged, so the
                // CurrentRows view later shows them all.
                currentTypeList.AcceptChanges();
            }
            return currentTypeList;
        }

        /// <summary>
        /// Gets all available user IDs.
        /// </summary>
        /// <returns></returns>
        private List<long> GetAllAvailableUserIDs()
        {
            List<long> allUserIDs = new List<long>();
            allUserIDs.Add(Globals.AddinLogic.ApplicationUserId);
            // Users come from the keys of the delegate list; if the application user is also
            // listed there, the same ID is loaded twice.
            allUserIDs.AddRange(ABClientAPI.IpcProxy.DelegateAgentAPI.DelegateOfList.Keys);
            return allUserIDs;
        }

        /// <summary>
        /// Gets the type list for the specified user.
        /// </summary>
        /// <param name="userId">The user unique identifier.</param>
        /// <returns></returns>
        public CEntityList.ListDataTable GetTypeList(long userId)
        {
            VerifyTypeList();
            // A failed load still caches an empty table, so one failure per user is not retried
            // until restart.
            if (!_typeList.ContainsKey(userId))
            {
                CreateTypeList(userId);
            }
            return _typeList[userId];
        }

        /// <summary>
        /// Gets the sorted types list for the specified user.
        /// The entries contain only an ID and a Name.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <returns></returns>
        public Dictionary<long, string> GetSortedTypesList(long userId)
        {
            Dictionary<long, string> dictOfTemplateKeyAndName = new Dictionary<long, string>();
            CEntityList.ListDataTable templateList = GetTypeList(userId);
            // An empty or null list returns an empty dictionary without sorting.
            if (templateList != null && templateList.Count > 0)
            {
                dictOfTemplateKeyAndName = ConvertTypeListToOrderedDictionary(templateList);
            }
            return dictOfTemplateKeyAndName;
        }
        #endregion

        #region Private helpers

        /// <summary>
        /// Creates the type list for the specified user.
        /// </summary>
        /// <param name="userId">The user unique identifier.</param>
        private void CreateTypeList(long userId)
        {
            try
            {
                LoggingTimer watch = new LoggingTimer();
                // The favourite templates stored in settings are read per user and per document
                // type of this instance.
                CEntityList typeList = TypeHelper.FavoriteTemplatesDataTableToCEntityList(ABClientAPI.IpcProxy.DelegateAgentAPI.GetFavoriteTemplatesTableFromSettings(userId, _currentDocType));
                Log.ClientLog.Debug(watch.End("Loaded type list for user id " + userId + "."));

                _typeList.Add(userId, typeList.List);
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Could not create type list for user " + userId, ex);
                // On any failure an empty table is cached so callers get no types instead of an
                // exception.
                _typeList.Add(userId, new CEntityList.ListDataTable());
            }
        }

        /// <summary>
        /// Verifies the connected objects.
        /// </summary>
        private void VerifyTypeList()
        {
            // The dictionary is created on first use rather than in the constructor.
            if (_typeList == null)
            {
                _typeList = new Dictionary<long, CEntityList.ListDataTable>();
            }
        }
        #endregion

    }
}
