using Microsoft.Office.Core;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml;

namespace SelraNia.Office.Common.RibbonCore
{
    /// <summary>
    /// Stores property values for RibbonControl and exposes callback methods.
    /// </summary>
    public sealed class RibbonPropertyStorage
    {
        /// <summary>
        /// Owner of this storage; SetDynamicValue suspends and resumes its layout around every
        /// change, so it must not be null once a dynamic property is set.
        /// </summary>
        private readonly RibbonComponent _component;
        /// <summary>
        /// Enabled, ShowLabel and Visible start true, so a control that never sets them is shown,
        /// labelled and usable; every other flag starts false.
        /// </summary>
        private bool _enabled = true;
        private string _description;
        private Image _image;
        private string _imageName;
        private bool _isChecked;
        private RibbonControlSize _itemSize;
        private string _keyTip;
        private string _label;
        private int _maxLength;
        private string _name;
        private string _officeImageId;
        private RibbonPosition _position;
        private string _screenTip;
        private bool _showImage;
        private bool _showLabel = true;
        private RibbonControlSize _size;
        private string _sizeString;
        private string _superTip;
        private object _tag;
        private string _text;
        private string _title;
        private bool _visible = true;

        /// <summary>
        /// Signals that a control was a action.
        /// </summary>
        internal event EventHandler<RibbonControlEventArgs> ControlAction;

        /// <summary>
        /// Initializes a new instance of RibbonPropertyStorage.
        /// </summary>
        /// <param name="component">RibbonComponent this instance belongs to.</param>
        internal RibbonPropertyStorage(RibbonComponent component)
        {
            _component = component;
        }

        /// <summary>
        /// Registers callback methods used by RibbonExtension.
        /// </summary>
        /// <param name="manager">RibbonExtension instance.</param>
        internal static void RegisterCallbacks(RibbonExtension manager)
        {
            // Each name passed here must match the attribute value written by the matching
            // WriteXml method below, such as "GetLabel" for getLabel; renaming one side alone
            // leaves the host calling a callback that is not registered.
            manager.AddCallback(RibbonMethodInfo.GetValueMethod(
                manager, "ButtonClick", ButtonClickCallback));
            manager.AddCallback(RibbonMethodInfo.GetValueMethod(
                manager, "GetChecked", CheckedCallback));
            manager.AddCallback(RibbonMethodInfo.GetValueMethod(
                manager, "GetDescription", DescriptionCallback));
            manager.AddCallback(RibbonMethodInfo.GetValueMethod(
                manager, "GetEnabled", EnabledCallback));
            manager.AddCallback(RibbonMethodInfo.GetValueMethod(
                manager, "GetImage", ImageCallback));
            manager.AddCallback(RibbonMethodInfo.GetValueMethod(
                manager, "GetKeyTip", KeyTipCallback));
            manager.AddCallback(RibbonMethodInfo.GetValueMethod(
                manager, "GetLabel", LabelCallback));
            manager.AddCallback(RibbonMethodInfo.GetValueMethod(
                manager, "GetScreenTip", ScreenTipCallback));
            manager.AddCallback(RibbonMethodInfo.GetValueMethod(
                manager, "GetShowImage", ShowImageCallback));
            manager.AddCallback(RibbonMethodInfo.GetValueMethod(
                manager, "GetShowLabel", ShowLabelCallback));
            manager.AddCallback(RibbonMethodInfo.GetValueMethod(
                manager, "GetSize", SizeCallback));
            manager.AddCallback(RibbonMethodInfo.GetValueMethod(
                manager, "GetSuperTip", SuperTipCallback));
            manager.AddCallback(RibbonMethodInfo.GetValueMethod(
                manager, "GetText", TextCallback));
            manager.AddCallback(RibbonMethodInfo.GetValueMethod(
                manager, "GetTitle", TitleCallback));
            manager.AddCallback(RibbonMethodInfo.GetValueMethod(
                manager, "GetVisible", VisibleCallback));
            // Text changes, check box clicks and list selections pass extra arguments after the
            // control, so they use their own method shapes instead of GetValueMethod.
            manager.AddCallback(RibbonMethodInfo.TextChangedMethod(
                manager, "TextChanged", TextChangedCallback));
            manager.AddCallback(RibbonMethodInfo.CheckBoxActionMethod(
                manager, "CheckBoxClick", CheckBoxClickCallback));
            manager.AddCallback(RibbonMethodInfo.ItemSelectedMethod(
                manager, "OnAction", OnActionCallback));
            // Item count, height and width take only the control and use GetValueMethod; the
            // per-item queries also take an item index and use GetItemValueMethod.
            manager.AddCallback(RibbonMethodInfo.GetValueMethod(
                manager, "GetItemCount", GetItemCountCallback));
            manager.AddCallback(RibbonMethodInfo.GetItemValueMethod(
                manager, "GetItemId", GetItemIDCallback));
            manager.AddCallback(RibbonMethodInfo.GetItemValueMethod(
                manager, "GetItemImage", GetItemImageCallback));
            manager.AddCallback(RibbonMethodInfo.GetItemValueMethod(
                manager, "GetItemLabel", GetItemLabelCallback));
            manager.AddCallback(RibbonMethodInfo.GetItemValueMethod(
                manager, "GetItemScreenTip", GetItemScreenTipCallback));
            manager.AddCallback(RibbonMethodInfo.GetItemValueMethod(
                manager, "GetItemSuperTip", GetItemSuperTipCallback));
            manager.AddCallback(RibbonMethodInfo.GetValueMethod(
                manager, "GetSelectedItemID", GetSelectedItemIDCallback));
            manager.AddCallback(RibbonMethodInfo.GetValueMethod(
                manager, "GetItemHeight", GetItemHeightCallback));
            manager.AddCallback(RibbonMethodInfo.GetValueMethod(
                manager, "GetItemWidth", GetItemWidthCallback));
        }

