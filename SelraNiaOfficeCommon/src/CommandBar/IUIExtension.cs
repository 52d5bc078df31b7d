using SelraNia.Office.Common.Backstage;

namespace SelraNia.Office.Common.CommandBar
{
    /// <summary>
    /// The add-in's UI in one Office host, ribbon or command bars: the backstage, the host's capabilities and,
    /// for the ribbon, the customUI XML.
    /// </summary>
    public interface IUIExtension
    {
        IBackstage Backstage { get; }

        OfficeAppCapabilities AppCapabilities { get; }

        /// <summary>
        /// Gets the customUI XML for the host, or null when the host has no ribbon.
        /// </summary>
        string GetXml();
    }
}
