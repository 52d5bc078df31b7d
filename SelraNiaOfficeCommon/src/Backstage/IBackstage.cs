using System.Collections.Generic;
using SelraNia.Office.Common.CommandBar;

namespace SelraNia.Office.Common.Backstage
{
    /// <summary>
    /// The backstage view (the File tab of Office 2010 and later).
    /// </summary>
    public interface IBackstage
    {
        IDictionary<string, IBackstageTab> Tabs { get; }
    }

    /// <summary>
    /// A backstage tab with two columns.
    /// </summary>
    public interface IBackstageTab : IUIComponent
    {
        IBackstageColumn FirstColumn { get; }

        IBackstageColumn SecondColumn { get; }
    }

    /// <summary>
    /// A column of groups.
    /// </summary>
    public interface IBackstageColumn
    {
        IDictionary<string, IBackstageGroup> Groups { get; }
    }

    /// <summary>
    /// A group: a main button above its top and bottom items.
    /// </summary>
    public interface IBackstageGroup
    {
    }

    /// <summary>
    /// A control in a backstage group.
    /// </summary>
    public interface IBackstageControl
    {
    }

    /// <summary>
    /// A backstage button.
    /// </summary>
    public interface IBackstageButton : IBackstageControl, IButton
    {
    }

    public interface IBackstageHyperlink : IBackstageControl
    {
    }

    public interface IBackstageImage : IBackstageControl
    {
    }

    public interface IBackstageLabel : IBackstageControl
    {
    }
}
