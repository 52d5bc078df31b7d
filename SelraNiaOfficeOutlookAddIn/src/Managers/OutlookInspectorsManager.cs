/*
 * Partial class for an Outlook add-in manager that keeps the Inspectors collection, the current
 * mail or appointment item and toolbar buttons in fields. The button click handlers pass the held
 * appointment item by reference to OutlookCalendarManager, either to open a meeting dialog or to
 * open documents tied to the calendar entry. A static constructor runs once first.
 */
using System.Windows.Forms;
using SelraNia.Client.API;
using SelraNia.Client.Common.Utils;
using SelraNia.Shared.Resources;
using SelraNia.Client.Common;

using Microsoft.Office.Interop.Outlook;
using Microsoft.VisualBasic;


namespace SelraNia.Office.OutlookAddIn.Managers
{    
    using Office = Microsoft.Office.Core;

    internal partial class OutlookInspectorsManager : BaseManager
    {
        #region Private Members
        private readonly Inspectors m_inspectors;
        private MailItem m_mailItem;
        private AppointmentItem appointmentItem;
        private Office.CommandBar _toolBar;
        private Office.CommandBarButton _createNewSelraNiaDocButton;
        private Office.CommandBarButton _appointmentOpenDocsButtonButton;
        #endregion

        #region Constructor
        /// <summary>
        /// Runs once, before the type's first instance or static member is used, so the foreground
        /// permission is set before any handler here can open a window.
        /// </summary>
        static OutlookInspectorsManager()
        {
            Win32ApiHelper.AllowSetForegroundWindow(-1);
        }
        #endregion


        #region Control Appointment

        private void createNewSelraNiaDocButton_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            // With no appointment held, the click does nothing; the field is passed by ref, so the
            // callee may replace it.
            if (this.appointmentItem != null)
                OutlookCalendarManager.OpenAppointmentToMeetingDialog(ref this.appointmentItem);
        }

        private void appointmentOpenDocsButtonButton_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            if (this.appointmentItem != null)
                OutlookCalendarManager.OpenDocsByCalendarReference(ref this.appointmentItem);
        }
        #endregion
    }
}