        /// <summary>
        /// Sets a new dynamic value.
        /// </summary>
        /// <typeparam name="T">Value type.</typeparam>
        /// <param name="field">Field to change.</param>
        /// <param name="value">New value.</param>
        internal void SetDynamicValue<T>(ref T field, T value)
        {
            // Equal values return early, so assigning the current value never suspends or resumes
            // layout.
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                // The change sits between SuspendLayout and ResumeLayout so the component can
                // react to the new value when layout resumes; values the host reads through
                // callbacks use this path.
                _component.SuspendLayout();
                field = value;
                _component.ResumeLayout();
            }
        }

        /// <summary>
        /// Sets a new field value.
        /// </summary>
        /// <typeparam name="T">Value type.</typeparam>
        /// <param name="field">Field to set.</param>
        /// <param name="value">New value.</param>
        internal void SetStaticValue<T>(ref T field, T value)
        {
            // Static values are only written into the ribbon XML, so no layout cycle runs; a
            // change shows only once the XML is written again.
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
            }
        }

        #region Properties

        /// <summary>
        /// Gets or sets the state of a toggle button or a check box.
        /// </summary>
        public bool Checked
        {
            get { return _isChecked; }
            set { SetDynamicValue<bool>(ref _isChecked, value); }
        }

        /// <summary>
        /// Gets or sets the description of menu items in a gallery.
        /// </summary>
        public string Description
        {
            // Null is stored as given but read back as empty, so callbacks and XML never see null
            // from this getter; the same holds for the other string properties.
            get { return _description ?? string.Empty; }
            set { SetDynamicValue<string>(ref _description, value); }
        }

        /// <summary>
        /// Gets or sets whether the user has enabled this control.
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            set { SetDynamicValue<bool>(ref _enabled, value); }
        }

        /// <summary>
        /// Gets Generated ID.
        /// </summary>
        internal string Id
        {
            // The id is "__id" followed by the invariant-culture ObjectId, so object 12 gives
            // "__id12"; the invariant culture keeps the same digits on every locale.
            get { return "__id" + _component.ObjectId.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Gets or sets a System.Drawing.Image. Image has a higher priority than OfficeImageId.
        /// </summary>
        public Image Image
        {
            get { return _image; }
            set { SetDynamicValue<Image>(ref _image, value); }
        }

        /// <summary>
        /// Gets or sets the file name for an Image.
        /// </summary>
        public string ImageName
        {
            get { return _imageName ?? string.Empty; }
            set { SetStaticValue<string>(ref _imageName, value); }
        }

        /// <summary>
        /// Gets or sets the size of items in an RibbonControl.
        /// </summary>
        public RibbonControlSize ItemSize
        {
            get { return _itemSize; }
            set { SetStaticValue<RibbonControlSize>(ref _itemSize, value); }
        }

        /// <summary>
        /// Gets or sets the Key Tip for accessibility of an item in the ribbon control.
        /// </summary>
        public string KeyTip
        {
            get { return _keyTip ?? string.Empty; }
            set { SetDynamicValue<string>(ref _keyTip, value); }
        }

        /// <summary>
        /// Gets or sets the text that appears on the ribbon control.
        /// </summary>
        public string Label
        {
            get { return _label ?? string.Empty; }
            set { SetDynamicValue<string>(ref _label, value); }
        }

        /// <summary>
        /// Gets or sets the maximum number of characters allowed in an edit control.
        /// </summary>
        public int MaxLength
        {
            get { return _maxLength; }
            set { SetStaticValue<int>(ref _maxLength, value); }
        }

        /// <summary>
        /// Gets or sets the string that identifies this Ribbon component to other elements in the Ribbon.
        /// </summary>
        public string Name
        {
            get { return _name ?? string.Empty; }
            set { SetStaticValue<string>(ref _name, value); }
        }

        /// <summary>
        /// Gets or sets a value that is the identifier for a Microsoft-provided graphic.
        /// SelraNia.Office.Common.OfficeUtils.GetOfficeImageIdList returns a list of Office Image IDs.
        /// </summary>
        public string OfficeImageId
        {
            get { return _officeImageId ?? string.Empty; }
            set { SetDynamicValue<string>(ref _officeImageId, value); }
        }

        /// <summary>
        /// Gets or sets the position of the component in the ribbon.
        /// </summary>
        public RibbonPosition Position
        {
            // Null falls back to RibbonPosition.Default, so this getter never returns null.
            get { return _position ?? RibbonPosition.Default; }
            set { SetStaticValue<RibbonPosition>(ref _position, value); }
        }

        /// <summary>
        /// Gets or sets the screen tip for an item.
        /// </summary>
        public string ScreenTip
        {
            get { return _screenTip ?? string.Empty; }
            set { SetDynamicValue<string>(ref _screenTip, value); }
        }

        /// <summary>
        /// Gets or sets whether the control's image is visible.
        /// </summary>
        public bool ShowImage
        {
            get { return _showImage; }
            set { SetDynamicValue<bool>(ref _showImage, value); }
        }

        /// <summary>
        /// Gets or sets whether the control's label is visible.
        /// </summary>
        public bool ShowLabel
        {
            get { return _showLabel; }
            set { SetDynamicValue<bool>(ref _showLabel, value); }
        }

        /// <summary>
        /// Gets or sets the size of the control.
        /// </summary>
        public RibbonControlSize Size
        {
            get { return _size; }
            set { SetDynamicValue<RibbonControlSize>(ref _size, value); }
        }

        /// <summary>
        /// Gets or sets the size string of the control.
        /// </summary>
        internal string SizeString
        {
            get { return _sizeString ?? string.Empty; }
            set { SetStaticValue<string>(ref _sizeString, value); }
        }

        /// <summary>
        /// Gets or sets the super tip for an item.
        /// </summary>
        public string SuperTip
        {
            get { return _superTip ?? string.Empty; }
            set { SetDynamicValue<string>(ref _superTip, value); }
        }

        /// <summary>
        /// Gets or sets a user-defined object that contains any data that
        /// you want to associate with RibbonControl.
        /// </summary>
        public object Tag
        {
            get { return _tag; }
            // Tag is user data that the ribbon never reads, so it is stored directly without the
            // equality check or a layout cycle.
            set { _tag = value; }
        }

        /// <summary>
        /// Gets or sets the text of an editControl, labelControl or box.
        /// </summary>
        public string Text
        {
            get { return _text ?? string.Empty; }
            set { SetDynamicValue<string>(ref _text, value); }
        }

        /// <summary>
        /// Gets or sets the text to display for title label of a group.
        /// </summary>
        public string Title
        {
            get { return _title ?? string.Empty; }
            set { SetDynamicValue<string>(ref _title, value); }
        }

        /// <summary>
        /// Gets or sets whether is the control visible or invisible.
        /// </summary>
        public bool Visible
        {
            get { return _visible; }
            set { SetDynamicValue<bool>(ref _visible, value); }
        }

        #endregion

        #region XML

        #region Callback Methods

        /// <summary>
        /// Invoked when a button is clicked.
        /// </summary>
        /// <param name="component">Instance of BaseRibbonComponent.</param>
        /// <param name="args">Supported callback parameters.</param>
        /// <returns>Callback return value.</returns>
        private static object ButtonClickCallback(BaseRibbonComponent component, object[] args)
        {
            // With a null component the click is ignored and nothing is raised; every callback
            // below treats null the same way, returning a neutral value.
            if (component != null)
            {
                IRibbonControl control = RibbonExtension.GetParameter<IRibbonControl>(args, 0);
                ((RibbonComponent)component).PropertyStorage.ControlActionRaise(control);
            }
            return null;
        }

        /// <summary>
        /// Write an xml attributes for XmlWriter.WriteElement.
        /// </summary>
        /// <param name="writer">The XmlWriter in which to write the child elements.</param>
        internal void ButtonClickWriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("onAction", "ButtonClick");
        }

        /// <summary>
        /// Invoked when CheckBox is clicked.
        /// </summary>
        /// <param name="component">Instance of BaseRibbonComponent.</param>
        /// <param name="args">Supported callback parameters.</param>
        /// <returns>Callback return value.</returns>
        private static object CheckBoxClickCallback(BaseRibbonComponent component, object[] args)
        {
            if (component != null)
            {
                IRibbonControl control = RibbonExtension.GetParameter<IRibbonControl>(args, 0);
                ((RibbonComponent)component).PropertyStorage.Checked = RibbonExtension.GetParameter<bool>(args, 1);
                ((RibbonComponent)component).PropertyStorage.ControlActionRaise(control);
            }
            return null;
        }

        /// <summary>
        /// Write an xml attributes for XmlWriter.WriteElement.
        /// </summary>
        /// <param name="writer">The XmlWriter in which to write the child elements.</param>
        internal void CheckBoxClickWriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("onAction", "CheckBoxClick");
        }

        /// <summary>
        /// Indicates whether the ribbon toggle button or check box is checked.
        /// Returns true if the toggle button or check box is checked, otherwise returns false.
        /// </summary>
        /// <param name="component">Instance of BaseRibbonComponent.</param>
        /// <param name="args">Supported callback parameters.</param>
        /// <returns>Callback return value.</returns>
        private static object CheckedCallback(BaseRibbonComponent component, object[] args)
        {
            // A null component reads as unchecked.
            return (component != null && ((RibbonComponent)component).PropertyStorage.Checked);
        }

        /// <summary>
        /// Write an xml attributes for XmlWriter.WriteElement.
        /// </summary>
        /// <param name="writer">The XmlWriter in which to write the child elements.</param>
        internal void CheckedWriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("getPressed", "GetChecked");
        }

        /// <summary>
        /// Callback function for Ribbon description.
        /// </summary>
        /// <param name="component">Instance of BaseRibbonComponent.</param>
        /// <param name="args">Supported callback parameters.</param>
        /// <returns>If component is null, returns null. Otherwise returns Description of the Component.</returns>
        private static object DescriptionCallback(BaseRibbonComponent component, object[] args)
        {
            if (component != null)
            {
                return ((RibbonComponent)component).PropertyStorage.Description;
            }
            return null;
        }

        /// <summary>
        /// Write an xml attributes for XmlWriter.WriteElement.
        /// </summary>
        /// <param name="writer">The XmlWriter in which to write the child elements.</param>
        internal void DescriptionWriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("getDescription", "GetDescription");
        }

        /// <summary>
        /// Callback function for Ribbon enabled state.
        /// </summary>
        /// <param name="component">Instance of BaseRibbonComponent.</param>
        /// <param name="args">Supported callback parameters.</param>
        /// <returns>If component is null, returns true. Otherwise returns Enabled of the component.</returns>
        private static object EnabledCallback(BaseRibbonComponent component, object[] args)
        {
            if (component != null)
            {
                return ((RibbonComponent)component).PropertyStorage.Enabled;
            }
            // A null component reads as enabled, matching the default of _enabled.
            return true;
        }

        /// <summary>
        /// Write an xml attributes for XmlWriter.WriteElement.
        /// </summary>
        /// <param name="writer">The XmlWriter in which to write the child elements.</param>
        internal void EnabledWriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("getEnabled", "GetEnabled");
        }

        /// <summary>
        /// Write an xml attributes for XmlWriter.WriteElement.
        /// </summary>
        /// <param name="writer">The XmlWriter in which to write the child elements.</param>
        internal void IdWriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("id", Id);
        }

        /// <summary>
        /// Callback function for Ribbon image.
        /// Returns ribbon native image object(IPictureDisp imagemso) or ribbon Image object. method is chosen by
        /// ribbon code base. (If you passed a string ribbon managed code base probably requires a loader-wrapper usage,
        /// if you passed an Image object ribbon loads native object with given image.)
        /// </summary>
        /// <param name="component">Instance of BaseRibbonComponent.</param>
        /// <param name="args">Supported callback parameters.</param>
        /// <returns>Callback return value.</returns>
        private static object ImageCallback(BaseRibbonComponent component, object[] args)
        {
            // Image wins over OfficeImageId; with neither set, or with a null component, NullImage
            // is returned instead of null.
            if (component != null)
            {
                RibbonPropertyStorage storage = ((RibbonComponent)component).PropertyStorage;
                Image image = storage.Image;
                if (image != null)
                {
                    return image;
                }
                if (!string.IsNullOrEmpty(storage.OfficeImageId))
                {
                    return storage.OfficeImageId;
                }
            }
            return RibbonComponent.NullImage;
        }

        /// <summary>
        /// Write an xml attributes for XmlWriter.WriteElement.
        /// </summary>
        /// <param name="writer">The XmlWriter in which to write the child elements.</param>
        internal void ImageWriteXml(XmlWriter writer)
        {
            // A callback is needed when the image can change at run time, so Image and
            // OfficeImageId take priority over a static ImageName.
            if (Image != null ||
                !string.IsNullOrEmpty(OfficeImageId))
            {
                writer.WriteAttributeString("getImage", "GetImage");
                return;
            }
            string imageName = ImageName;
            if (!string.IsNullOrEmpty(imageName))
            {
                writer.WriteAttributeString("image", imageName);
                return;
            }
            // With no image source at all, getImage is still written so the host gets NullImage
            // from the callback.
            writer.WriteAttributeString("getImage", "GetImage");                
        }

        /// <summary>
        /// Write an xml attributes for XmlWriter.WriteElement.
        /// </summary>
        /// <param name="writer">The XmlWriter in which to write the child elements.</param>
        internal void ItemSizeWriteXml(XmlWriter writer)
        {
            // Only the large item size is written; any other value omits the attribute and leaves
            // the host default.
            if (_itemSize == RibbonControlSize.RibbonControlSizeLarge)
            {
                writer.WriteAttributeString("itemSize", "large");
            }
        }

        /// <summary>
        /// Callback function for Ribbon keytip.
        /// </summary>
        /// <param name="component">Instance of BaseRibbonComponent.</param>
        /// <param name="args">Supported callback parameters.</param>
        /// <returns>If component is null, returns null. Otherwise returns KeyTip of the component.</returns>
        private static object KeyTipCallback(BaseRibbonComponent component, object[] args)
        {
            if (component != null)
            {
                return ((RibbonComponent)component).PropertyStorage.KeyTip;
            }
            return null;
        }

        /// <summary>
        /// Write an xml attributes for XmlWriter.WriteElement.
        /// </summary>
        /// <param name="writer">The XmlWriter in which to write the child elements.</param>
        internal void KeyTipWriteXml(XmlWriter writer)
        {
            // !! getKeytip !!
            writer.WriteAttributeString("getKeytip", "GetKeyTip");
        }

        /// <summary>
        /// Callback function for Ribbon label.
        /// </summary>
        /// <param name="component">Instance of BaseRibbonComponent.</param>
        /// <param name="args">Supported callback parameters.</param>
        /// <returns>If component is null, returns null. Otherwise returns Label of the component.</returns>
        private static object LabelCallback(BaseRibbonComponent component, object[] args)
        {
            if (component != null)
            {
                return ((RibbonComponent)component).PropertyStorage.Label;
            }
            return null;
        }

        /// <summary>
        /// Write an xml attributes for XmlWriter.WriteElement.
        /// </summary>
        /// <param name="writer">The XmlWriter in which to write the child elements.</param>
        internal void LabelWriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("getLabel", "GetLabel");
        }

        /// <summary>
        /// Write an xml attributes for XmlWriter.WriteElement.
        /// </summary>
        /// <param name="writer">The XmlWriter in which to write the child elements.</param>
        internal void MaxLengthWriteXml(XmlWriter writer)
        {
            int length = MaxLength;
            // Zero or a negative value omits maxLength, so the host default applies.
            if (length > 0)
            {
                writer.WriteAttributeString(
                    "maxLength", length.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Write an xml attributes for XmlWriter.WriteElement.
        /// </summary>
        /// <param name="writer">The XmlWriter in which to write the child elements.</param>
        internal void PositionWriteXml(XmlWriter writer)
        {
            RibbonPosition pos = Position;
            // Position never returns null, so this check does not skip anything; a Default
            // position or any other type writes no attribute.
            if (pos != null)
            {
                switch (pos.PositionType)
                {
                    case RibbonPositionType.BeforeOfficeId:
                        writer.WriteAttributeString("insertBeforeMso", pos.OfficeId);
                        break;
                    case RibbonPositionType.AfterOfficeId:
                        writer.WriteAttributeString("insertAfterMso", pos.OfficeId);
                        break;
                    default:
                        break;
                }
                return;
            }
        }

        /// <summary>
        /// Callback function for Ribbon screen tip.
        /// </summary>
        /// <param name="component">Instance of BaseRibbonComponent.</param>
        /// <param name="args">Supported callback parameters.</param>
        /// <returns>If component is null, returns null. Otherwise returns ScreenTip of the component.</returns>
        private static object ScreenTipCallback(BaseRibbonComponent component, object[] args)
        {
            if (component != null)
            {
                return ((RibbonComponent)component).PropertyStorage.ScreenTip;
            }
            return null;
        }

        /// <summary>
        /// Write an xml attributes for XmlWriter.WriteElement.
        /// </summary>
        /// <param name="writer">The XmlWriter in which to write the child elements.</param>
        internal void ScreenTipWriteXml(XmlWriter writer)
        {
            // !! getScreentip !!
            writer.WriteAttributeString("getScreentip", "GetScreenTip");
        }

        /// <summary>
        /// Callback function for Ribbon show image.
        /// </summary>
        /// <param name="component">Instance of BaseRibbonComponent.</param>
        /// <param name="args">Supported callback parameters.</param>
        /// <returns>Show image state of the component.</returns>
        private static object ShowImageCallback(BaseRibbonComponent component, object[] args)
        {
            // A null component reads as hiding the image, which is also the default of _showImage.
            return (component != null && ((RibbonComponent)component).PropertyStorage.ShowImage);
        }

        /// <summary>
        /// Write an xml attributes for XmlWriter.WriteElement.
        /// </summary>
        /// <param name="writer">The XmlWriter in which to write the child elements.</param>
        internal void ShowImageWriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("getShowImage", "GetShowImage");
        }

        /// <summary>
        /// Callback function for Ribbon show label.
        /// </summary>
        /// <param name="component">Instance of BaseRibbonComponent.</param>
        /// <param name="args">Supported callback parameters.</param>
        /// <returns>If component is null, returns true. Otherwise returns ShowLabel of the component.</returns>
        private static object ShowLabelCallback(BaseRibbonComponent component, object[] args)
        {
            if (component != null)
            {
                return ((RibbonComponent)component).PropertyStorage.ShowLabel;
            }
            // A null component reads as showing the label, matching the default of _showLabel.
            return true;
        }

        /// <summary>
        /// Write an xml attributes for XmlWriter.WriteElement.
        /// </summary>
        /// <param name="writer">The XmlWriter in which to write the child elements.</param>
        internal void ShowLabelWriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("getShowLabel", "GetShowLabel");
        }

        /// <summary>
        /// Callback function for Ribbon control size.
        /// </summary>
        /// <param name="component">Instance of BaseRibbonComponent.</param>
        /// <param name="args">Supported callback parameters.</param>
        /// <returns>If component is null, returns RibbonControlSizeRegular. Otherwise returns Size of the component.</returns>
        private static object SizeCallback(BaseRibbonComponent component, object[] args)
        {
            if (component != null)
            {
                return ((RibbonComponent)component).PropertyStorage.Size;
            }
            // A null component reads as regular size.
            return RibbonControlSize.RibbonControlSizeRegular;
        }

        /// <summary>
        /// Write an xml attributes for XmlWriter.WriteElement.
        /// </summary>
        /// <param name="writer">The XmlWriter in which to write the child elements.</param>
        internal void SizeWriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("getSize", "GetSize");
        }

        /// <summary>
        /// Callback function for Ribbon super tip.
        /// </summary>
        /// <param name="component">Instance of BaseRibbonComponent.</param>
        /// <param name="args">Supported callback parameters.</param>
        /// <returns>If component is null, returns null. Otherwise returns SuperTip of the component.</returns>
        private static object SuperTipCallback(BaseRibbonComponent component, object[] args)
        {
            if (component != null)
            {
                return ((RibbonComponent)component).PropertyStorage.SuperTip;
            }
            return null;
        }

        /// <summary>
        /// Write an xml attributes for XmlWriter.WriteElement.
        /// </summary>
        /// <param name="writer">The XmlWriter in which to write the child elements.</param>
        internal void SuperTipWriteXml(XmlWriter writer)
        {
            // !! getSupertip !!
            writer.WriteAttributeString("getSupertip", "GetSuperTip");
        }

        /// <summary>
        /// Callback function for text box text.
        /// </summary>
        /// <param name="component">Instance of BaseRibbonComponent.</param>
        /// <param name="args">Supported callback parameters.</param>
        /// <returns>If component is null, returns empty.
        /// Otherwise returns Text of the component.</returns>
        private static object TextCallback(BaseRibbonComponent component, object[] args)
        {
            if (component != null)
            {
                return ((RibbonComponent)component).PropertyStorage.Text;
            }
            // A null component gives an empty string instead of null, unlike the other text
            // callbacks.
            return string.Empty;
        }

        /// <summary>
        /// Write an xml attributes for XmlWriter.WriteElement.
        /// </summary>
        /// <param name="writer">The XmlWriter in which to write the child elements.</param>
        internal void TextWriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("getText", "GetText");
        }

        /// <summary>
        /// Invoked when the text of a text box is changed.
        /// </summary>
        /// <param name="component">Instance of BaseRibbonComponent.</param>
        /// <param name="args">Supported callback parameters.</param>
        /// <returns>Callback return value.</returns>
        private static object TextChangedCallback(BaseRibbonComponent component, object[] args)
        {
            if (component != null)
            {
                IRibbonControl control = RibbonExtension.GetParameter<IRibbonControl>(args, 0);
                ((RibbonComponent)component).PropertyStorage.Text = RibbonExtension.GetParameter<string>(args, 1);
                ((RibbonComponent)component).PropertyStorage.ControlActionRaise(control);
            }
            return null;
        }

        /// <summary>
        /// Write an xml attributes for XmlWriter.WriteElement.
        /// </summary>
        /// <param name="writer">The XmlWriter in which to write the child elements.</param>
        internal void TextChangedWriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("onChange", "TextChanged");
        }

        /// <summary>
        /// Callback function for Ribbon title.
        /// </summary>
        /// <param name="component">Instance of BaseRibbonComponent.</param>
        /// <param name="args">Supported callback parameters.</param>
        /// <returns>If component is null, returns null. Otherwise returns Title of the component.</returns>
        private static object TitleCallback(BaseRibbonComponent component, object[] args)
        {
            if (component != null)
            {
                return ((RibbonComponent)component).PropertyStorage.Title;
            }
            return null;
        }

        /// <summary>
        /// Sets Title static value.
        /// </summary>
        /// <param name="value">new value</param>
        internal void TitleSetStaticValue(string value)
        {
            // Title is set here without a layout cycle, for controls whose title is only written
            // into the XML, such as RibbonSeparator.
            SetStaticValue<string>(ref _title, value);
        }

        /// <summary>
        /// Write an xml attributes for XmlWriter.WriteElement.
        /// </summary>
        /// <param name="writer">The XmlWriter in which to write the child elements.</param>
        internal void TitleWriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("getTitle", "GetTitle");
        }

        /// <summary>
        /// Callback function for Ribbon visible state.
        /// </summary>
        /// <param name="component">Instance of BaseRibbonComponent.</param>
        /// <param name="args">Supported callback parameters.</param>
        /// <returns>If component is null, returns true. Otherwise returns Visible of the component.</returns>
        private static object VisibleCallback(BaseRibbonComponent component, object[] args)
        {
            if (component != null)
            {
                return ((RibbonComponent)component).PropertyStorage.Visible;
            }
            return true;
        }

        /// <summary>
        /// Write an xml attributes for XmlWriter.WriteElement.
        /// </summary>
        /// <param name="writer">The XmlWriter in which to write the child elements.</param>
        internal void VisibleWriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("getVisible", "GetVisible");
        }

        /// <summary>
        /// Invoked when an item is selected in a list or dropdown list.
        /// </summary>
        /// <param name="component">Instance of BaseRibbonComponent.</param>
        /// <param name="args">Supported callback parameters.</param>
        /// <returns>Callback return value.</returns>
        private static object OnActionCallback(BaseRibbonComponent component, object[] args)
        {
            // Only list controls are updated; for any other component the selection is ignored and
            // no event is raised.
            if (component != null && component is IListControl)
            {
                IListControl baseComponet = (IListControl)component;
                // Arguments are control, selected id, selected index; the id and index are stored
                // before ControlAction is raised so handlers see the new selection.
                baseComponet.SelectedItemID = RibbonExtension.GetParameter<string>(args, 1);
                baseComponet.SelectedItemIndex = RibbonExtension.GetParameter<int>(args, 2);
                IRibbonControl control = RibbonExtension.GetParameter<IRibbonControl>(args, 0);
                ((RibbonComponent)component).PropertyStorage.ControlActionRaise(control);
            }
            return null;
        }

        /// <summary>
        /// Invoked to count the number of items in a list.
        /// </summary>
        /// <param name="component">Instance of BaseRibbonComponent.</param>
        /// <param name="args">Supported callback parameters.</param>
        /// <returns>Callback return value.</returns>
        private static object GetItemCountCallback(BaseRibbonComponent component, object[] args)
        {
            if (component != null)
            {
                // The component is cast without a type check, so these item callbacks may only be
                // wired to IListControl components.
                return ((IListControl)component).Items.Count;
            }
            return 0;
        }

        /// <summary>
        /// Invoked to retreive the ID of a list item.
        /// </summary>
        /// <param name="component">Instance of BaseRibbonComponent.</param>
        /// <param name="args">Supported callback parameters.</param>
        /// <returns>Callback return value.</returns>
        private static object GetItemIDCallback(BaseRibbonComponent component, object[] args)
        {
            if (component != null)
            {
                int itemIndex = RibbonExtension.GetParameter<int>(args, 1);
                // The index comes from the host and is used unchecked, so it must lie between 0
                // and Items.Count minus 1.
                return ((IListControl)component).Items[itemIndex].ID;
            }
            return null;
        }

        /// <summary>
        /// Invoked to retrieve the image of a list item.
        /// </summary>
        /// <param name="component">Instance of BaseRibbonComponent.</param>
        /// <param name="args">Supported callback parameters.</param>
        /// <returns>Callback return value.</returns>
        private static object GetItemImageCallback(BaseRibbonComponent component, object[] args)
        {
            if (component != null)
            {
                int itemIndex = RibbonExtension.GetParameter<int>(args, 1);
                return ((IListControl)component).Items[itemIndex].Image;
            }
            return null;
        }
        /// <summary>
        /// Invoked to retreive the label of a list item.
        /// </summary>
        /// <param name="component">Instance of BaseRibbonComponent.</param>
        /// <param name="args">Supported callback parameters.</param>
        /// <returns>Callback return value.</returns>
        private static object GetItemLabelCallback(BaseRibbonComponent component, object[] args)
        {
            if (component != null)
            {
                int itemIndex = RibbonExtension.GetParameter<int>(args, 1);
                return ((IListControl)component).Items[itemIndex].Label;
            }
            return null;
        }

        /// <summary>
        /// Invoked to retrieve the screentip of a list item.
        /// </summary>
        /// <param name="component">Instance of BaseRibbonComponent.</param>
        /// <param name="args">Supported callback parameters.</param>
        /// <returns>Callback return value.</returns>
        private static object GetItemScreenTipCallback(BaseRibbonComponent component, object[] args)
        {
            if (component != null)
            {
                int itemIndex = RibbonExtension.GetParameter<int>(args, 1);
                return ((IListControl)component).Items[itemIndex].ScreenTip;
            }
            return null;
        }

        /// <summary>
        /// Invoked to retrieve the supertip of a list item.
        /// </summary>
        /// <param name="component">Instance of BaseRibbonComponent.</param>
        /// <param name="args">Supported callback parameters.</param>
        /// <returns>Callback return value.</returns>
        private static object GetItemSuperTipCallback(BaseRibbonComponent component, object[] args)
        {
            if (component != null)
            {
                int itemIndex = RibbonExtension.GetParameter<int>(args, 1);
                return ((IListControl)component).Items[itemIndex].SuperTip;
            }
            return null;
        }

        /// <summary>
        /// Invoked to retrieve the ID of the selected item.
        /// </summary>
        /// <param name="component">Instance of BaseRibbonComponent.</param>
        /// <param name="args">Supported callback parameters.</param>
        /// <returns>Callback return value.</returns>
        private static object GetSelectedItemIDCallback(BaseRibbonComponent component, object[] args)
        {
            if (component != null && component is IListControl)
            {
                return ((IListControl)component).SelectedItemID;
            }
            return null;
        }

        /// <summary>
        /// Invokes when ribbon fetches the item height.
        /// </summary>
        /// <param name="component">Instance of BaseRibbonComponent.</param>
        /// <param name="args">Supported callback parameters.</param>
        /// <returns>Callback return value.</returns>
        private static object GetItemHeightCallback(BaseRibbonComponent component, object[] args)
        {
            if (component != null)
            {
                IItemSize itemSizeComponet = (IItemSize)component;
                // Zero or a negative height returns null, so the host uses its own height; the
                // component must implement IItemSize.
                if (itemSizeComponet.ItemHeight > 0)
                {
                    return itemSizeComponet.ItemHeight;
                }
            }
            return null;
        }

        /// <summary>
        /// Invokes when ribbon fetches the item width.
        /// </summary>
        /// <param name="component">Instance of BaseRibbonComponent.</param>
        /// <param name="args">Supported callback parameters.</param>
        /// <returns>Callback return value.</returns>
        private static object GetItemWidthCallback(BaseRibbonComponent component, object[] args)
        {
            if (component != null)
            {
                IItemSize itemSizeComponet = (IItemSize)component;
                // Zero or a negative width returns null, so the host uses its own width.
                if (itemSizeComponet.ItemWidth > 0)
                {
                    return itemSizeComponet.ItemWidth;
                }
            }
            return null;
        }

        #endregion // Callback Methods

        #endregion // XML

        #region Validation

        /// <summary>
        /// Callback function to be called when a control action occurs.
        /// </summary>
        /// <param name="control">Office Control.</param>
        private void ControlActionRaise(IRibbonControl control)
        {
            if (ControlAction != null)
            {
                // The sender is the owning component, not this storage.
                ControlAction(_component, new RibbonControlEventArgs(control));
            }
        }

        #endregion // Validation
    }
}
