/*
 * Wraps a core ribbon group as an IGroup container whose label is set at construction. Add<T>
 * places each new component either in this group or in the Office menu. Only components placed in
 * the group are tracked in the inherited _items list.
 */
using System.Drawing;
using SelraNia.Office.Common.CommandBar;
using SelraNia.Office.Common.RibbonCore;

namespace SelraNia.Office.Common.Ribbon
{
  public class RibbonGroup : RibbonContainerControl, IGroup
  {
    #region Fields

    private readonly SelraNia.Office.Common.RibbonCore.RibbonGroup _group;

    #endregion

    /// <summary>
    /// Gets or sets the image to use for the group.
    /// </summary>
    public Image Image
    {
      get { return _group.Image; }
      set { _group.Image = value; }
    }

    /// <summary>
    /// Forwards straight to the core group with no null check, unlike the button wrappers.
    /// </summary>
    public override string Label
    {
      get { return _group.Label; }
      set { _group.Label = value; }
    }
    #region Overrides of RibbonContainerControl
    public override void LoadProperties(ComponentProperties cp)
    {
    }

    #endregion

    internal SelraNia.Office.Common.RibbonCore.RibbonGroup Group
    {
      get { return _group; }
    }

    #region Overrides of BaseRibbonComponent

    public override RibbonComponent WrappedObject
    {
      get { return _group; }
    }

    #endregion

    public RibbonGroup(IUIExtension ext, ICommandBar parent, string label) 
      : base(ext, parent)
    {
      _group = new SelraNia.Office.Common.RibbonCore.RibbonGroup(RibbonUIExtension.RibbonExtension)
      {
        Label = label
      };
    }

    /// <summary>
    /// A component asking for DisplayLocation.OfficeMenu goes into the first item of the Office
    /// menu, cast to RibbonMenu. If the parent tab has the Office menu disabled, the component is
    /// still created and returned but attached nowhere.
    /// </summary>
    public override T Add<T>(ComponentProperties cp) {
      T component = RibbonComponentFactory.CreateComponent<T>(UIExtension, ParentCommandBar);
      component.LoadProperties(cp);

      BaseRibbonComponent baseRibbonItem = (BaseRibbonComponent)(object)component;
      if (cp.DisplayLocation == DisplayLocation.OfficeMenu) {
        if (ParentRibbonTab.OfficeMenuEnabled) {
          var officeMenuRibbonGroup = WrappedObject.RibbonExtension.OfficeRibbon.OfficeMenu.Items[0];
          baseRibbonItem.WrappedObject.Parent = officeMenuRibbonGroup;
          ((RibbonMenu)officeMenuRibbonGroup).Items.Add(baseRibbonItem.WrappedObject);
        }
      }
      else {
        // In-group components get this group as parent and are appended both to the core group and
        // to _items, in that order.
        baseRibbonItem.WrappedObject.Parent = (RibbonComponent)_group;
        _group.Items.Add(baseRibbonItem.WrappedObject);
        _items.Add(component);
      }
      return component;
    }
  }
}
