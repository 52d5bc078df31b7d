/*
 * Wraps a core split button and raises Click, MainButtonClick and DropDownButtonClick from presses
 * of its main part, its drop-down buttons and its shortcut key. AddButton and AddSeparator append
 * each entry both to the core control's Items and to the wrapper list exposed by Items. Clicking a
 * drop-down button records it as SelectedButton when its SaveSelection is true, then raises Click
 * followed by DropDownButtonClick. A main-part click raises Click then MainButtonClick. The
 * displayed Label is built from ButtonLabel and DropDownLabel, so setting either one rewrites it.
 */
using SelraNia.Client.Common.Utils;
using SelraNia.Common.Logging;
using SelraNia.Office.Common.CommandBar;
using SelraNia.Office.Common.RibbonCore;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace SelraNia.Office.Common.Ribbon
{
  public class RibbonSplitButton : BaseRibbonButton, ISplitButton
  {
    #region Properties

    public bool SaveSelection
    {
      get { return true; }
      set { }
    }

    internal SelraNia.Office.Common.RibbonCore.RibbonSplitButton SplitButton
    {
      get
      {
        return this._splitButton;
      }
      set
      {
        this._splitButton = value;
      }
    }

    /// <summary>
    /// Live list of the wrappers added through AddButton and AddSeparator, in the same order as the
    /// core control's Items.
    /// </summary>
    public List<ICommandBarComponent> Items { get { return _items; } }

    public override string Label
    {
      get
      {
        ValidateSplitButton();
        return _splitButton.Label;
      }
      set
      {
        ValidateSplitButton();
        ExceptionHelper.ThrowIfArgumentNull(value, "Label");
        _splitButton.Label = value;
        _splitButton.ShowLabel = true;
      }
    }

    public override bool Visible
    {
      get
      {
        ValidateSplitButton();
        return _splitButton.Visible;
      }
      set
      {
        ValidateSplitButton();
        _splitButton.Visible = value;
      }
    }

    public override bool Enabled
    {
      get
      {
        ValidateSplitButton();
        return _splitButton.Enabled;
      }
      set
      {
        ValidateSplitButton();
        _splitButton.Enabled = value;
      }
    }

    public string Title
    {
      get
      {
        ValidateSplitButton();
        return _splitButton.Title;
      }
      set
      {
        ValidateSplitButton();
        ExceptionHelper.ThrowIfArgumentNull(value, "Title");
        _splitButton.Title = value;
      }
    }

    public override ControlSize Size 
    { 
      get
      {
        ValidateSplitButton();
        return _splitButton.ControlSize == Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge
          ? ControlSize.Large
          : ControlSize.Normal;
      }
      set
      {
        ValidateSplitButton();
        _splitButton.ControlSize = value == ControlSize.Large
          ? Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge
          : Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeRegular;
      }
    }

    public override string Description
    {
      get
      {
        ValidateSplitButton();
        return _splitButton.Description;
      }
      set
      {
        ValidateSplitButton();
        ExceptionHelper.ThrowIfArgumentNull(value, "Description");
        _splitButton.Description = value;
      }
    }

    /// <summary>
    /// Unlike RibbonButton, setting an image here does not turn ShowImage on.
    /// </summary>
    public override Image Image
    {
      get
      {
        ValidateSplitButton();
        return _splitButton.Image;
      }
      set
      {
        ValidateSplitButton();
        ExceptionHelper.ThrowIfArgumentNull(value, "Image");
        _splitButton.Image = value;
      }
    }

    public override Image MaskImage
    {
      get { return null; }
      set { }
    }

    public override string ScreenTip
    {
      get
      {
        ValidateSplitButton();
        return _splitButton.ScreenTip;
      }
      set
      {
        ValidateSplitButton();
        ExceptionHelper.ThrowIfArgumentNull(value, "ScreenTip");
        _splitButton.ScreenTip = value;
      }
    }

    public override string SuperTip
    {
      get
      {
        ValidateSplitButton();
        return _splitButton.SuperTip;
      }
      set
      {
        ValidateSplitButton();
        ExceptionHelper.ThrowIfArgumentNull(value, "SuperTip");
        _splitButton.SuperTip = value;
      }
    }

    /// <summary>
    /// The getter does not validate. The setter stores the part and rebuilds Label through
    /// SetLabel, which also turns ShowLabel on.
    /// </summary>
    public string ButtonLabel
    {
      get
      {
        return _buttonLabel;
      }
      set
      {
        ValidateSplitButton();
        _buttonLabel = value;
        SetLabel();
      }
    }

    public string DropDownLabel
    {
      get
      {
        return _dropDownLabel;
      }
      set
      {
        ValidateSplitButton();
        _dropDownLabel = value;
        SetLabel();
      }
    }
    /// <summary>
    /// Matches by reference against Items. A button from another split button, or null, throws
    /// ArgumentOutOfRangeException. A matched button whose SaveSelection is false leaves the
    /// current selection unchanged.
    /// </summary>
    public IButton SelectedButton
    {
      get
      {
        return _selectedButton;
      }
      set
      {
        foreach (var item in this.Items)
        {
          if (item is IButton && (item as IButton) == value)
          {
            SetSelectedButton(item as RibbonButton);
            return;
          }
        }
        throw new ArgumentOutOfRangeException("value", value, "The given button doesn't exist on the split button");
      }
    }

    public event EventHandler<ClickEventArgs> Click;

    public event EventHandler<ClickEventArgs> MainButtonClick;

    public event EventHandler<ClickEventArgs> DropDownButtonClick;



    #endregion

    #region Overrides of BaseRibbonComponent

    public override bool SupportsShortcutKeys
    {
      get { return true; }
    }

    #endregion

    #region Fields

    private SelraNia.Office.Common.RibbonCore.RibbonSplitButton _splitButton;
    private IButton _selectedButton;
    private readonly List<ICommandBarComponent> _items = new List<ICommandBarComponent>();

    private string _buttonLabel = string.Empty;

    private string _dropDownLabel = string.Empty;

    #endregion

    public override RibbonComponent WrappedObject
    {
      get { return _splitButton; }
    }

    /// <summary>
    /// The core control is a toggle-type split button with its button part enabled, and its Click
    /// is routed to SplitButton_Click.
    /// </summary>
    public RibbonSplitButton(IUIExtension ext, ICommandBar parent) : base(ext, parent)
    {
      _splitButton = new SelraNia.Office.Common.RibbonCore.RibbonSplitButton(this.RibbonUIExtension.RibbonExtension);
      _splitButton.ButtonType = RibbonButtonType.ToggleButton;
      _splitButton.ButtonEnabled = true;
      _splitButton.Click += SplitButton_Click;
    }

    private void RaiseClickEvent(ClickEventArgs args)
    {
      if (Click != null)
      {
        Click(this, args);
      }
    }

    public void RaiseDropDownButtonClick(object sender, ClickEventArgs e)
    {
      if (DropDownButtonClick != null)
      {
        DropDownButtonClick(sender, e);
      }
    }

    public void RaiseMainButtonClick(object sender, ClickEventArgs e)
    {
      if (MainButtonClick != null)
      {
        MainButtonClick(sender, e);
      }
    }

    /// <summary>
    /// Loads properties, marks the button as a sub item and parents its core control to this split
    /// button before appending it. Its Click is hooked so drop-down presses reach
    /// DropDownButton_Click.
    /// </summary>
    public IButton AddButton(ComponentProperties cp)
    {
      var button = new RibbonButton(UIExtension, ParentCommandBar);
      button.LoadProperties(cp);
      button.IsSubItem = true;
      button.Button.Parent = _splitButton;

      _splitButton.Items.Add(button.Button);
      button.Click += DropDownButton_Click;

      AddItem(button);
      return button;
    }

    /// <summary>
    /// A null label leaves the separator's default title, since RibbonSeparator.LoadProperties
    /// skips null.
    /// </summary>
    public ISeparator AddSeparator(string label)
    {
      var separator = new RibbonSeparator(UIExtension, ParentCommandBar);
      separator.LoadProperties(label);
      separator.Separator.Parent = _splitButton;
      _splitButton.Items.Add(separator.Separator);

      AddItem(separator);
      return separator;
    }

    private void AddItem(ICommandBarComponent item)
    {
      _items.Add(item);
    }

    private void ValidateSplitButton()
    {
      if (_splitButton == null)
      {
        throw new ArgumentNullException("SplitButton hasn't been initialized yet.");
      }
    }

    /// <summary>
    /// Raises Click first and MainButtonClick second, with the same arguments. MainButtonClick
    /// receives the core control as sender, not this wrapper.
    /// </summary>
    private void SplitButton_Click(object sender, RibbonControlEventArgs e)
    {
      ClickEventArgs args = new ClickEventArgs(new RibbonControlInfo(e.Control));
      RaiseClickEvent(args);
      RaiseMainButtonClick(sender, args);
    }

    /// <summary>
    /// The sender is the RibbonButton that raised its own Click. Only then is the selection updated
    /// and Click raised; DropDownButtonClick is raised for any sender.
    /// </summary>
    private void DropDownButton_Click(object sender, ClickEventArgs e)
    {
      if (sender is RibbonButton)
      {
        SetSelectedButton(sender as RibbonButton);
        RaiseClickEvent(e);
      }
      RaiseDropDownButtonClick(sender, e);
    }

    /// <summary>
    /// Follows the same order as a main-part click, but with this wrapper as sender and no control
    /// info. Cancel is then set on the hook arguments.
    /// </summary>
    protected override void HandleShortcutKeyPress(
      object sender, KeyboardHookCancelledEventArgs e)
    {
      ClickEventArgs args = new ClickEventArgs(null);
      RaiseClickEvent(args);
      RaiseMainButtonClick(this, args);

      e.Cancel = true;
    }

    #region Overrides of RibbonComponent

    /// <summary>
    /// Each optional part is copied only when present. ButtonLabel is applied before DropDownLabel,
    /// so Label is rebuilt twice when both are given.
    /// </summary>
    public override void LoadProperties(ComponentProperties cp)
    {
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

    #endregion

    #region Private methods

    private void SetSelectedButton(RibbonButton button)
    {
      if (button.SaveSelection)
      {
        _selectedButton = button;
      }
    }

    /// <summary>
    /// Joins the parts with one space. ButtonLabel "Save" and DropDownLabel "As" give "Save As".
    /// With only ButtonLabel "Save", the result is "Save " with a trailing space, since both parts
    /// default to empty.
    /// </summary>
    private void SetLabel()
    {
      Label = ButtonLabel + " " + DropDownLabel;
    }

    #endregion
  }
}
