// Stands in for the ribbon interfaces of the Microsoft Office Core PIA (office.dll). The host (Office, or a test)
// implements IRibbonUI and IRibbonControl; the add-in implements IRibbonExtensibility.
namespace Microsoft.Office.Core
{
    /// <summary>The loaded ribbon, handed to the customUI onLoad callback.</summary>
    public interface IRibbonUI
    {
        /// <summary>Makes the host ask again for the callback values of one control.</summary>
        void InvalidateControl(string ControlID);

        /// <summary>Brings the custom tab with this id to the front.</summary>
        void ActivateTab(string ControlID);
    }

    /// <summary>The control a ribbon callback is made for.</summary>
    public interface IRibbonControl
    {
        string Id { get; }
        object Context { get; }
        string Tag { get; }
    }

    /// <summary>Implemented by an add-in that gives the host its customUI XML.</summary>
    public interface IRibbonExtensibility
    {
        string GetCustomUI(string RibbonID);
    }
}
