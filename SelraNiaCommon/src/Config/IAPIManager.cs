/*
 * Exposes the settings logic object through a read-only property.
 */
using SelraNia.Common.Helpers;
using System.Web.Services;

namespace SelraNia.Common.Config
{
    public interface IAPIManager
    {
        API.ISettingsLogic SettingsLogic { get; }
    }
}
