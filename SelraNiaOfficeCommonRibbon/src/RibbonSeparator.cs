/*
 * Wraps a core ribbon separator as an ISeparator that is created already marked as a sub item, for
 * placement in RibbonSplitButton drop-downs. Its label is stored in the core separator's Title,
 * and null labels are rejected.
 */
using SelraNia.Common.Logging;
using SelraNia.Office.Common.CommandBar;
using SelraNia.Office.Common.RibbonCore;

namespace SelraNia.Office.Common.Ribbon
{
  public class RibbonSeparator : BaseRibbonComponent, ISeparator
  {
    #region Fields

    private SelraNia.Office.Common.RibbonCore.RibbonSeparator _separator;

    #endregion

    #region Properties

    internal SelraNia.Office.Common.RibbonCore.RibbonSeparator Separator
    {
      get
      {
        return this._separator;
      }
      set
      {
        this._separator = value;
      }
    }

    /// <summary>
    /// Label maps onto the core separator's Title rather than a Label property.
    /// </summary>
    public override string Label
    {
      get
      {
        ValidateSeparator();
        return _separator.Title;
      }
      set
      {
        ValidateSeparator();
        ExceptionHelper.ThrowIfArgumentNull(value, "Label");

        ExceptionHelper.ThrowIfArgumentNull(value, "Label");

        _separator.Title = value;
      }
    }

    public override bool Visible
    {
      get
      {
        ValidateSeparator();
        return _separator.Visible;
      }
      set
      {
        ValidateSeparator();
        _separator.Visible = value;
      }
    }

    public override bool Enabled
    {
      get
      {
        ValidateSeparator();
        return _separator.Enabled;
      }
      set
      {
        ValidateSeparator();
        _separator.Enabled = value;
      }
    }

    #endregion

    #region Overrides of BaseRibbonComponent

    public override RibbonComponent WrappedObject
    {
      get { return _separator; }
    }

    #endregion

    /// <summary>
    /// IsSubItem is set at creation because RibbonSplitButton.AddSeparator adds separators as
    /// children without setting it itself.
    /// </summary>
    public RibbonSeparator(IUIExtension ext, ICommandBar parent) : base(ext, parent)
    {
      _separator = new SelraNia.Office.Common.RibbonCore.RibbonSeparator(RibbonUIExtension.RibbonExtension);
      _separator.IsSubItem = true;
    }

    private void ValidateSeparator()
    {
      if (_separator == null)
      {
        throw new System.ArgumentNullException("Separator hasn't been initialized.");
      }
    }

    /// <summary>
    /// Skips null, so a separator added without a label keeps its default title instead of throwing
    /// from the Label setter.
    /// </summary>
    internal void LoadProperties(string label)
    {
      if (label != null)
      {
        Label = label;
      }
    }
  }
}
