/*
 * Singleton report settings section with an auto-fit flag, a maximum description size and an item
 * link user number; GetHardDefaults sets them to true, DefaultMaxDescriptionSize (500) and -2.
 */
using System;

namespace SelraNia.Client.Common.ABSettings.ABSections
{
    [Serializable]
    public class SettingsReport : GenericSingleton<SettingsReport>, ISettingsSection
    {
        #region ISettingsSection Memebers

        private bool htmlColumnsAutoFit;
        public bool HtmlColumnsAutoFit
        {
            get { return htmlColumnsAutoFit; }
            set { htmlColumnsAutoFit = value; }
        }

        private int maxDescriptionSize;
        /// <summary>
        /// Public const, so other code can read the default without an instance; as a const, its
        /// value is copied into callers at compile time.
        /// </summary>
        public const int DefaultMaxDescriptionSize = 500;

        private int itemLinkUserNumber;

        public int ItemLinkUserNumber
        {
            get { return itemLinkUserNumber; }
            set { itemLinkUserNumber = value; }
        }
        public int MaxDescriptionSize
        {
            get { return maxDescriptionSize; }

            set { maxDescriptionSize = value; }
        }

        public void GetHardDefaults()
        {
            htmlColumnsAutoFit = true;
            maxDescriptionSize = DefaultMaxDescriptionSize;
            ItemLinkUserNumber = -2;
        }

        #endregion
    }

}
