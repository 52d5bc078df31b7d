using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using SelraNia.Client.Common.Resolve;

namespace SelraNia.Client.UI.CommonControls
{
    /// <summary>
    /// The recipients text box of RecipientsBoxV2 and the user picker: a RecipientsTextBox that
    /// can be limited to a single user, reports when resolving starts and ends, and can be told
    /// not to resolve typed text.
    /// </summary>
    public class RecipientsTextBoxV2 : RecipientsTextBox
    {
        /// <summary>
        /// How many entries the box accepts.
        /// </summary>
        public enum UserSelectionMode
        {
            SingleUser,
            MultipleUsers,
            SingleUserOrGroup
        }

        private UserSelectionMode m_selectionMode = UserSelectionMode.MultipleUsers;
        private bool m_allowResolving = true;

        public event EventHandler ResolvingStarted;
        public event EventHandler ResolvingCompleted;

        [DefaultValue(UserSelectionMode.MultipleUsers)]
        public UserSelectionMode SelectionMode
        {
            get { return m_selectionMode; }
            set { m_selectionMode = value; }
        }

        /// <summary>
        /// When false, Enter, Ctrl+K and Alt+K do not resolve the typed text (the box then only
        /// holds entries added in code).
        /// </summary>
        [DefaultValue(true)]
        public bool AllowResolving
        {
            get { return m_allowResolving; }
            set { m_allowResolving = value; }
        }

        /// <summary>
        /// The resolved entries in the order shown; setting it replaces every entry.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<IResolvable> ResolvedNames
        {
            get { return GetResolvedNames(); }
            set
            {
                ClearAllItems();
                AddResolvedItems(value ?? new List<IResolvable>());
            }
        }

        /// <summary>
        /// Adds resolved entries, first removing the old ones when clearOldNames is set.
        /// Resolved entries need no resolving, so cancelable (as in AddUnresolvedItems) changes
        /// nothing here.
        /// </summary>
        public void AddResolvedItems(List<IResolvable> resolvedItems, bool clearOldNames, bool cancelable)
        {
            if (clearOldNames)
                ClearAllItems();
            AddResolvedItems(resolvedItems);
        }

        /// <summary>
        /// Resolves the given names and adds them, first removing the old entries when
        /// clearOldNames is set.
        /// </summary>
        public void AddUnresolvedItems(List<string> unresolvedItems, bool clearOldNames, bool cancelable)
        {
            if (clearOldNames)
                ClearAllItems();
            AddUnresolvedItems(unresolvedItems, cancelable);
        }

        public void ResolveAll()
        {
            ResolveAll(null);
        }

        /// <summary>
        /// Resolves every typed name. In a single-user mode only the first entry is kept when more
        /// were given, and the user is told so (owner is the warning's owner window).
        /// </summary>
        public void ResolveAll(IWin32Window owner)
        {
            if (ResolvingStarted != null)
                ResolvingStarted(this, EventArgs.Empty);
            try
            {
                ResolveAll(false);

                List<IResolvable> names = GetResolvedNames();
                if (m_selectionMode != UserSelectionMode.MultipleUsers && names.Count > 1)
                {
                    RecipientsBoxV2.ShowOnlySingleUserAllowedWarning(owner);
                    ResolvedNames = names.GetRange(0, 1);
                }
            }
            finally
            {
                if (ResolvingCompleted != null)
                    ResolvingCompleted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Enter, Ctrl+K and Alt+K resolve through ResolveAll, so the single-user rule and the
        /// resolving events apply to them too.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || (e.KeyCode == Keys.K && (e.Control || e.Alt)))
            {
                if (m_allowResolving)
                    ResolveAll(FindForm());
                e.Handled = e.KeyCode == Keys.Enter;
                return;
            }
            base.OnKeyDown(e);
        }
    }
}
