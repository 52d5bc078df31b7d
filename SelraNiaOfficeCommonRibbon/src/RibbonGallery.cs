/*
 * Gallery list control that wraps a ribbon gallery created in its constructor. It forwards label,
 * state, tooltip, item list, selection and layout settings to that gallery. The gallery's
 * selection events are raised again as the list control's SelectionChanged. Unlike the drop-down,
 * its size is fixed, so the Size that LoadProperties copies has no effect.
 */
using System.Collections.Generic;
using System.Drawing;
using SelraNia.Office.Common.CommandBar;
using SelraNia.Office.Common.RibbonCore;
using Microsoft.Office.Core;

namespace SelraNia.Office.Common.Ribbon
{
    public class RibbonGallery : RibbonListControl, IGallery
    {
        private readonly RibbonCore.RibbonGallery _gallery;

        public RibbonGallery(IUIExtension ext, ICommandBar parent) : base(ext, parent)
        {
            // The base constructor has stored the extension by this point, which the
            // RibbonUIExtension cast depends on.
            _gallery = new RibbonCore.RibbonGallery(RibbonUIExtension.RibbonExtension);
            // Subscribed once here. Every later selection on the wrapped gallery reaches
            // SelectionChanged through this handler.
            _gallery.SelectionChanged += SelectionChangedHandler;
        }

        public override bool Visible
        {
            get { return _gallery.Visible; }
            set { _gallery.Visible = value; }
        }

        public override string Label
        {
            get { return _gallery.Label; }
            set { _gallery.Label = value; }
        }

        public override bool Enabled
        {
            get { return _gallery.Enabled; }
            set { _gallery.Enabled = value; }
        }

        public override RibbonComponent WrappedObject
        {
            get { return _gallery; }
        }

        public override List<ListItem> Items
        {
            // The gallery's own list is returned, so changes to it edit the gallery contents
            // directly.
            get { return _gallery.Items; }
        }

        public override string SelectedItemID
        {
            get { return _gallery.SelectedItemID; }
            set { _gallery.SelectedItemID = value; }
        }

        public override ControlSize Size
        {
            // Always reports Large. Assigned values are discarded.
            get { return ControlSize.Large; }
            set { }
        }

        public override Image Image
        {
            get { return _gallery.Image; }
            set { _gallery.Image = value; }
        }

        public override string Description
        {
            get { return _gallery.Description; }
            set { _gallery.Description = value; }
        }
        public override string ScreenTip
        {
            get { return _gallery.ScreenTip; }
            set { _gallery.ScreenTip = value; }
        }
        public override string SuperTip
        {
            get { return _gallery.SuperTip; }
            set { _gallery.SuperTip = value; }
        }

        public override string Title
        {
            get { return _gallery.Title; }
            set { _gallery.Title = value; }
        }

        /// <summary>
        /// Rows, Columns, the item dimensions and the show flags are passed through as given. No
        /// range checks are made at this level.
        /// </summary>
        public int Rows
        {
            get { return _gallery.Rows; }
            set { _gallery.Rows = value; }
        }

        public int Columns
        {
            get { return _gallery.Columns; }
            set { _gallery.Columns = value; }
        }

        /// <summary>
        /// Passed straight to the wrapped gallery, like the layout settings around it.
        /// </summary>
        public bool InvalidateContentOnDrop
        {
            get { return _gallery.InvalidateContentOnDrop; }
            set { _gallery.InvalidateContentOnDrop = value; }
        }

        public int ItemHeight
        {
            get { return _gallery.ItemHeight; }
            set { _gallery.ItemHeight = value; }
        }

        public int ItemWidth
        {
            get { return _gallery.ItemWidth; }
            set { _gallery.ItemWidth = value; }
        }

        public bool ShowItemImage
        {
            get { return _gallery.ShowItemImage; }
            set { _gallery.ShowItemImage = value; }
        }

        public bool ShowItemLabel
        {
            get { return _gallery.ShowItemLabel; }
            set { _gallery.ShowItemLabel = value; }
        }
    }
}
