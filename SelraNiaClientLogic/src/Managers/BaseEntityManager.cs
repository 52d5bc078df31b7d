/*
 * Keeps at most one list-view controller per user and creates it on first use through the abstract
 * CreateListViewController. Opening, closing and dialog calls all go through GetListController, so
 * any of them can be the call that creates the controller. All entity operations, such as
 * permissions, favorites, enabling, creating, duplicating and deleting, are left abstract for
 * concrete managers.
 */
using System.Collections.Generic;
using SelraNia.Client.Common.Interfaces.Managers;
using SelraNia.Client.Logic.Controllers;
using SelraNia.Common.Types;

namespace SelraNia.Client.Logic.Managers
{
    /// <summary>
    /// Implements the <see cref="SelraNia.Client.Common.Interfaces.Managers.IEntityManager">IEntityManager interface</see>
    /// </summary>
    public abstract class BaseEntityManager : BaseManager, IEntityManager
    {
        #region DECLARATIONS AND CONSTRUCTORS

        /// <summary>
        /// Keyed by user ID and filled on demand by GetListController; entries are never removed in
        /// this class.
        /// </summary>
        private Dictionary<long, BaseListViewController> m_listControllers = new Dictionary<long, BaseListViewController>();
        protected BaseEntityManager()
        { }

        #endregion

        #region PRIVATE METHODS
        abstract public BaseListViewController CreateListViewController(long userID);


        #endregion

        #region IEntityManager INTERFACE METHODS

        #region ctrlList
        /// <summary>
        /// Gets the list controller.
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <returns></returns>
        public BaseListViewController GetListController(long userID)
        {

            // A stored null counts as missing, so a new controller is created and stored in its
            // place.
            if (this.m_listControllers.ContainsKey(userID) && (this.m_listControllers[userID] != null))
            {
                return this.m_listControllers[userID];
            }

            this.m_listControllers[userID] = this.CreateListViewController(userID);

            return this.m_listControllers[userID];
        }

        /// <inheritdoc />
        public virtual void OpenManager(long userID)
        {
            BaseListViewController ctrlList = this.GetListController(userID);
            // Runs on every OpenManager call, including when the controller already existed from
            // an earlier call.
            ctrlList.ClearDataDownloadedFlag();
            ctrlList.Open();
        }
        /// <inheritdoc />
        public void CloseList(long userID)
        {
            BaseListViewController ctrlList = this.GetListController(userID);

            // GetListController creates a controller if none exists, so this is null only when
            // CreateListViewController returned null.
            if (ctrlList != null)
            {
                ctrlList.Close();
            }
        }
        /// <inheritdoc />
        public long OpenManagerAsDialog(long userID)
        {
            // This overload passes showOnlyFavorites as false, and docType is not used.
            return this.OpenManagerAsDialog(userID, false);
        }
        /// <inheritdoc />
        public long OpenManagerAsDialog(long userID, bool showOnlyFavorites)
        {
            // Passes DocTypeEnum.None as the document type.
            return this.OpenManagerAsDialog(userID, showOnlyFavorites, DocTypeEnum.None);
        }
        /// <inheritdoc />
        public long OpenManagerAsDialog(long userID, bool showOnlyFavorites, DocTypeEnum docType)
        {
            BaseListViewController ctrl = this.GetListController(userID);

            // Returns the value from the controller's OpenDialog; the second argument is always
            // false here.
            return ctrl.OpenDialog(showOnlyFavorites, false);
        }


        #endregion
        #region MFIEntryControll
        /// <inheritdoc />
        abstract public void OpenPermissions (long userID, long entityID);

        /// <inheritdoc />
        abstract public System.IntPtr OpenBestPractice(long userID, long entityID);

        /// <inheritdoc />
        abstract public void ToggleFavorite(long userID, long entityID, bool isFavorite);

        /// <inheritdoc />
        abstract public void ToggleEnabled(long userID, long entityID, bool enable);

        /// <inheritdoc />
        abstract public void CreateEntity(long userID);

        /// <inheritdoc />
        abstract public void DuplicateEntity(long userID, long itemID);

        /// <inheritdoc />
        abstract public void DeleteEntry(long userID, long[] entityIDs);

        #endregion


        #endregion
    }
}
