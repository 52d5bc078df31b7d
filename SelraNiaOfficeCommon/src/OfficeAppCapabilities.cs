using System;

namespace SelraNia.Office.Common
{
    /// <summary>
    /// What the UI of an Office host can do, worked out from its version: 12 is Office 2007 (first ribbon,
    /// Office button), 14 is Office 2010 (backstage, ActivateTab, group auto-scale).
    /// </summary>
    public class OfficeAppCapabilities
    {
        protected const int OFFICE_2007 = 12;
        protected const int OFFICE_2010 = 14;

        private readonly Version _version;

        public OfficeAppCapabilities(Version version)
        {
            if (version == null)
            {
                throw new ArgumentNullException("version");
            }
            _version = version;
        }

        /// <summary>
        /// Gets the host version.
        /// </summary>
        public Version Version
        {
            get { return _version; }
        }

        /// <summary>
        /// Gets whether the ribbon has the round Office button menu (Office 2007 only; later versions have the
        /// backstage instead).
        /// </summary>
        public bool RibbonOfficeButtonSupport
        {
            get { return _version.Major == OFFICE_2007; }
        }

        /// <summary>
        /// Gets whether IRibbonUI.ActivateTab exists.
        /// </summary>
        public bool RibbonActivateTabSupport
        {
            get { return _version.Major >= OFFICE_2010; }
        }

        /// <summary>
        /// Gets whether ribbon groups take the autoScale attribute.
        /// </summary>
        public bool RibbonGroupAutoScaleSupport
        {
            get { return _version.Major >= OFFICE_2010; }
        }

        /// <summary>
        /// Gets whether the File tab is a backstage view.
        /// </summary>
        public bool RibbonBackstageSupport
        {
            get { return _version.Major >= OFFICE_2010; }
        }
    }

    /// <summary>
    /// Capabilities of Word, whose documents have a ribbon from Word 2007 on.
    /// </summary>
    public class WordCapabilities : OfficeAppCapabilities
    {
        public WordCapabilities(Version version)
            : base(version)
        {
        }
    }

    /// <summary>
    /// Capabilities of Outlook: Outlook 2007 has the ribbon in its item windows (inspectors) only, the main
    /// window (explorer) has it from Outlook 2010 on.
    /// </summary>
    public class OutlookCapabilities : OfficeAppCapabilities
    {
        public OutlookCapabilities(Version version)
            : base(version)
        {
        }

        /// <summary>
        /// Gets whether the explorer has a ribbon.
        /// </summary>
        public bool RibbonSupport
        {
            get { return Version.Major >= OFFICE_2010; }
        }

        /// <summary>
        /// Gets whether inspectors have a ribbon.
        /// </summary>
        public bool RibbonInspectorSupport
        {
            get { return Version.Major >= OFFICE_2007; }
        }
    }
}
