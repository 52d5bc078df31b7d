/*
 * Wraps a core ribbon button behind the IButton interface. Each display property is forwarded to
 * the wrapped control, and the control's clicks are raised again as Click events. The constructor
 * builds the wrapped control through the overridable InitButton and then subscribes to its Click.
 * After that, property access goes through ValidateButton against that instance. Shortcut keys
 * reach the same Click event through HandleShortcutKeyPress, so a ribbon click and a key press
 * arrive alike.
 */
using System;
using System.Drawing;
using SelraNia.Client.Common.Utils;
using SelraNia.Common.Logging;
using SelraNia.Office.Common.CommandBar;
using SelraNia.Office.Common.RibbonCore;
using Microsoft.Office.Core;

namespace SelraNia.Office.Common.Ribbon
{
  public class RibbonButton : BaseRibbonButton, IButton
  {
    /// <summary>
    /// Backing field for Button. WrappedObject reads this field directly, so an override of Button
    /// that returns another instance is not seen by WrappedObject.
    /// </summary>
    protected SelraNia.Office.Common.RibbonCore.RibbonButton _button;

    /// <summary>
    /// RibbonSplitButton reads this when one of its drop-down buttons is clicked or selected. With
    /// false, the split button keeps its previous selection.
    /// </summary>
    public bool SaveSelection { get; set; } = true;

    /// <summary>
    /// Setting any value other than Large stores the regular size. Any stored size other than large
    /// reads back as Normal.
    /// </summary>
    public override ControlSize Size
    {
      get
      {
        ValidateButton();
        return Button.ControlSize == Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge
          ? ControlSize.Large
          : ControlSize.Normal;
      }
      set
      {
        ValidateButton();
        Button.ControlSize = value == ControlSize.Large ? Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge : Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeRegular;
      }
    }

    public override string Description
    {
      get
      {
        ValidateButton();
        return Button.Description;
      }
      set
      {
        ValidateButton();
        ExceptionHelper.ThrowIfArgumentNull(value, nameof(Description));
        Button.Description = value;
      }
    }

    public override Image Image
    {
      get
      {
        ValidateButton();
        return Button.Image;
      }
      // Null is rejected before the image is stored. An accepted image also turns ShowImage on, so
      // the picture shows without a separate step.
      set
      {
        ValidateButton();
        ExceptionHelper.ThrowIfArgumentNull(value, nameof(Image));
        Button.Image = value;
        Button.ShowImage = true;
      }
    }

    public override Image MaskImage
    {
      get
      {
        return (Image) null;
      }
      set
      {
      }
    }

    public override string ScreenTip
    {
      get
      {
        ValidateButton();
        return Button.ScreenTip;
      }
      set
      {
        ValidateButton();
        ExceptionHelper.ThrowIfArgumentNull(value, nameof(ScreenTip));
        Button.ScreenTip = value;
      }
    }

    public override string SuperTip
    {
      get
      {
        ValidateButton();
        return Button.SuperTip;
      }
      set
      {
        ValidateButton();
        ExceptionHelper.ThrowIfArgumentNull(value, nameof(SuperTip));
        Button.SuperTip = value;
      }
    }

    public override string Label
    {
      get
      {
        ValidateButton();
        return Button.Label;
      }
      // Assigning a label also sets ShowLabel, so a label loaded through properties becomes
      // visible.
      set
      {
        ValidateButton();
        ExceptionHelper.ThrowIfArgumentNull(value, nameof(Label));
        Button.Label = value;
        Button.ShowLabel = true;
      }
    }

    public override bool Visible
    {
      get
      {
        ValidateButton();
        return Button.Visible;
      }
      set
      {
        ValidateButton();
        Button.Visible = value;
      }
    }

    public override bool Enabled
    {
      get
      {
        ValidateButton();
        return Button.Enabled;
      }
      set
      {
        ValidateButton();
        Button.Enabled = value;
      }
    }

    public override bool IsSubItem
    {
      get
      {
        ValidateButton();
        return Button.IsSubItem;
      }
      set
      {
        ValidateButton();
        Button.IsSubItem = value;
      }
    }
    internal virtual SelraNia.Office.Common.RibbonCore.RibbonButton Button
    {
      get
      {
        return this._button;
      }
      set
      {
        this._button = value;
      }
    }

    public event EventHandler<ClickEventArgs> Click;

    /// <summary>
    /// InitButton is a virtual call, so an override runs before the derived class's own constructor
    /// body. It must leave Button non-null, or subscribing to Click on the next line fails.
    /// </summary>
    public RibbonButton(IUIExtension ext, ICommandBar parent) : base(ext, parent)
    {
      InitButton();
      Button.Click += Button_Click;
    }

    private void Button_Click(object sender, RibbonControlEventArgs e)
    {
      RaiseClickEvent(new ClickEventArgs(new RibbonControlInfo(e.Control)));
    }

    protected virtual void InitButton()
    {
      Button = new SelraNia.Office.Common.RibbonCore.RibbonButton(RibbonUIExtension.RibbonExtension);
    }

    /// <summary>
    /// The sender is this wrapper. RibbonSplitButton relies on that sender to tell which drop-down
    /// button was picked.
    /// </summary>
    protected virtual void RaiseClickEvent(ClickEventArgs args)
    {
      if (Click != null)
      {
        Click(this, args);
      }
    }

    protected void ValidateButton()
    {
      if (Button == null)
      {
        throw new ArgumentNullException("Button hasn't been initialized yet.");
      }
    }

    #region Overrides of BaseRibbonComponent

    public override bool SupportsShortcutKeys
    {
      get { return true; }
    }

    #endregion

    #region Overrides of BaseRibbonComponent
    public override RibbonComponent WrappedObject
    {
      get { return _button; }
    }

    /// <summary>
    /// Raises Click with no control info, because no ribbon control was pressed. It then sets
    /// Cancel on the hook arguments to mark the key press cancelled.
    /// </summary>
    protected override void HandleShortcutKeyPress(
      object sender, KeyboardHookCancelledEventArgs e)
    {
      ClickEventArgs args = new ClickEventArgs(null);
      RaiseClickEvent(args);

      e.Cancel = true;
    }
    #endregion
  }
}
