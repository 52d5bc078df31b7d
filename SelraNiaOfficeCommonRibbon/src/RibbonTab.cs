/*
 * Ribbon tab command bar that owns a wrapped ribbon tab and its groups, keyed by id. Construction
 * builds the tab. When the application capabilities report Office button support, it also adds a
 * dynamic menu to the Office menu, placed before the print menu. AddGroup checks the id, registers
 * a new group and attaches its wrapped group to the tab. Enable, Disable and Hide set Enabled on
 * every registered group. Adding the tab to RibbonUIExtension's command bars is what places its
 * wrapped tab on the ribbon.
 */
using System;
using System.Collections.Generic;
using SelraNia.Client.Common.Utils;
using static SelraNia.Client.Resources.Graphics.ImagesByContext;
using SelraNia.Office.Common.Backstage;
using SelraNia.Office.Common.CommandBar;
using SelraNia.Office.Common.RibbonCore;
using SelraNia.Office.Common.Ribbon.Backstage;
using Microsoft.Office.Core;

namespace SelraNia.Office.Common.Ribbon
{
    public class RibbonTab : ICommandBar
    {
        private readonly RibbonUIExtension _ribbonEx;
        private RibbonCore.RibbonTab _tab;

        private bool _menuEnabled;
        private RibbonMenu _menu;


        public RibbonUIExtension RibbonUIExtension
        {
            get { return _ribbonEx; }
        }

        private readonly Dictionary<string, IGroup> _groups = new Dictionary<string, IGroup>();

        public RibbonTab(RibbonUIExtension ext, string label)
        {
            // A null label is rejected before any ribbon object exists.
            if (label == null)
                throw new ArgumentNullException("label");

            _ribbonEx = ext;

            CreateTab(label);
        }

        public Dictionary<string, IGroup> Groups
        {
            get { return _groups; }
        }

        public string Label
        {
            get { return _tab.Label; }
            set { _tab.Label = value; }
        }

        public bool OfficeMenuEnabled
        {
            get { return _menuEnabled; }
        }

        public bool Visible
        {
            get { return _tab.Visible; }
            set { _tab.Visible = value; }
        }

        public void Remove()
        {
           // Removing only hides the tab. Its groups and any command bar entry stay in place.
           Visible = false;
        }

        public void Show()
        {
        }

        public void Hide()
        {
            // Hide disables every group and leaves Visible unchanged, the same as Disable.
            EnableDisableToolbar(false);
        }

        public void Enable()
        {
            EnableDisableToolbar(true);
        }

        public void Disable()
        {
            EnableDisableToolbar(false);
        }

        private void EnableDisableToolbar(bool enable)
        {
            foreach (IGroup grp in Groups.Values)
                grp.Enabled = enable;
        }

        public IGroup AddGroup(string id, string label)
        {
            ValidateGroupId(id);

            var group = new RibbonGroup(_ribbonEx, this, label);

            // Validation runs first, so a duplicate id raises ArgumentOutOfRangeException rather
            // than the dictionary's own exception.
            Groups.Add(id, group);

            // The group is registered before its wrapped group is attached to the tab.
            SetGroupTabRelation(group);

            return group;
        }

        private void CreateTab(string label)
        {
            _tab = new RibbonCore.RibbonTab(_ribbonEx.RibbonExtension) {Label = label};

            // Support is read once at creation. OfficeMenuEnabled reports this value afterwards.
            _menuEnabled = _ribbonEx.AppCapabilities.RibbonOfficeButtonSupport;

            if (_menuEnabled)
            {
                _menu = new RibbonMenu(_ribbonEx.RibbonExtension) {Dynamic = true};
                _menu.Label = label;
                _menu.ItemSize = RibbonControlSize.RibbonControlSizeLarge;
                _menu.Image = WordPublish48x48.SelraNiaLogo;
                // Positions the menu relative to the built-in print menu inside the Office menu.
                _menu.Position = RibbonPosition.BeforeOfficeId("FilePrintMenu");
                _menu.Parent = _ribbonEx.RibbonExtension.OfficeRibbon.OfficeMenu;
                _ribbonEx.RibbonExtension.OfficeRibbon.OfficeMenu.Items.Add(_menu);
            }
        }

        public void RemoveToolbar()
        {
        }

        private void SetGroupTabRelation(RibbonGroup group)
        {
            group.Group.Parent = _tab;
            _tab.Groups.Add(group.Group);
        }

        private void ValidateGroupId(string id)
        {
            // Null and empty ids are both refused.
            if (string.IsNullOrEmpty(id))
                throw new ArgumentOutOfRangeException("id", id, "Group id must have a value.");

            if (_groups.ContainsKey(id))
                throw new ArgumentOutOfRangeException("id", id, "Group id already exists.");
        }

        /// <summary>
        /// Walks the direct items of every group and keeps those that support shortcuts and have a
        /// key, pairing each key with its handler. Items without a key are skipped, so with no
        /// groups or no keys the list is empty.
        /// </summary>
        public List<ShortcutKeyInfo> GetShortcutKeys()
        {
            var list = new List<ShortcutKeyInfo>();
            foreach (var groupEntry in Groups)
            {
                foreach (var cbc in groupEntry.Value.Items)
                {
                    if (cbc.SupportsShortcutKeys && cbc.ShortcutKey != null)
                    {
                        var info = new ShortcutKeyInfo();
                        info.KeyStroke = cbc.ShortcutKey;
                        info.KeyboardEventHandler = cbc.KeyboardEventHandler;
                        list.Add(info);
                    }
                }
            }
            return list;
        }

        public IBackstage Backstage { get; private set; }

        public RibbonCore.RibbonTab WrappedObject
        {
            get { return _tab; }
        }

        public void Activate()
        {
            _tab.Activate();
        }
    }
}
