/*
 * Tri-state setup option value, with Unknown as the undetermined choice.
 */
namespace SelraNia.Client.Common.Utils
{
    public enum SetupOptionState
    {
        Enabled,
        Disabled,
        Unknown
    }
}
