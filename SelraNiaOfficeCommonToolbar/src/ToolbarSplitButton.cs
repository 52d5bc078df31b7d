/*
 * Combines a ToolbarButton for the main action with a ToolbarDropDownMenu of alternative buttons.
 * A top-level split button also gets a mirrored drop-down in ParentToolbar.SelraNiaMenu, created
 * by LoadProperties. Property setters write to the parts that use the value, then to the mirror
 * when it exists, while most getters read the main button. Clicking the main button raises Click
 * and MainButtonClick. Clicking a drop-down button may record it as selected, then raises Click
 * and DropDownButtonClick. AddButton and AddSeparator keep the drop-down and its mirror in step.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using SelraNia.Client.Common.Utils;
using SelraNia.Common.Logging;
using SelraNia.Office.Common.CommandBar;
using Microsoft.Office.Core;

namespace SelraNia.Office.Common.Toolbar
{
    public class ToolbarSplitButton : BaseToolbarButton, ISplitButton
    {
        private readonly ToolbarButton _button;
        private readonly ToolbarDropDownMenu _dropDownMenu;
        /// <summary>
        /// Mirror of the drop-down in the SelraNia menu. It is null for sub-items and until
        /// LoadProperties runs, and every forward to it is guarded by a null check.
        /// </summary>
        private IDropDownMenu _dropDownMenuMenu;
        /// <summary>
        /// The button last chosen from the drop-down; it stays null until a click or the
        /// SelectedButton setter records one.
        /// </summary>
        private IButton _selectedButton;
        private readonly bool _isSubItem;

        /// <summary>
        /// Always reports true and ignores writes. SetSelectedButton checks the chosen child
        /// button's own SaveSelection, not this one.
        /// </summary>
        public bool SaveSelection
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        #region Properties
        public override object Tag
        {
            get
            {
                return base.Tag;
            }
            set
            {
                base.Tag = value;
                if (_dropDownMenuMenu != null) _dropDownMenuMenu.Tag = value;
            }
        }

        public override bool BeginGroup
        {
            get
            {
                return _button.BeginGroup;
            }
            set
            {
                _button.BeginGroup = value;

                if (_dropDownMenuMenu != null)
                {
                    (_dropDownMenuMenu as ToolbarDropDownMenu).BeginGroup = value;
                }
            }
        }

        public override string Label
        {
            // Joins both labels with a space, e.g. ButtonLabel "Save" and DropDownLabel "Options"
            // give "Save Options". Writes are ignored, so set the two parts instead.
            get { return ButtonLabel + " " + DropDownLabel; }
            set { }
        }

        public override bool Visible
        {
            get
            {
                return _button.Visible;
            }
            set
            {
                // The main button and its drop-down show or hide together; the getter reads only
                // the main button.
                _dropDownMenu.Visible = _button.Visible = value;
                if (_dropDownMenuMenu != null) 
                    _dropDownMenuMenu.Visible = value;
            }
        }

        public override bool Enabled
        {
            get
            {
                return _button.Enabled;
            }
            set
            {
                _dropDownMenu.Enabled = _button.Enabled = value;
                if (_dropDownMenuMenu != null) 
                    _dropDownMenuMenu.Enabled = value;
            }
        }

        public List<ICommandBarComponent> Items
        {
            get
            {
                return _dropDownMenu.Items;
            }
        }

        public string Title
        {
            get { return null; }
            set { }
        }

        public string ButtonLabel
        {
            get { return _button.Label; }
            set
            {
                ExceptionHelper.ThrowIfArgumentNull(value, "ButtonLabel");
                // The menu mirror takes the main button's label; DropDownLabel changes only the
                // command-bar drop-down.
                _button.Label = value;
                if (_dropDownMenuMenu != null) _dropDownMenuMenu.Label = value;
            }
        }

        public string DropDownLabel
        {
            get { return _dropDownMenu.Label; }
            set
            {
                ExceptionHelper.ThrowIfArgumentNull(value, "DropDownLabel");
                _dropDownMenu.Label = value;
            }
        }

        public override string Description
        {
            get
            {
                return _button.Description;
            }
            set
            {
                _button.Description = _dropDownMenu.Description = value;
                if (_dropDownMenuMenu != null) _dropDownMenuMenu.Description = value;
            }
        }

        public override Image Image
        {
            get
            {
                return _button.Image;
            }
            set
            {
                // ToolbarDropDownMenu ignores Image writes, so only the button and the mirror
                // receive the picture.
                _button.Image = value;
                if(_dropDownMenuMenu != null) _dropDownMenuMenu.Image = value;
            }
        }

        public override Image MaskImage
        {
            get
            {
                return _button.MaskImage;
            }
            set
            {
                _button.MaskImage = value;
                if (_dropDownMenuMenu != null) _dropDownMenuMenu.MaskImage = value;
            }
        }

        public override string ScreenTip
        {
            get
            {
                return _button.ScreenTip;
            }
            set
            {
                _button.ScreenTip = _dropDownMenu.ScreenTip = value;
                if (_dropDownMenuMenu != null) _dropDownMenuMenu.ScreenTip = value;
            }
        }

        public override string SuperTip
        {
            get
            {
                return _button.SuperTip;
            }
            set
            {
                // ToolbarDropDownMenu's SuperTip setter is empty, so the value takes effect only
                // on the button and the mirror.
                _button.SuperTip = _dropDownMenu.SuperTip = value;
                if (_dropDownMenuMenu != null) _dropDownMenuMenu.SuperTip = value;
            }
        }

        public IButton SelectedButton
        {
            get { return _selectedButton; }
            set 
            { 
                // Make sure the given button is on the split buttons menu
                foreach (ICommandBarComponent item in Items)
                {
                    // Matches by reference among the drop-down's direct items, so a button held in
                    // a nested menu or by another split button is rejected.
                    if(item is IButton && (item as IButton) == value)
                    {
                        // Goes through SetSelectedButton: a matching button whose own
                        // SaveSelection is false leaves SelectedButton unchanged, and no exception
                        // is thrown.
                        SetSelectedButton(item as ToolbarButton);
                        return;
                    }
                }

                throw new ArgumentOutOfRangeException("value", value, "The given button doesn't exist on the split button");
            }
        }

        #endregion

        /// <summary>
        /// Click fires for the main button, for a drop-down button and for the shortcut key.
        /// MainButtonClick and DropDownButtonClick fire only for their own part.
        /// </summary>
        public event EventHandler<ClickEventArgs> Click;
        public event EventHandler<ClickEventArgs> MainButtonClick;
        public event EventHandler<ClickEventArgs> DropDownButtonClick;

        public ToolbarSplitButton(ICommandBar parent, Microsoft.Office.Core.CommandBar commandBar)
            : base(parent)
        {
            // _isSubItem false lets LoadProperties create the menu mirror. The inner drop-down
            // never has LoadProperties called on it, so it builds no mirror of its own and this
            // class does the mirroring.
            _button = new ToolbarButton(parent, commandBar);
            _dropDownMenu = new ToolbarDropDownMenu(parent, commandBar);
            _isSubItem = false;

            _button.Click += Button_Click;
        }

        /// <summary>
        /// Creates a split button that is a sub-item of a drop down menu.
        /// </summary>
        /// <param name="parentCommandBar">The containing command bar.</param>
        /// <param name="parentControl">The drop down menu that holds this split button.</param>
        public ToolbarSplitButton(ICommandBar parentCommandBar, CommandBarPopup parentControl)
            : base(parentCommandBar)
        {
            // Both parts are created inside the parent popup, and _isSubItem true stops
            // LoadProperties from adding a mirror to the menu.
            _button = new ToolbarButton(parentCommandBar, parentControl);
            _dropDownMenu = new ToolbarDropDownMenu(parentCommandBar, parentControl);
            _isSubItem = true;

            _button.Click += Button_Click;
        }

        #region User methods
        /// <summary>
        /// Add a button to this split button
        /// </summary>
        /// <param name="cp">Component properties</param>
        /// <returns>Button added</returns>
        public IButton AddButton(ComponentProperties cp)
        {
            // The drop-down's own mirroring in Add stays idle because its MenuPopup is never set
            // here, so the menu copy is added below and linked as the button's MenuButton. Buttons
            // added before LoadProperties get no menu copy.
            IButton dropDownMenuButton = _dropDownMenu.Add<IButton>(cp);

            dropDownMenuButton.Click += DropDownButton_Click;
            if (_dropDownMenuMenu != null)
            {
                IButton menuButton = _dropDownMenuMenu.Add<IButton>(cp);
                (dropDownMenuButton as ToolbarButton).MenuButton = menuButton;
            }

            return dropDownMenuButton;
        }

        public ISeparator AddSeparator(string label)
        {
            // Through the drop-down's Add, the separator gives the next added button BeginGroup,
            // so the line appears before that button.
            ComponentProperties cp = ComponentProperties.Create(label);
            ISeparator addedSeparator = _dropDownMenu.Add<ISeparator>(cp);
            if (_dropDownMenuMenu != null)
            {
                _dropDownMenuMenu.Add<ISeparator>(cp);
            }
            return addedSeparator;
        }
        #endregion

        #region RaiseEvent
        /// <summary>
        /// Raises an event when the button is clicked. Event is raised when any button on the
        /// split button is clicked.
        /// </summary>
        private void RaiseClickEvent()
        {
            if (Click != null)
            {
                Click(this, new ClickEventArgs());
            }
        }

        /// <summary>
        /// Raise the drop down button click event, called when a button in the drop down menu is clicked
        /// </summary>
        /// <param name="sender">Object that called the event</param>
        /// <param name="e">Event arguments to use</param>
        public void RaiseDropDownButtonClick(object sender, ClickEventArgs e)
        {
            if (DropDownButtonClick != null)
            {
                DropDownButtonClick(sender, e);
            }
        }

        /// <summary>
        /// Raise the drop down main button click event, called when a button on the split button is clicked
        /// </summary>
        /// <param name="sender">Object that called the event</param>
        /// <param name="e">Event arguments to use</param>
        public void RaiseMainButtonClick(object sender, ClickEventArgs e)
        {
            if (MainButtonClick != null)
            {
                MainButtonClick(sender, e);
            }
        }
        #endregion

        public override void LoadProperties(ComponentProperties cp)
        {
            if (!_isSubItem)
            {
                // The mirror is created before base.LoadProperties so that any property the base
                // applies can already be forwarded to it.
                _dropDownMenuMenu = ParentToolbar.SelraNiaMenu.Add<IDropDownMenu>(cp);
            }
            base.LoadProperties(cp);

            if (cp.ButtonLabel != null)
            {
                ButtonLabel = cp.ButtonLabel;
            }
            if (cp.DropDownLabel != null)
            {
                DropDownLabel = cp.DropDownLabel;
            }
            if (cp.Title != null)
            {
                Title = cp.Title;
            }
        }

        private void SetSelectedButton(ToolbarButton button)
        {
            // The child's SaveSelection decides whether the choice is remembered; when it is
            // false, the previous selection stays.
            if (button.SaveSelection) 
                _selectedButton = button; 
        }

        #region IComponent implementations
        public override void RereferenceComponent()
        {
            // Only the two command-bar parts are re-referenced; the menu mirror is not touched
            // here.
            _button.RereferenceComponent();
            _dropDownMenu.RereferenceComponent();           
        }

        protected override void HandleShortcutKeyPress(object sender, KeyboardHookCancelledEventArgs e)
        {
            // A shortcut raises only the general Click, not MainButtonClick, and cancels the key
            // event.
            RaiseClickEvent();
            e.Cancel = true;
        }

        protected override void SetButtonVisibility(bool showInCommandBar, bool showInMenu)
        {
            if (_button != null)
            {
                _button.Visible = showInCommandBar;
            }

            if (_dropDownMenu != null)
            {
                // The drop-down follows showInCommandBar like the button, while the mirror follows
                // showInMenu.
                _dropDownMenu.Visible = showInCommandBar;
            }

            if (_dropDownMenuMenu != null)
            {
                _dropDownMenuMenu.Visible = showInMenu;
            }
        }
        #endregion

        private void Button_Click(object sender, ClickEventArgs e)
        {
            RaiseClickEvent();
            RaiseMainButtonClick(sender, e);
        }

        private void DropDownButton_Click(object sender, ClickEventArgs e)
        {
            // Only do something if button clicked
            if (sender is ToolbarButton)
            {
                SetSelectedButton(sender as ToolbarButton);
                RaiseClickEvent();
            }
            // DropDownButtonClick is raised for any sender, while recording the selection and
            // raising Click need a ToolbarButton sender.
            RaiseDropDownButtonClick(sender, e);
        }
    }
}
