// Stand-in for Add-in Express's Outlook forms (AddinExpress.OL: ADXOlFormsManager, ADXOlFormsCollectionItem,
// ADXOlForm and their enums). Once its module has started, a forms manager follows the host's explorers:
// when an explorer shows a folder whose path is one of an item's FolderNames, the item's form (of type
// FormClassName, one instance for all folders when cached so) is made, shown and told of the folder switch
// (ADXFolderSwitch); when the explorer leaves for another folder the form is hidden.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
using AddinExpress.MSO;
using Microsoft.Office.Interop.Outlook;

namespace AddinExpress.OL
{
    public enum ADXOlCachingStrategy { None = 0, OneInstanceForAllFolders = 1 }

    public enum ADXOlExplorerLayout { Unknown = 0, WebViewPane = 1, RightSubpane = 2, BottomSubpane = 3 }

    public enum ADXRegionBorderStyle { Standard = 0, None = 1 }

    public class ADXOlForm : Form
    {
        public delegate void FolderSwitch_EventHandler(object sender, ADXFolderSwitchEventArgs args);

        /// <summary>The folder an explorer switched to.</summary>
        public class ADXFolderSwitchEventArgs : EventArgs
        {
            public ADXFolderSwitchEventArgs(object folderObj)
            {
                FolderObj = folderObj;
            }

            public object FolderObj { get; private set; }
        }

        /// <summary>The Outlook Application the form is shown in.</summary>
        public object OutlookAppObj { get; internal set; }

        public event FolderSwitch_EventHandler ADXFolderSwitch;

        internal void RaiseFolderSwitch(MAPIFolder folder)
        {
            FolderSwitch_EventHandler handler = ADXFolderSwitch;
            if (handler != null)
            {
                handler(this, new ADXFolderSwitchEventArgs(folder));
            }
        }
    }

    public class ADXOlFormsCollectionItem : Component
    {
        private readonly Dictionary<string, ADXOlForm> _forms = new Dictionary<string, ADXOlForm>();

        public ADXOlFormsCollectionItem(IContainer container)
        {
            container.Add(this);
            FolderNames = new StringCollection();
        }

        public ADXOlCachingStrategy Cached { get; set; }
        public ADXOlExplorerLayout ExplorerLayout { get; set; }
        public string FormClassName { get; set; }
        public bool IsHiddenStateAllowed { get; set; }
        public ADXRegionBorderStyle RegionBorder { get; set; }

        /// <summary>The paths of the folders the form shows for ("\\Mailbox - user\Folder"); "*" stands for every folder.</summary>
        public StringCollection FolderNames { get; private set; }

        internal bool ShowsFor(MAPIFolder folder)
        {
            foreach (string name in FolderNames)
            {
                if (name == "*" || string.Equals(name, folder.FolderPath, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Shows the item's form for a folder (made on first use) and raises its ADXFolderSwitch; hides the forms for other folders.</summary>
        internal void FolderSwitched(ADXAddinModule owner, MAPIFolder folder)
        {
            string key = Cached == ADXOlCachingStrategy.OneInstanceForAllFolders ? "" : folder.EntryID;
            ADXOlForm form;
            if (ShowsFor(folder))
            {
                if (!_forms.TryGetValue(key, out form))
                {
                    form = (ADXOlForm)Activator.CreateInstance(owner.GetType().Assembly.GetType(FormClassName, true));
                    form.OutlookAppObj = owner.HostApplication;
                    _forms.Add(key, form);
                }
                form.Show();
                form.RaiseFolderSwitch(folder);
            }
            foreach (KeyValuePair<string, ADXOlForm> shown in _forms)
            {
                if (shown.Key != key || !ShowsFor(folder))
                {
                    shown.Value.Hide();
                }
            }
        }

        internal void CloseForms()
        {
            foreach (ADXOlForm form in _forms.Values)
            {
                form.Close();
            }
            _forms.Clear();
        }
    }

    public class ADXOlFormsCollection : IEnumerable
    {
        private readonly List<ADXOlFormsCollectionItem> _items = new List<ADXOlFormsCollectionItem>();

        public int Count { get { return _items.Count; } }
        public ADXOlFormsCollectionItem this[int index] { get { return _items[index]; } }

        public void Add(ADXOlFormsCollectionItem item)
        {
            _items.Add(item);
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }

    public class ADXOlFormsManager : Component
    {
        private ADXAddinModule _owner;
        private Explorers _explorers;
        private readonly List<Explorer> _hooked = new List<Explorer>();

        public ADXOlFormsManager(IContainer container)
        {
            container.Add(this);
            Items = new ADXOlFormsCollection();
        }

        public ADXOlFormsCollection Items { get; private set; }

        /// <summary>Makes the module the manager's owner: the manager starts with it.</summary>
        public void SetOwner(ADXAddinModule owner)
        {
            _owner = owner;
            owner.FormsManagers.Add(this);
        }

        /// <summary>Follows the Outlook application's explorers and shows the forms for the active explorer's folder.</summary>
        internal void Connect(object hostApplication)
        {
            _Application application = hostApplication as _Application;
            if (application == null)
            {
                return;
            }
            _explorers = application.Explorers;
            ((ExplorersEvents_Event)_explorers).NewExplorer += Hook;
            foreach (Explorer explorer in _explorers)
            {
                Hook(explorer);
            }
            Explorer active = application.ActiveExplorer();
            if (active != null && active.CurrentFolder != null)
            {
                FolderSwitched(active);
            }
        }

        internal void Disconnect()
        {
            if (_explorers != null)
            {
                ((ExplorersEvents_Event)_explorers).NewExplorer -= Hook;
                _explorers = null;
            }
            _hooked.Clear();
            foreach (ADXOlFormsCollectionItem item in Items)
            {
                item.CloseForms();
            }
        }

        private void Hook(Explorer explorer)
        {
            if (_hooked.Contains(explorer))
            {
                return;
            }
            _hooked.Add(explorer);
            ((ExplorerEvents_10_Event)explorer).FolderSwitch += () => FolderSwitched(explorer);
        }

        private void FolderSwitched(Explorer explorer)
        {
            if (explorer.CurrentFolder == null)
            {
                return;
            }
            foreach (ADXOlFormsCollectionItem item in Items)
            {
                item.FolderSwitched(_owner, explorer.CurrentFolder);
            }
        }
    }
}
