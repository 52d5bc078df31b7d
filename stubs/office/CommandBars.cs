// Stands in for the command bar collection and command bars of the Microsoft Office Core PIA (office.dll).
// The bars and their controls are kept in memory: a bar added here can be found again by name, and its controls
// by type, id or tag, until it is deleted.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    /// <summary>The command bars of one host window: its menu bar and its toolbars.</summary>
    public class CommandBars : IEnumerable
    {
        private readonly List<CommandBar> _bars = new List<CommandBar>();

        /// <summary>Creates the collection of a host window, holding its menu bar.</summary>
        public CommandBars()
        {
            ActiveMenuBar = new CommandBar(this, "Menu Bar");
            _bars.Add(ActiveMenuBar);
        }

        public CommandBar ActiveMenuBar { get; private set; }

        /// <summary>A bar by its 1-based index or by its name; an unknown name or index throws, as in Office.</summary>
        public CommandBar this[object Index]
        {
            get
            {
                string name = Index as string;
                if (name == null)
                {
                    return _bars[Convert.ToInt32(Index) - 1];
                }
                foreach (CommandBar bar in _bars)
                {
                    if (bar.Name == name)
                    {
                        return bar;
                    }
                }
                throw new ArgumentException("Invalid procedure call or argument: no command bar '" + name + "'.");
            }
        }

        /// <summary>Adds a toolbar; a name already in use throws, as in Office.</summary>
        public CommandBar Add(object Name = null, object Position = null, object MenuBar = null, object Temporary = null)
        {
            string name = CommandBarControls.IsGiven(Name) ? (string)Name : "Custom " + (_bars.Count + 1);
            foreach (CommandBar bar in _bars)
            {
                if (bar.Name == name)
                {
                    throw new ArgumentException("Invalid procedure call or argument: command bar '" + name + "' exists.");
                }
            }
            CommandBar added = new CommandBar(this, name);
            _bars.Add(added);
            return added;
        }

        /// <summary>Finds the first control on any bar, at any depth, that fits every criterion given.</summary>
        public CommandBarControl FindControl(object Type = null, object Id = null, object Tag = null, object Visible = null)
        {
            foreach (CommandBar bar in _bars)
            {
                CommandBarControl found = bar.FindControl(Type, Id, Tag, Visible, true);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        internal void Remove(CommandBar bar)
        {
            _bars.Remove(bar);
        }

        public IEnumerator GetEnumerator()
        {
            return new List<CommandBar>(_bars).GetEnumerator();
        }
    }

    /// <summary>A toolbar, the menu bar, or the drop-down bar of a popup control.</summary>
    public class CommandBar
    {
        private readonly CommandBars _owner;
        private readonly CommandBarControls _controls;
        private string _name;
        private bool _deleted;

        internal CommandBar(CommandBars owner, string name)
        {
            _owner = owner;
            _name = name;
            _controls = new CommandBarControls(this);
        }

        public string Name
        {
            get { CheckExists(); return _name; }
            set { CheckExists(); _name = value; }
        }

        /// <summary>Custom bars have id 1 in Office; reading it from a deleted bar throws, as a released COM object does.</summary>
        public int Id
        {
            get { CheckExists(); return 1; }
        }

        public bool Visible { get; set; }

        public CommandBarControls Controls
        {
            get { CheckExists(); return _controls; }
        }

        /// <summary>Removes the bar from its collection; later use of it throws.</summary>
        public void Delete()
        {
            CheckExists();
            if (_owner != null)
            {
                _owner.Remove(this);
            }
            _deleted = true;
        }

        /// <summary>Finds the first control on this bar (and, with Recursive, in its popups) that fits every
        /// criterion given. With Visible true, hidden controls are skipped.</summary>
        public CommandBarControl FindControl(object Type = null, object Id = null, object Tag = null, object Visible = null, object Recursive = null)
        {
            CheckExists();
            bool recursive = CommandBarControls.IsGiven(Recursive) && (bool)Recursive;
            bool visibleOnly = CommandBarControls.IsGiven(Visible) && (bool)Visible;
            foreach (CommandBarControl control in _controls)
            {
                if (visibleOnly && !control.Visible)
                {
                    continue;
                }
                if (control.Fits(Type, Id, Tag))
                {
                    return control;
                }
                CommandBarPopup popup = control as CommandBarPopup;
                if (recursive && popup != null)
                {
                    CommandBarControl found = popup.CommandBar.FindControl(Type, Id, Tag, Visible, true);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        private void CheckExists()
        {
            if (_deleted)
            {
                throw new COMException("The command bar has been deleted.");
            }
        }
    }
}
