/*
 * Holds two audit email flags; GetHardDefaults sets both to false, the same values a new instance
 * already has.
 */
using System;

namespace SelraNia.Client.Common.ABSettings.ABSections
{
    [Serializable]
    public class AuditEmailSettings : ISettingsSection
    {
        public bool AllowEditPreview { get; set; }
        public bool ShowItemLink { get; set; }
        public void GetHardDefaults()
        {
            AllowEditPreview = false;
            ShowItemLink = false;
        }
    }
}
