using System;
using SelraNia.Client.Common.Utils;
using SelraNia.Office.Common.CommandBar;

namespace SelraNia.Document.Logic
{
    /// <summary>
    /// Register and handles keyboard shortcuts for actions and command bar commands
    /// </summary>
    public class KeyboardManager
    {
       
        private KeyboardHook m_keysHook = null;

        /// <summary>
        /// Occurs when a registered key combination is pressed.
        /// </summary>
        public event EventHandler<KeyboardHookCancelledEventArgs> KeyboardHookCatched;

       
        /// <summary>
        /// Raises the <see cref="KeyboardHookCatched"/> event.
        /// </summary>
        /// <param name="key"></param>
        /// <returns>Return the <see cref="KeyboardHookCancelledEventArgs.Cancel"/> property.</returns>
        public bool RaiseKeyboardHookCatched(KeyStroke key)
        {
            // Returns false when no handler is attached, so the key is not cancelled.
            if (KeyboardHookCatched != null)
            {
                KeyboardHookCancelledEventArgs kvccea = new KeyboardHookCancelledEventArgs(key);
                KeyboardHookCatched(this, kvccea);
                return kvccea.Cancel;
            }
            return false;
        }

        /// <summary>
        /// Set the key filters to activate and deactivate items.
        /// </summary>
        public void RegisterHooks()
        {
            // Filters and handlers must be added before Install so the hook is active with the
            // full set.
            m_keysHook = new KeyboardHook();
            AddCommandBarShortcutKeys();
            m_keysHook.KeyPressed += new KeyboardHookEventHandler(m_keysHook_KeyPressed);
            m_keysHook.Install();
        }

        private void AddCommandBarShortcutKeys()
        {
            foreach (ShortcutKeyInfo ski in Globals.HostApplication.CommandBar.GetShortcutKeys())
            {
                KeyStroke ks = ski.KeyStroke;
                m_keysHook.AddFilter(ks.KeyCode, ks.Ctrl, ks.Alt, ks.Shift);
                if (ski.KeyboardEventHandler != null)
                {
                    // Handlers are added every time this runs; UnregisterHooks removes them again.
                    KeyboardHookCatched += ski.KeyboardEventHandler;
                }
            }
        }

        /// <summary>
        /// Remove all registered key filters and shortcut handlers.
        /// </summary>
        public void UnregisterHooks()
        {
            if (m_keysHook != null)
                m_keysHook.Uninstall();
            KeyboardHookCatched = null;
        }

        /// <summary>
        /// Passes the subscribers' Cancel value back to the hook through the ref parameter.
        /// </summary>
        private void m_keysHook_KeyPressed(object sender, KeyboardHookEventArgs e, ref bool cancel)
        {
            bool cancelled = RaiseKeyboardHookCatched(e.KeyStroke);
            cancel = cancelled;
        }

    }
}
