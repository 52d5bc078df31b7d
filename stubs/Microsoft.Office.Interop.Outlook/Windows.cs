// Stand-in for Outlook's windows: Explorers/Explorer (a folder shown with its selected items) and
// Inspectors/Inspector (an item shown alone). There is no screen: a window is its state, and a host drives it
// through the object model (Explorers.Add, Display, CurrentFolder/SelectFolder, AddToSelection, Close), which
// raises Outlook's NewExplorer, FolderSwitch, SelectionChange, NewInspector, Activate and Close events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Outlook
{
    internal sealed class ExplorersImpl : Explorers
    {
        private readonly OutlookSession S;
        internal readonly List<ExplorerImpl> List = new List<ExplorerImpl>();
        internal ExplorerImpl Active;

        internal ExplorersImpl(OutlookSession session)
        {
            S = session;
        }

        public event ExplorersEvents_NewExplorerEventHandler NewExplorer;

        public int Count { get { lock (List) { return List.Count; } } }
        public Explorer this[object Index] { get { lock (List) { return List[Convert.ToInt32(Index) - 1]; } } }

        /// <summary>A new explorer showing a folder (raises NewExplorer); Display shows and activates it.</summary>
        public Explorer Add(object Folder, OlFolderDisplayMode DisplayMode = OlFolderDisplayMode.olFolderDisplayNormal)
        {
            ExplorerImpl explorer = new ExplorerImpl(S, (FolderImpl)Folder);
            lock (List)
            {
                List.Add(explorer);
            }
            ExplorersEvents_NewExplorerEventHandler handler = NewExplorer;
            if (handler != null)
            {
                handler(explorer);
            }
            return explorer;
        }

        internal void Remove(ExplorerImpl explorer)
        {
            lock (List)
            {
                List.Remove(explorer);
                if (Active == explorer)
                {
                    Active = List.Count > 0 ? List[List.Count - 1] : null;
                }
            }
        }

        /// <summary>A view applied to a folder becomes the current view of the explorers showing it (ViewSwitch).</summary>
        internal void ViewApplied(FolderImpl folder)
        {
            foreach (ExplorerImpl explorer in new List<ExplorerImpl>(List))
            {
                if (explorer.Folder == folder)
                {
                    explorer.RaiseViewSwitch();
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            lock (List)
            {
                return new List<ExplorerImpl>(List).GetEnumerator();
            }
        }
    }

    internal sealed class ExplorerImpl : Explorer
    {
        private readonly OutlookSession S;
        private readonly List<object> _selection = new List<object>();
        private CommandBars _commandBars;
        internal FolderImpl Folder;

        private ExplorerEvents_10_ActivateEventHandler _activate;
        private ExplorerEvents_10_DeactivateEventHandler _deactivate;
        private ExplorerEvents_10_FolderSwitchEventHandler _folderSwitch;
        private ExplorerEvents_10_BeforeFolderSwitchEventHandler _beforeFolderSwitch;
        private ExplorerEvents_10_ViewSwitchEventHandler _viewSwitch;
        private ExplorerEvents_10_SelectionChangeEventHandler _selectionChange;
        private ExplorerEvents_10_CloseEventHandler _close;

        internal ExplorerImpl(OutlookSession session, FolderImpl folder)
        {
            S = session;
            Folder = folder;
            WindowState = OlWindowState.olNormalWindow;
            Width = 1024;
            Height = 768;
        }

        public _Application Application { get { return S.Application; } }
        public NameSpace Session { get { return S.NameSpace; } }
        public string Caption { get { return (Folder != null ? Folder.Name + " - " : "") + "Microsoft Outlook"; } }
        public OlWindowState WindowState { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int Top { get; set; }
        public int Left { get; set; }

        /// <summary>The explorer's command bars (menu bar and toolbars), kept with the window.</summary>
        public CommandBars CommandBars
        {
            get
            {
                lock (_selection)
                {
                    return _commandBars ?? (_commandBars = new CommandBars());
                }
            }
        }

        /// <summary>Setting it switches folders, as SelectFolder does.</summary>
        public MAPIFolder CurrentFolder
        {
            get { return Folder; }
            set { SelectFolder(value); }
        }

        /// <summary>The current view of the folder shown; setting a view applies it.</summary>
        public object CurrentView
        {
            get { return Folder != null ? Folder.CurrentView : null; }
            set
            {
                View view = value as View ?? (View)Folder.Views[value];
                view.Apply();
            }
        }

        public Selection Selection
        {
            get
            {
                lock (_selection)
                {
                    _selection.RemoveAll(o => ((ItemBase)o).Folder != Folder);
                    return new SelectionImpl(this, new List<object>(_selection));
                }
            }
        }

        /// <summary>Raises BeforeFolderSwitch (which may cancel), shows the folder, clears the selection, then raises FolderSwitch and SelectionChange.</summary>
        public void SelectFolder(MAPIFolder Folder)
        {
            FolderImpl folder = (FolderImpl)Folder;
            if (folder == this.Folder)
            {
                return;
            }
            bool cancel = false;
            if (_beforeFolderSwitch != null)
            {
                _beforeFolderSwitch(folder, ref cancel);
            }
            if (cancel)
            {
                return;
            }
            bool hadSelection;
            lock (_selection)
            {
                this.Folder = folder;
                hadSelection = _selection.Count > 0;
                _selection.Clear();
            }
            if (_folderSwitch != null)
            {
                _folderSwitch();
            }
            if (hadSelection)
            {
                RaiseSelectionChange();
            }
        }

        /// <summary>Selects an item of the folder shown (raises SelectionChange).</summary>
        public void AddToSelection(object Item)
        {
            ItemBase item = (ItemBase)Item;
            lock (_selection)
            {
                if (item.Folder != Folder)
                {
                    throw new COMException("The item is not in the folder the explorer shows.", unchecked((int)0x80070057));
                }
                if (_selection.Contains(item))
                {
                    return;
                }
                _selection.Add(item);
            }
            RaiseSelectionChange();
        }

        public void ClearSelection()
        {
            lock (_selection)
            {
                if (_selection.Count == 0)
                {
                    return;
                }
                _selection.Clear();
            }
            RaiseSelectionChange();
        }

        /// <summary>Makes the explorer the active window (Deactivate on the previous one, Activate on this).</summary>
        public void Activate()
        {
            ExplorerImpl previous;
            lock (S.Explorers.List)
            {
                previous = S.Explorers.Active;
                S.Explorers.Active = this;
            }
            if (previous == this)
            {
                return;
            }
            if (previous != null && previous._deactivate != null)
            {
                previous._deactivate();
            }
            if (_activate != null)
            {
                _activate();
            }
        }

        public void Display()
        {
            Activate();
        }

        /// <summary>Raises Close and removes the window from Explorers.</summary>
        public void Close()
        {
            if (_close != null)
            {
                _close();
            }
            S.Explorers.Remove(this);
        }

        internal void RaiseViewSwitch()
        {
            if (_viewSwitch != null)
            {
                _viewSwitch();
            }
        }

        private void RaiseSelectionChange()
        {
            if (_selectionChange != null)
            {
                _selectionChange();
            }
        }

        event ExplorerEvents_10_ActivateEventHandler ExplorerEvents_10_Event.Activate { add { _activate += value; } remove { _activate -= value; } }
        event ExplorerEvents_10_DeactivateEventHandler ExplorerEvents_10_Event.Deactivate { add { _deactivate += value; } remove { _deactivate -= value; } }
        event ExplorerEvents_10_FolderSwitchEventHandler ExplorerEvents_10_Event.FolderSwitch { add { _folderSwitch += value; } remove { _folderSwitch -= value; } }
        event ExplorerEvents_10_BeforeFolderSwitchEventHandler ExplorerEvents_10_Event.BeforeFolderSwitch { add { _beforeFolderSwitch += value; } remove { _beforeFolderSwitch -= value; } }
        event ExplorerEvents_10_ViewSwitchEventHandler ExplorerEvents_10_Event.ViewSwitch { add { _viewSwitch += value; } remove { _viewSwitch -= value; } }
        event ExplorerEvents_10_SelectionChangeEventHandler ExplorerEvents_10_Event.SelectionChange { add { _selectionChange += value; } remove { _selectionChange -= value; } }
        event ExplorerEvents_10_CloseEventHandler ExplorerEvents_10_Event.Close { add { _close += value; } remove { _close -= value; } }
    }

    /// <summary>The items selected in an explorer when the selection was asked for, 1-based.</summary>
    internal sealed class SelectionImpl : Selection
    {
        private readonly ExplorerImpl _explorer;
        private readonly List<object> _items;

        internal SelectionImpl(ExplorerImpl explorer, List<object> items)
        {
            _explorer = explorer;
            _items = items;
        }

        public object Parent { get { return _explorer; } }
        public int Count { get { return _items.Count; } }
        public object this[object Index] { get { return _items[Convert.ToInt32(Index) - 1]; } }
        public IEnumerator GetEnumerator() { return _items.GetEnumerator(); }
    }

    internal sealed class InspectorsImpl : Inspectors
    {
        private readonly OutlookSession S;
        internal readonly List<InspectorImpl> List = new List<InspectorImpl>();
        internal InspectorImpl Active;

        internal InspectorsImpl(OutlookSession session)
        {
            S = session;
        }

        public event InspectorsEvents_NewInspectorEventHandler NewInspector;

        public int Count { get { lock (List) { return List.Count; } } }
        public Inspector this[object Index] { get { lock (List) { return List[Convert.ToInt32(Index) - 1]; } } }

        /// <summary>A new inspector for an item (the item's own when it has one); raises NewInspector.</summary>
        public Inspector Add(object Item)
        {
            ItemBase item = (ItemBase)Item;
            InspectorImpl inspector;
            lock (List)
            {
                if (item.Inspector != null)
                {
                    return item.Inspector;
                }
                inspector = new InspectorImpl(S, item);
                item.Inspector = inspector;
                List.Add(inspector);
            }
            InspectorsEvents_NewInspectorEventHandler handler = NewInspector;
            if (handler != null)
            {
                handler(inspector);
            }
            return inspector;
        }

        internal void Remove(InspectorImpl inspector)
        {
            lock (List)
            {
                List.Remove(inspector);
                if (Active == inspector)
                {
                    Active = null;
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            lock (List)
            {
                return new List<InspectorImpl>(List).GetEnumerator();
            }
        }
    }

    internal sealed class InspectorImpl : Inspector
    {
        private readonly OutlookSession S;
        private readonly ItemBase _item;
        private CommandBars _commandBars;
        private InspectorEvents_10_ActivateEventHandler _activate;
        private InspectorEvents_10_DeactivateEventHandler _deactivate;
        private InspectorEvents_10_CloseEventHandler _close;

        internal InspectorImpl(OutlookSession session, ItemBase item)
        {
            S = session;
            _item = item;
            WindowState = OlWindowState.olNormalWindow;
        }

        public _Application Application { get { return S.Application; } }
        public object CurrentItem { get { return _item; } }
        public string Caption { get { return _item.Subject; } }
        public OlWindowState WindowState { get; set; }
        public CommandBars CommandBars { get { return _commandBars ?? (_commandBars = new CommandBars()); } }

        /// <summary>Makes the inspector the active one (Deactivate on the previous one, Activate on this).</summary>
        public void Activate()
        {
            InspectorImpl previous;
            lock (S.Inspectors.List)
            {
                previous = S.Inspectors.Active;
                S.Inspectors.Active = this;
            }
            if (previous == this)
            {
                return;
            }
            if (previous != null && previous._deactivate != null)
            {
                previous._deactivate();
            }
            if (_activate != null)
            {
                _activate();
            }
        }

        /// <summary>Shows the item; a modal display returns at once, as no one can close the window here.</summary>
        public void Display(object Modal = null)
        {
            Activate();
        }

        /// <summary>Raises the item's Close (which may cancel), saves or discards, then closes the window.</summary>
        public void Close(OlInspectorClose SaveMode)
        {
            _item.Close(SaveMode);
        }

        /// <summary>Raises the inspector's Close and removes it from Inspectors.</summary>
        internal void CloseWindow()
        {
            if (_close != null)
            {
                _close();
            }
            _item.Inspector = null;
            S.Inspectors.Remove(this);
        }

        event InspectorEvents_10_ActivateEventHandler InspectorEvents_10_Event.Activate { add { _activate += value; } remove { _activate -= value; } }
        event InspectorEvents_10_DeactivateEventHandler InspectorEvents_10_Event.Deactivate { add { _deactivate += value; } remove { _deactivate -= value; } }
        event InspectorEvents_10_CloseEventHandler InspectorEvents_10_Event.Close { add { _close += value; } remove { _close -= value; } }
    }
}
