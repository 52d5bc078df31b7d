/*
 * Maps a ribbon control id to its icon, either for a single control or for a control group. A
 * short switch resolves a few fixed ids to images on the statically imported OutlookRibbon
 * members. Any other id is looked up by reflection as a same-named property, on OutlookRibbon for
 * controls or on OutlookRibbon.Groups for groups.
 */
using System;
using System.Drawing;
using System.Reflection;
using static SelraNia.Client.Resources.Graphics.ImagesByContext;

namespace SelraNia.Office.OutlookAddIn.UI.Ribbon
{
    internal static class Images
    {
        public static Image GetGroupImage(string objectId)
        {
            return GetImage(objectId, true);
        }
        public static Image GetImage(string objectId)
        {
            return GetImage(objectId, false);
        }

        /// <summary>
        /// The id is trimmed before matching, so " OpenReportWindow " yields the Reports image and
        /// a blank or whitespace-only id yields null. The six fixed ids return the same image
        /// whatever the group flag is.
        /// </summary>
        private static Image GetImage(string objectId, bool group)
        {
            if (objectId == null)
            {
                throw new ArgumentNullException("objectId");
            }
            objectId = objectId.Trim();

            switch (objectId)
            {
                case "":
                    return null;
                case "OpenMyViewsWindow":
                    return OutlookRibbon.MyViews;
                case "OpenReportWindow":
                    return OutlookRibbon.Reports;
                case "OpenTypeWindow":
                    return OutlookRibbon.Types;
                case "OpenSettingsWindow":
                    return OutlookRibbon.Settings;
                case "OpenRecurrentTasksWindow":
                    return OutlookRibbon.RecurrentTasks;
                case "RefreshSchedules":
                    return OutlookRibbon.Refresh;
            }
            return GetImageFromType((group ? typeof(OutlookRibbon.Groups) : typeof(OutlookRibbon)), objectId);
        }
        
        private static Image GetImageFromType(Type t, string propertyName)
        {
            // Returns null when no public property has that name or its declared type is not
            // exactly Image, so a property declared as Bitmap is skipped. The getter is invoked
            // with a null target, so it has to be static.
            PropertyInfo pi = t.GetProperty(propertyName);
            if (pi != null && pi.PropertyType.Equals(typeof(Image)))
            {
                return (Image) t.InvokeMember(propertyName, BindingFlags.GetProperty, null, null, null);
            }
            return null;
        }
    }
}
