using SelraNia.Client.API;
using SelraNia.Document.Common.Interfaces.Host;
using SelraNia.Client.API.Utils;
using SelraNia.Client.Common;
using SelraNia.Client.Logic.Utils;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Document.Common.DocumentData;

namespace SelraNia.Document.Logic
{
    /// <summary>
    /// Provides access to the static members of the add-in.
    /// </summary>
    public static class Globals
    {
        /// <summary>
        /// Gets or sets the add-in logic.
        /// </summary>
        public static AddinLogic AddinLogic { get; set; }

        /// <summary>
        /// Gets whether the add-in is 6.1 compatible.
        /// </summary>
        public static bool Version6_1Compatibility { get; set; }

        /// <summary>
        /// Holds the value read from the host during a full load; it is assigned only after the
        /// connection, permission and culture steps have succeeded, so it stays unset in safe mode
        /// or after an early abort.
        /// </summary>
        public static string OfficeVersion { get; set; }

        /// <summary>
        /// Gets the toolbar logic.
        /// </summary>
        public static ToolbarLogic ToolbarLogic
        {
            get
            {
                // The toolbar belongs to the active document, so this throws while AddinLogic is
                // unset or no document is active, for example after a change to no document has
                // cleared the active one.
                return AddinLogic.ActiveDocument.ToolbarLogic;
            }
        }

        /// <summary>
        /// Gets or sets the host application.
        /// </summary>
        public static IHostExtender HostApplication { get; set; }
    }
}
