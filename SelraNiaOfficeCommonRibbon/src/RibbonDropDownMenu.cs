/*
 * Presents a core ribbon menu as an IDropDownMenu. Display properties forward to the menu created
 * in the constructor, which is marked Dynamic. Add<T> builds child components and records each
 * twice: as its wrapped core control in the menu's own Items, and as the wrapper in the private
 * list that the Items property exposes. Add<T> appends to both lists, so they stay in the same
 * order. Titles come in through LoadProperties alongside the base properties.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using SelraNia.Client.Common.Utils;
using SelraNia.Common.Logging;
using SelraNia.Office.Common.CommandBar;
using SelraNia.Office.Common.RibbonCore;
using Microsoft.Office.Core;

namespace SelraNia.Office.Common.Ribbon
{
  public class RibbonDropDownMenu : BaseRibbonButton, IDropDownMenu
  {
    #region Fields

    /// <summary>
    /// Wrappers of the children added through Add&lt;T&gt;, in insertion order, parallel to
    /// _menu.Items.
    /// </summary>
    private readonly List<ICommandBarComponent> _items = new List<ICommandBarComponent>();
    private SelraNia.Office.Common.RibbonCore.RibbonMenu _menu;

    #endregion

    #region Properties

    public override string Label
    {
      get
      {
        ValidateMenu();
        return _menu.Label;
      }
      set
      {
        ValidateMenu();
        ExceptionHelper.ThrowIfArgumentNull(value, nameof(Label));
        _menu.Label = value;
        _menu.ShowLabel = true;
      }
    }

    public override bool Visible
    {
      get
      {
        ValidateMenu();
        return _menu.Visible;
      }
      set
      {
        ValidateMenu();
        _menu.Visible = value;
      }
    }

    public override bool Enabled
    {
      get
      {
        ValidateMenu();
        return _menu.Enabled;
      }
      set
      {
        ValidateMenu();
        _menu.Enabled = value;
      }
    }

    /// <summary>
    /// Returns the live list. A caller that adds to it directly creates a wrapper with no matching
    /// control in the menu; Add&lt;T&gt; is what keeps both sides in step.
    /// </summary>
    public List<ICommandBarComponent> Items
    {
      get
      {
        ValidateMenu();
        ExceptionHelper.ThrowIfArgumentNull(_menu, "Items");
        return _items;
      }
    }

    /// <summary>
    /// Only Large is kept as large. Every other value becomes the regular size and reads back as
    /// Normal.
    /// </summary>
    public override ControlSize Size
    {
      get
      {
        ValidateMenu();
        return _menu.ControlSize == Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge
          ? ControlSize.Large
          : ControlSize.Normal;
      }
      set
      {
        ValidateMenu();
        _menu.ControlSize = value == ControlSize.Large
          ? Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge
          : Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeRegular;
      }
    }

    public override string Description
    {
      get
      {
        ValidateMenu();
        return _menu.Description;
      }
      set
      {
        ValidateMenu();
        ExceptionHelper.ThrowIfArgumentNull(value, nameof (Description));
        _menu.Description = value;
      }
    }

    public override Image Image
    {
      get
      {
        ValidateMenu();
        return _menu.Image;
      }
      // Null is rejected. An accepted image also switches ShowImage on.
      set
      {
        ValidateMenu();
        ExceptionHelper.ThrowIfArgumentNull(value, nameof (Image));
        _menu.Image = value;
        _menu.ShowImage = true;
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
        ValidateMenu();
        return _menu.ScreenTip;
      }
      set
      {
        ValidateMenu();
        ExceptionHelper.ThrowIfArgumentNull(value, nameof (ScreenTip));
        _menu.ScreenTip = value;
      }
    }

    public override string SuperTip
    {
      get
      {
        ValidateMenu();
        return _menu.SuperTip;
      }
      set
      {
        ValidateMenu();
        ExceptionHelper.ThrowIfArgumentNull(value, nameof (SuperTip));
        _menu.SuperTip = value;
      }
    }

    public string Title
    {
      get
      {
        ValidateMenu();
        return _menu.Title;
      }
      set
      {
        ValidateMenu();
        ExceptionHelper.ThrowIfArgumentNull(value, nameof (Title));
        _menu.Title = value;
      }
    }
    internal bool IsSubItem
    {
      get
      {
        ValidateMenu();
        return _menu.IsSubItem;
      }
      set
      {
        ValidateMenu();
        _menu.IsSubItem = value;
      }
    }
    internal SelraNia.Office.Common.RibbonCore.RibbonMenu Menu
    {
      get
      {
        return this._menu;
      }
      set
      {
        this._menu = value;
      }
    }
    #endregion

    public override RibbonComponent WrappedObject
    {
      get { return _menu; }
    }

    /// <summary>
    /// The menu is created here rather than on first use, so ValidateMenu fails only if Menu is
    /// later set to null.
    /// </summary>
    public RibbonDropDownMenu(IUIExtension ext, ICommandBar parent) : base(ext, parent)
    {
      _menu = new SelraNia.Office.Common.RibbonCore.RibbonMenu(this.RibbonUIExtension.RibbonExtension);
      _menu.Dynamic = true;
    }

    private void ValidateMenu()
    {
      if (_menu == null)
      {
        throw new ArgumentNullException("Menu hasn't been initialized yet.");
      }
    }

    /// <summary>
    /// Title is copied only when the properties carry one, because the Title setter rejects null.
    /// </summary>
    public override void LoadProperties(ComponentProperties cp)
    {
      base.LoadProperties(cp);

      if (cp.Title != null)
      {
        Title = cp.Title;
      }
    }

    /// <summary>
    /// Loads the child's properties before marking it a sub item and parenting it to this menu. The
    /// cast to BaseRibbonComponent throws InvalidCastException if the factory returns a type not
    /// derived from it. Example: Add&lt;IButton&gt;(cp) yields a button whose core control becomes
    /// the last entry of _menu.Items and whose wrapper becomes the last entry of Items.
    /// </summary>
    public T Add<T>(ComponentProperties cp) where T : ICommandBarComponent
    {
      T component = RibbonComponentFactory.CreateComponent<T>(UIExtension, ParentCommandBar);
      component.LoadProperties(cp);

      BaseRibbonComponent baseRibbonItem = (BaseRibbonComponent)(object)component;
      baseRibbonItem.IsSubItem = true;
      baseRibbonItem.WrappedObject.Parent = (RibbonComponent)_menu;

      // Both appends happen after property loading, so an exception from LoadProperties or the
      // cast leaves neither list changed.
      _menu.Items.Add(baseRibbonItem.WrappedObject);
      AddItem(component);
      return component;
    }

    private void AddItem(ICommandBarComponent item)
    {
      _items.Add(item);
    }
  }
}
