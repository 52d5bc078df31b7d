/*
 * Pairs a Windows Forms control with a label string, both settable after construction.
 */
using System;
using System.Windows.Forms;

namespace SelraNia.Client.Common.View
{
    public class UserCopyDetails
    {
        public Control UserControl { get; set; }
        public String UserLabel { get; set; }

        public UserCopyDetails(Control control, String label, string names)
        {
            this.UserControl = control;
            this.UserLabel = label;
        }
    }
}
