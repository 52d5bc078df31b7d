/*
 * Adds an on/off state to ToolbarButton by mapping Checked onto the Office button's pressed state
 * and copying it to the menu copy when one exists. Click subscribers are moved to a private event,
 * so they are notified through RaiseToggleEvent after the toggle logic runs. The menu copy is
 * marked IsMenuItem and points back through Button, so its click toggles the primary instead of
 * itself.
 */
using System;

using SelraNia.Office.Common.CommandBar;
using Microsoft.Office.Core;

namespace SelraNia.Office.Common.Toolbar
{
    public class ToolbarToggleButton : ToolbarButton, IToggleButton
    {
        #region Properties
        public bool Checked
        {
            get
            {
                ValidateButton();

                // Pressed (msoButtonDown) means checked; any other state reads as unchecked.
                return _coreButton.State == MsoButtonState.msoButtonDown;
            }
            set
            {
                ValidateButton();

                _coreButton.State = value ? MsoButtonState.msoButtonDown : MsoButtonState.msoButtonUp;
                // Copying the value to the menu copy keeps its check mark matching the primary.
                if (_menuButton != null) (_menuButton as ToolbarToggleButton).Checked = value;
            }
        }
        #endregion

        #region Events

        private event EventHandler<ClickEventArgs> _eventToggled;
        public override event EventHandler<ClickEventArgs> Click
        {
            add {_eventToggled += value; }
            remove {_eventToggled -= value;} // Can mask the base classes to allow different/no handling
        }
        #endregion

        public ToolbarToggleButton(ICommandBar parent, Microsoft.Office.Core.CommandBar commandBar)
            : base(parent, commandBar)
        {
            InitToggleButton();
        }

        public ToolbarToggleButton(ICommandBar parentToolbar, CommandBarPopup parentControl)
            : base(parentToolbar, parentControl)
        {
            InitToggleButton();
        }

        #region Private Methods
        private void ButtonMenu_Click(object sender, ClickEventArgs e)
        {            
            ToggleButtonState(false);
        }

        private void ButtonPrimary_Click(object sender, ClickEventArgs e)
        {
            // A menu copy hands the click to the button it mirrors. The primary then flips
            // Checked, which through its setter also updates the copy, and raises its own toggle
            // event.
            if (IsMenuItem)
                (Button as ToolbarToggleButton).ToggleButtonState();
            else
                ToggleButtonState();
        }

        /// <summary>
        /// Causes this toggle button to toggle itself and raise its event.
        /// </summary>
        public void ToggleButtonState()
        {
            ToggleButtonState(true);
        }

        private void ToggleButtonState(bool shouldCheckButton)
        {
            // If it's a menu button, or we don't want to explicitly toggle the
            // button, then don't check the button.
            if (!IsMenuItem & shouldCheckButton)
            {
                // For example, ToggleButtonState(false) from ButtonMenu_Click skips the flip and
                // only raises the event, and a menu copy never flips itself here.
                Checked = !Checked;
            }

            RaiseToggleEvent();
        }

        private void InitToggleButton()
        {
            // Primary button and menu buttons have a toggling behavior
            base.Click += ButtonPrimary_Click;
        }

        public override void LoadProperties(ComponentProperties cp)
        {
            base.LoadProperties(cp);
            // Applied after base.LoadProperties, so if the base has created the menu copy by then,
            // the copy receives the initial state as well.
            Checked = cp.IsChecked;
        }

        protected override void GenerateMenuButton(ComponentProperties cp)
        {
            // The copy's Click handler is this primary's ButtonMenu_Click, which raises this
            // button's toggle event without flipping Checked again.
            _menuButton = ParentToolbar.SelraNiaMenu.Add<IToggleButton>(cp);

            ((ToolbarToggleButton)_menuButton).Click += ButtonMenu_Click;
            ((ToolbarToggleButton)_menuButton).IsMenuItem = true;
            ((ToolbarToggleButton)_menuButton).Button = this;
        }

        /// <summary>
        /// Raises the event that is defined in the base class.
        /// </summary>
        private void RaiseToggleEvent()
        {
            if (_eventToggled != null)
            {
                _eventToggled(this, new ClickEventArgs());
            }
        }
        #endregion
    }
}
