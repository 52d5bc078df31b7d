/*
 * Caches one view per user, item ID and ViewType for each view interface T, and builds missing
 * views through ViewMap.GetView. Each new view's ViewClosed event is wired to remove its own
 * entry, using the IDs the view reports. ChangeViewDocIDIfRequired re-keys a view from a
 * non-positive item ID to a new one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using SelraNia.Common.Logging;

namespace SelraNia.Client.Common.View
{

    public class GenericViewManager<T>
       where T : IDisposable, IView
    {
        private static T _previousView;
        /// <summary>
        /// Nested map from userID to item ID to ViewType to view. Because it is static in a generic
        /// class, each closed type such as GenericViewManager&lt;IQADEView&gt; holds its own map.
        /// </summary>
        private static Dictionary<Int64, Dictionary<Int64, Dictionary<ViewType, T>>> views;

        static GenericViewManager()
        {
            views = new Dictionary<Int64, Dictionary<Int64, Dictionary<ViewType, T>>>();
        }

        /// <summary>
        /// True only when every level is present and the stored view is non-null; indexing views
        /// without this check would throw KeyNotFoundException.
        /// </summary>
        public static bool ViewExists(Int64 userID, Int64 docID, ViewType viewType)
        {
            return views != null && views.ContainsKey(userID) && views[userID].ContainsKey(docID) && views[userID][docID] != null && views[userID][docID].ContainsKey(viewType) && views[userID][docID][viewType] != null;
        }

        /// <summary>
        /// Returns the cached view if there is one; otherwise it gets a view from ViewMap, stores
        /// it and sets created to true, so callers can tell a fresh view from a reused one.
        /// </summary>
        public static T GetView(Int64 userID, Int64 docID, ViewType viewType, out bool created)
        {
            Log.ClientLog.Info(" ### Getting view user: " + userID + " Doc ID: " + docID);
            T viewAccessed = default(T);

            bool contains = (ViewExists(userID, docID, viewType));
            if (contains)
            {
                viewAccessed = views[userID][docID][viewType];
            }
            else
            {
                viewAccessed = ViewMap.GetView<T>(viewType);

                // A new user entry also needs its item entry, and an existing user may still lack
                // one for this item.
                if (!views.ContainsKey(userID))
                {
                    views.Add(userID, new Dictionary<Int64, Dictionary<ViewType, T>>());
                    views[userID].Add(docID, new Dictionary<ViewType, T>());
                }
                else if (!views[userID].ContainsKey(docID))
                {
                    views[userID].Add(docID, new Dictionary<ViewType, T>());
                }
                viewAccessed.ViewClosed += view_ViewClosed;
                views[userID][docID][viewType] = viewAccessed;
            }
            created = !contains;
            return viewAccessed;
        }

        private static void view_ViewClosed(object sender, EventArgs<EntityViewDetails> e)
        {
            Int64 userId = e.Argument.UserID;
            Int64 docId = e.Argument.EntityID;
            ViewType viewType = e.Argument.EntityViewType;

            string message = "Removing view, for itemID: " + docId + " userId: " + userId + " viewType : " + viewType;
            Log.ClientLog.Debug(message);
            RemoveView(userId, docId, viewType);
        }

        /// <summary>
        /// Only Outlook views are disposed here; views of other types are just unregistered. Empty
        /// item and user levels are pruned afterwards. Returns false when no view is registered or
        /// when removal throws.
        /// </summary>
        public static bool RemoveView(Int64 userID, Int64 docID, ViewType viewType)
        {
            if (ViewExists(userID, docID, viewType))
            {
                try
                {
                    T currentView = views[userID][docID][viewType];
                    views[userID][docID].Remove(viewType);

                    if (viewType == ViewType.Outlook)
                    {
                        currentView.Dispose();
                        currentView = default(T);

                        GC.Collect();
                    }

                    if (views[userID][docID].Count == 0)
                    {
                        views[userID].Remove(docID);
                    }
                    if (views[userID].Count == 0)
                    {
                        views.Remove(userID);
                    }
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error("Failed to remove item: " + docID + " from CDocManager", ex);
                    return false;
                }
                Log.ClientLog.Info(" ### Removing view user: " + userID + " Doc ID: " + docID);
                return true;
            }
            return false;
        }


        public static void ChangeViewDocIDIfRequired(Int64 userID, Int64 oldDocID, Int64 newDocID, ViewType viewType)
        {

            // Moves a view only when oldDocID is zero or negative, the type is not Word and a view
            // exists. For example, oldDocID -1 with newDocID 42 moves the view, while oldDocID 5
            // returns with nothing changed.
            if (oldDocID > 0 || viewType == ViewType.Word || !ViewExists(userID, oldDocID, viewType))
            {
                return;
            }

            ChangeEntityViewDocID(oldDocID, viewType, userID, newDocID);
        }

        private static void ChangeEntityViewDocID(Int64 oldDocID, ViewType viewType, Int64 userID, Int64 newDocID)
        {
            T viewItem = default(T);
            viewItem = views[userID][oldDocID][viewType];
            if (!views[userID].ContainsKey(newDocID))
            {
                views[userID].Add(newDocID, new Dictionary<ViewType, T>());
            }
            // Any view already stored under newDocID for this type is overwritten and is neither
            // closed nor disposed.
            views[userID][newDocID][viewType] = viewItem;
            // This drops only this view type from the old item entry, and the entry once it is empty.
            // view_ViewClosed looks up the EntityID the view reports, so from now on the view is
            // found only under newDocID.
            views[userID][oldDocID].Remove(viewType);
            if (views[userID][oldDocID].Count == 0)
            {
                views[userID].Remove(oldDocID);
            }
        }
    }
}
