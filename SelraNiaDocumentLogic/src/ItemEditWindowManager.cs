/*
 * Keeps a registry of open item edit windows keyed by their item GUID, and drops each entry when
 * its view raises ViewClosed. Add registers a window and subscribes to the close event, while
 * Remove unsubscribes and deletes the entry. The close handler finds the window through its view's
 * entity GUID, removes it, then invokes the window's close delegate. GetWindow and
 * BringAllWindowsToFront read the same dictionary.
 */
using System;
using System.Collections.Generic;
using SelraNia.Client.Common;
using SelraNia.Client.Common.View;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.View;

namespace SelraNia.Document.Logic
{
    public class ItemEditWindowManager
    {
        //-------------------------------------------------------------
        #region # 字段及属性、构造函数

        public Dictionary<string, ItemEditWindow> _itemWindows;
        public ItemEditWindowManager()
        {
            _itemWindows = new Dictionary<string, ItemEditWindow>();
        }
        public int WindowCount
        {
            get { return _itemWindows.Count; }
        }
        #endregion

        //-------------------------------------------------------------
        #region # 增加和删除 Window

        /// <summary>
        /// 增加Window
        /// </summary>
        public void Add(ItemEditWindow iw)
        {
            if (iw == null)
                throw new ArgumentNullException("iw");
            // A window whose GUID is already present is ignored, which also keeps ViewClosed from
            // being subscribed twice for the same key.
            if (_itemWindows.ContainsKey(iw.ItemGuid))
                return;
            _itemWindows.Add(iw.ItemGuid, iw);
            iw.View.ViewClosed += ItemWindowClosedHandler;
        }
        /// <summary>
        /// 删除Window
        /// </summary>
        public bool Remove(ItemEditWindow iw)
        {
            if (iw == null)
                throw new ArgumentNullException("iw");
            return Remove(iw.ItemGuid);
        }
        /// <summary>
        /// 删除Window
        /// </summary>
        public bool Remove(string itemGuid)
        {
            if (String.IsNullOrEmpty(itemGuid))
                throw new ArgumentNullException("itemGuid");
            ItemEditWindow iw;
            // TryGetValue leaves iw null for an unknown GUID, so the method returns false without
            // touching any event subscription.
            _itemWindows.TryGetValue(itemGuid, out iw);
            if (iw != null)
            {
                iw.View.ViewClosed -= ItemWindowClosedHandler;
                return _itemWindows.Remove(itemGuid);
            }
            return false;
        }
        /// <summary>
        /// 获得指定的Window
        /// </summary>
        public ItemEditWindow GetWindow(string itemGuid)
        {
            // Returns null for an unknown GUID instead of throwing.
            if (_itemWindows.ContainsKey(itemGuid))
                return _itemWindows[itemGuid];
            return null;
        }
        /// <summary>
        /// 让所有Window显示到最前面
        /// </summary>
        public void BringAllWindowsToFront()
        {
            foreach (KeyValuePair<string, ItemEditWindow> win in _itemWindows)
            {
                win.Value.View.BringToFrontAndRestore();
            }
        }
        private void ItemWindowClosedHandler(Object sender, EventArgs<EntityViewDetails> e)
        {
            try
            {
                ItemEditWindow iw;

                IEntityView view = (IEntityView)sender;
                iw = FindWindowByView(view);
                if ( iw != null )
                {
                    // Removal runs before CloseDelegate, so the delegate sees the manager without
                    // this window, and the handler is already detached from its view.
                    Remove(iw.ItemGuid);

                    if (iw.CloseDelegate != null)
                    {
                        ItemEditWindowArgs editWindowCloseArgs = new ItemEditWindowArgs( iw);
                        iw.CloseDelegate(editWindowCloseArgs);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception raised while handling the close, including one from the lookup in
                // FindWindowByView, is published here rather than passed back to the view raising
                // the event.
                ExceptionHandler.Instance.Publish(ex);
            }
        }

        private ItemEditWindow FindWindowByView( IEntityView view)
        {
            string itemGuid = view.GetEntityGuid();
            // A null GUID yields null; a non-null GUID is read with the indexer, which throws
            // KeyNotFoundException when no window is registered under it.
            if (itemGuid != null)
                return _itemWindows[itemGuid];
            return null;
        }
        #endregion
    }
}
