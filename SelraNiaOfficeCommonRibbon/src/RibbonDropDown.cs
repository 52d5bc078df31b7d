/*
 * Drop-down list control that forwards each property to a ribbon drop-down created in its
 * constructor. It raises the list control's SelectionChanged event whenever that drop-down's
 * selection changes. MaskImage comes from RibbonListControl, which ignores it, so a mask passed
 * through LoadProperties has no effect here.
 */
using System.Collections.Generic;
using System.Drawing;
using SelraNia.Office.Common.CommandBar;
using SelraNia.Office.Common.RibbonCore;
using Microsoft.Office.Core;

namespace SelraNia.Office.Common.Ribbon
{
    public class RibbonDropDown : RibbonListControl, IDropDown
    {
        private readonly RibbonCore.RibbonDropDown _dropDown;

        public override List<ListItem> Items
        {
            // Returns the wrapped drop-down's own list, so adding or removing entries through it
            // changes what the drop-down shows.
            get { return _dropDown.Items; }
        }

        public override string SelectedItemID
        {
            get { return _dropDown.SelectedItemID; }
            set { _dropDown.SelectedItemID = value; }
        }

        public override RibbonComponent WrappedObject
        {
            get { return _dropDown; }
        }

        public override ControlSize Size
        {
            get
            {
                // Any ribbon size other than large reads back as Small.
                return _dropDown.ControlSize == RibbonControlSize.RibbonControlSizeLarge
                           ? ControlSize.Large
                           : ControlSize.Small;
            }
            set
            {
                // Only Large maps to the large ribbon size. Every other value becomes regular, so
                // Small round-trips as regular and then Small.
                _dropDown.ControlSize = value == ControlSize.Large
                                            ? RibbonControlSize.RibbonControlSizeLarge
                                            : RibbonControlSize.RibbonControlSizeRegular;
            }
        }

        public override Image Image
        {
            get { return _dropDown.Image; }
            set { _dropDown.Image = value; }
        }

        public override string Description
        {
            get { return _dropDown.Description; }
            set { _dropDown.Description = value; }
        }

        public override string ScreenTip
        {
            get { return _dropDown.ScreenTip; }
            set { _dropDown.ScreenTip = value; }
        }

        public override string SuperTip
        {
            get { return _dropDown.SuperTip; }
            set { _dropDown.SuperTip = value; }
        }

        public override string Title
        {
            get { return _dropDown.Title; }
            set { _dropDown.Title = value; }
        }

        public override bool Visible
        {
            get { return _dropDown.Visible; }
            set { _dropDown.Visible = value; }
        }

        public override string Label
        {
            get { return _dropDown.Label; }
            set { _dropDown.Label = value; }
        }

        public override bool Enabled
        {
            get { return _dropDown.Enabled; }
            set { _dropDown.Enabled = value; }
        }

        /// <summary>
        /// SizeString is passed straight through and is not part of the shared button properties,
        /// so LoadProperties never sets it.
        /// </summary>
        public string SizeString
        {
            get { return _dropDown.SizeString; }
            set { _dropDown.SizeString = value; }
        }

        public RibbonDropDown(IUIExtension ext, ICommandBar parent) : base(ext, parent)
        {
            // The base constructor must already have stored the extension, because
            // RibbonUIExtension casts it here.
            _dropDown = new RibbonCore.RibbonDropDown(RibbonUIExtension.RibbonExtension);
            // Sends the drop-down's selection events to the shared handler, which rebuilds them as
            // ListControlEventArgs.
            _dropDown.SelectionChanged += SelectionChangedHandler;
        }
    }
}
