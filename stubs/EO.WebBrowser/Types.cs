// Stands in for the EO.WebBrowser (Essential Objects) event arguments, commands, shortcuts, menus
// and find sessions that the viewer uses.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EO.WebBrowser
{
    public static class CommandIds
    {
        private static readonly Dictionary<string, int> s_userCommands = new Dictionary<string, int>();
        private static int s_lastId = 10000;

        /// <summary>Gives each user command name its own id, above the built-in command ids.</summary>
        public static int RegisterUserCommand(string name)
        {
            lock (s_userCommands)
            {
                int id;
                if (!s_userCommands.TryGetValue(name, out id))
                    s_userCommands[name] = id = ++s_lastId;
                return id;
            }
        }
    }

    /// <summary>Virtual key codes.</summary>
    public enum KeyCode
    {
        F = 0x46,
        F5 = 0x74,
        F12 = 0x7B
    }

    public class Shortcut
    {
        public Shortcut(int commandId, KeyCode keyCode, bool ctrl, bool alt, bool shift)
        {
            CommandId = commandId;
            Keys = (Keys)keyCode | (ctrl ? Keys.Control : 0) | (alt ? Keys.Alt : 0) | (shift ? Keys.Shift : 0);
        }

        internal int CommandId { get; private set; }
        internal Keys Keys { get; private set; }
    }

    public class MenuItem
    {
        public MenuItem(string text, int commandId)
        {
            Text = text;
            CommandId = commandId;
        }

        internal string Text { get; private set; }
        internal int CommandId { get; private set; }
        internal bool IsSeparator { get; private set; }

        public static MenuItem CreateSeparator()
        {
            return new MenuItem("", 0) { IsSeparator = true };
        }
    }

    public class Menu
    {
        public List<MenuItem> Items { get; } = new List<MenuItem>();
    }

    /// <summary>No page is rendered, so a find session has no matches to step through.</summary>
    public class FindSession
    {
        internal FindSession(string pattern, bool matchCase)
        {
        }

        public void Next() { }
        public void Previous() { }
        public void Stop() { }
    }

    public class JSExtInvokeArgs : EventArgs
    {
        internal JSExtInvokeArgs(object[] arguments) { Arguments = arguments; }
        public object[] Arguments { get; private set; }
    }

    public class BeforeNavigateEventArgs : EventArgs
    {
        internal BeforeNavigateEventArgs(string newUrl) { NewUrl = newUrl; }
        public string NewUrl { get; private set; }
        public bool Cancel { get; set; }
    }

    public class CommandEventArgs : EventArgs
    {
        internal CommandEventArgs(int commandId) { CommandId = commandId; }
        public int CommandId { get; private set; }
        public bool Handled { get; set; }
    }

    public class BeforeContextMenuEventArgs : EventArgs
    {
        internal BeforeContextMenuEventArgs(Menu menu) { Menu = menu; }
        public Menu Menu { get; private set; }
    }

    public class DownloadItem
    {
        public string FullPath { get; internal set; }
    }

    public class DownloadEventArgs : EventArgs
    {
        public DownloadItem Item { get; internal set; }
    }

    public class NewWindowEventArgs : EventArgs
    {
        public string TargetUrl { get; internal set; }
    }

    public class LoadCompletedEventArgs : EventArgs { }

    public class CertificateErrorEventArgs : EventArgs { }
}
