/*
 * Singleton settings section that pairs an Enabled switch, serialized as an XML attribute, with an
 * array of MTDButtonExtension entries. GetHardDefaults turns the switch off and asks each existing
 * entry to reset itself.
 */
using System;
using System.Xml.Serialization;
using SelraNia.Client.Common.ABSettings.ABSections;

namespace SelraNia.Client.Common.ABSettings.ABSections
{
    [Serializable]
    public class SettingsExtensions : GenericSingleton<SettingsExtensions>, ISettingsSection
    {
        #region Members

        private MTDButtonExtension[] mtdButtonExtensions;
        private bool enabled;

        #endregion // Members
        #region Properties

        public MTDButtonExtension[] MTDButtonExtensions
        {
            get { return mtdButtonExtensions; }
            set { mtdButtonExtensions = value; }
        }

        [XmlAttribute]
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        #endregion // Properties
        #region ISettingsSection Methods
        public void GetHardDefaults()
        {
            enabled = false;
            // A null array is skipped; the array is neither created nor emptied, so existing
            // entries keep their places and only their own values are reset.
            if (MTDButtonExtensions != null)
            {
                foreach (MTDButtonExtension mtdButtonExt in MTDButtonExtensions)
                {
                    mtdButtonExt.GetHardDefaults();
                }
            }
        }
        #endregion
    }

}
