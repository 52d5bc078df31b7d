// Stands in for the command bar controls of the Microsoft Office Core PIA (office.dll): buttons, popups and combo
// boxes kept in memory on their bar. Execute() does what a user's click does: a button raises Click, a combo box
// raises Change.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

    public delegate void _CommandBarComboBoxEvents_ChangeEventHandler(CommandBarComboBox Ctrl);

    /// <summary>The controls of one command bar, 1-based as in Office.</summary>
    public class CommandBarControls : IEnumerable
    {
        private readonly CommandBar _bar;
        private readonly List<CommandBarControl> _controls = new List<CommandBarControl>();

        internal CommandBarControls(CommandBar bar)
        {
            _bar = bar;
        }

        public int Count
        {
            get { return _controls.Count; }
        }

        /// <summary>A control by its 1-based index or by its caption.</summary>
        public CommandBarControl this[object Index]
        {
            get
            {
                string caption = Index as string;
                if (caption == null)
                {
                    return _controls[Convert.ToInt32(Index) - 1];
                }
                foreach (CommandBarControl control in _controls)
                {
                    if (control.Caption == caption)
                    {
                        return control;
                    }
                }
                throw new ArgumentException("Invalid procedure call or argument: no control '" + caption + "'.");
            }
        }

        /// <summary>Creates a control of the given type (a button when none is given), at the end or before the
        /// 1-based position Before. An Id gives it that built-in id; custom controls have id 1.</summary>
        public CommandBarControl Add(object Type = null, object Id = null, object Parameter = null, object Before = null, object Temporary = null)
        {
            MsoControlType type = IsGiven(Type) ? (MsoControlType)Type : MsoControlType.msoControlButton;
            int id = IsGiven(Id) ? Convert.ToInt32(Id) : 1;
            CommandBarControl control;
            switch (type)
            {
                case MsoControlType.msoControlButton:
                    control = new CommandBarButton(_bar, id);
                    break;
                case MsoControlType.msoControlPopup:
                    control = new CommandBarPopup(_bar, id);
                    break;
                default:
                    control = new CommandBarComboBox(_bar, type, id);
                    break;
            }
            if (IsGiven(Parameter))
            {
                control.Parameter = (string)Parameter;
            }
            if (IsGiven(Before))
            {
                _controls.Insert(Convert.ToInt32(Before) - 1, control);
            }
            else
            {
                _controls.Add(control);
            }
            return control;
        }

        internal void Remove(CommandBarControl control)
        {
            _controls.Remove(control);
        }

        public IEnumerator GetEnumerator()
        {
            return new List<CommandBarControl>(_controls).GetEnumerator();
        }

        /// <summary>Optional COM arguments count as left out when null or Type.Missing.</summary>
        internal static bool IsGiven(object argument)
        {
            return argument != null && !(argument is Missing);
        }
    }

    /// <summary>A control on a command bar.</summary>
    public class CommandBarControl
    {
        private readonly int _id;
        private bool _deleted;

        internal CommandBarControl(CommandBar parent, MsoControlType type, int id)
        {
            Parent = parent;
            Type = type;
            _id = id;
            Visible = true;
            Enabled = true;
        }

        internal CommandBar Parent { get; private set; }

        internal MsoControlType Type { get; private set; }

        /// <summary>Reading it from a deleted control throws, as a released COM object does.</summary>
        public int Id
        {
            get { CheckExists(); return _id; }
        }

        public string Caption { get; set; }

        public string Tag { get; set; }

        public string Parameter { get; set; }

        public string TooltipText { get; set; }

        public string DescriptionText { get; set; }

        public bool Visible { get; set; }

        public bool Enabled { get; set; }

        public bool BeginGroup { get; set; }

        /// <summary>Removes the control from its bar; later use of its id throws.</summary>
        public void Delete(object Temporary = null)
        {
            CheckExists();
            Parent.Controls.Remove(this);
            _deleted = true;
        }

        /// <summary>Does what a user's click on the control does.</summary>
        public virtual void Execute()
        {
            CheckExists();
        }

        internal bool Fits(object type, object id, object tag)
        {
            return (!CommandBarControls.IsGiven(type) || (MsoControlType)type == Type)
                && (!CommandBarControls.IsGiven(id) || Convert.ToInt32(id) == _id)
                && (!CommandBarControls.IsGiven(tag) || (string)tag == Tag);
        }

        protected void CheckExists()
        {
            if (_deleted)
            {
                throw new COMException("The command bar control has been deleted.");
            }
        }
    }

    /// <summary>A button; a click raises Click, whose handlers may cancel the host's own action.</summary>
    public class CommandBarButton : CommandBarControl
    {
        internal CommandBarButton(CommandBar parent, int id)
            : base(parent, MsoControlType.msoControlButton, id)
        {
        }

        public event _CommandBarButtonEvents_ClickEventHandler Click;

        public MsoButtonStyle Style { get; set; }

        public MsoButtonState State { get; set; }

        public int FaceId { get; set; }

        public stdole.IPictureDisp Picture { get; set; }

        public stdole.IPictureDisp Mask { get; set; }

        /// <summary>Raises Click. Returns nothing; whether a handler cancelled the default action is the host's
        /// business.</summary>
        public override void Execute()
        {
            base.Execute();
            bool cancelDefault = false;
            if (Click != null)
            {
                Click(this, ref cancelDefault);
            }
        }
    }

    /// <summary>A drop-down menu; its controls live on its own command bar.</summary>
    public class CommandBarPopup : CommandBarControl
    {
        internal CommandBarPopup(CommandBar parent, int id)
            : base(parent, MsoControlType.msoControlPopup, id)
        {
            CommandBar = new CommandBar(null, null);
        }

        internal CommandBar CommandBar { get; private set; }

        public CommandBarControls Controls
        {
            get { CheckExists(); return CommandBar.Controls; }
        }
    }

    /// <summary>A combo box, drop-down list or edit box; ListIndex is 1-based, 0 meaning no item chosen.</summary>
    public class CommandBarComboBox : CommandBarControl
    {
        private readonly List<string> _items = new List<string>();
        private int _listIndex;

        internal CommandBarComboBox(CommandBar parent, MsoControlType type, int id)
            : base(parent, type, id)
        {
        }

        public event _CommandBarComboBoxEvents_ChangeEventHandler Change;

        public int ListCount
        {
            get { return _items.Count; }
        }

        public int ListIndex
        {
            get { return _listIndex; }
            set
            {
                if (value < 0 || value > _items.Count)
                {
                    throw new ArgumentOutOfRangeException("ListIndex");
                }
                _listIndex = value;
            }
        }

        public int DropDownWidth { get; set; }

        public int DropDownLines { get; set; }

        /// <summary>Adds an item at the end or at the 1-based position Index.</summary>
        public void AddItem(string Text, object Index = null)
        {
            if (CommandBarControls.IsGiven(Index))
            {
                _items.Insert(Convert.ToInt32(Index) - 1, Text);
            }
            else
            {
                _items.Add(Text);
            }
        }

        /// <summary>Replaces the text of the item at the 1-based position Index (the List property).</summary>
        public void set_List(int Index, string RHS)
        {
            _items[Index - 1] = RHS;
        }

        /// <summary>Raises Change, as a user's choice does.</summary>
        public override void Execute()
        {
            base.Execute();
            if (Change != null)
            {
                Change(this);
            }
        }
    }
}
