/*
 * Turns a ribbon button wrapper into a toggle button by holding a core RibbonToggleButton in place
 * of a plain core button. Setting the Button property, including from InitButton, copies the given
 * core button's display properties into a fresh core toggle. Checked calls ValidateButton, then
 * reads or writes that toggle's state. LoadProperties applies the base properties first and then
 * the checked state.
 */
using SelraNia.Office.Common.CommandBar;
using SelraNia.Office.Common.RibbonCore;

namespace SelraNia.Office.Common.Ribbon
{
    public class RibbonToggleButton : RibbonButton, IToggleButton
    {
        /// <summary>
        /// The core toggle returned by Button and WrappedObject. Each assignment to Button replaces
        /// it with a new object rather than updating it.
        /// </summary>
        private SelraNia.Office.Common.RibbonCore.RibbonToggleButton _toggleButton;

        public bool Checked
        {
            get
            {
                ValidateButton();
                return this._toggleButton.Checked;
            }
            set
            {
                ValidateButton();
                this._toggleButton.Checked = value;
            }
        }

        internal override SelraNia.Office.Common.RibbonCore.RibbonButton Button
        {
            get
            {
                return this._toggleButton;
            }
            set
            {
                // An assigned core button is copied, not kept. Later changes to that object's own
                // value properties do not reach this toggle.
                this._toggleButton = LoadFromRibbonButton(value);
            }
        }

        public override RibbonComponent WrappedObject
        {
            get
            {
                return _toggleButton;
            }
        }

        public RibbonToggleButton(IUIExtension ext, ICommandBar parent)
            : base(ext, parent)
        {

        }

        protected override void InitButton()
        {
            // The new toggle goes through the Button setter, which copies it once more into
            // another new toggle. That second toggle is the one stored.
            var rButton = new SelraNia.Office.Common.RibbonCore.RibbonToggleButton(RibbonUIExtension.RibbonExtension);
            this.Button = rButton;
        }

        private SelraNia.Office.Common.RibbonCore.RibbonToggleButton
            LoadFromRibbonButton(SelraNia.Office.Common.RibbonCore.RibbonButton value)
        {
            // Checked always starts false on the copy, so a checked state on the source button is
            // not carried over. The other listed properties, including Parent and Position, are
            // taken from the source.
            var result = new SelraNia.Office.Common.RibbonCore.RibbonToggleButton(RibbonUIExtension.RibbonExtension)
                             {
                                 Checked = false,
                                 ControlSize = value.ControlSize,
                                 Description = value.Description,
                                 Enabled = value.Enabled,
                                 Image = value.Image,
                                 ImageName = value.ImageName,
                                 IsSubItem = value.IsSubItem,
                                 KeyTip = value.KeyTip,
                                 Label = value.Label,
                                 OfficeImageId = value.OfficeImageId,
                                 Parent = value.Parent,
                                 Position = value.Position,
                                 ScreenTip = value.ScreenTip,
                                 ShowImage = value.ShowImage,
                                 ShowLabel = value.ShowLabel,
                                 SuperTip = value.SuperTip,
                                 Visible = value.Visible,
                             };
            return result;
        }

        public override void LoadProperties(ComponentProperties cp)
        {
            base.LoadProperties(cp);
            // Applied after the base properties have loaded. It writes the field directly and does
            // not call ValidateButton.
            this._toggleButton.Checked = cp.IsChecked;
        }
    }
}
