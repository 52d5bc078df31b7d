/*
 * A single-method contract; each section's GetHardDefaults decides which fields, if any, it
 * resets.
 */
namespace SelraNia.Client.Common.ABSettings
{
    public interface ISettingsSection
    {
        void GetHardDefaults();
    }
}
