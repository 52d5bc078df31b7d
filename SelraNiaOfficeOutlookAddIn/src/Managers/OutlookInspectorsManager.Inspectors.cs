using SelraNia.Common.Logging;
using Microsoft.Office.Interop.Outlook;

namespace SelraNia.Office.OutlookAddIn.Managers
{
    using Office = Microsoft.Office.Core;

    /// <summary>
    /// The Outlook side of OutlookInspectorsManager: it follows the inspectors Outlook opens. An
    /// appointment inspector of an Outlook without inspector ribbons (2003) gets a SelraNia toolbar
    /// with the create-meeting and open-items buttons; later versions show them on the appointment
    /// ribbon (AppointmentRibbon.xml) instead.
    /// </summary>
    internal partial class OutlookInspectorsManager
    {
        #region Constructor

        internal OutlookInspectorsManager()
        {
            m_inspectors = _am.OutlookApplication.Inspectors;
            m_inspectors.NewInspector += OnNewInspector;
        }

        #endregion

        #region Inspector events

        private void OnNewInspector(Inspector inspector)
        {
            try
            {
                AppointmentItem item = inspector.CurrentItem as AppointmentItem;
                if (item == null)
                {
                    return;
                }

                appointmentItem = item;

                if (_am.OutlookCapabilities.RibbonInspectorSupport)
                {
                    return;
                }

                CreateAppointmentToolbar(inspector);
            }
            catch (System.Exception ex)
            {
                Log.ClientLog.Error("Error occured on 'OnNewInspector'", ex);
            }
        }

        private void CreateAppointmentToolbar(Inspector inspector)
        {
            _toolBar = inspector.CommandBars.Add("SelraNia", Office.MsoBarPosition.msoBarTop, false, true);

            _createNewSelraNiaDocButton = (Office.CommandBarButton)_toolBar.Controls.Add(Type: Office.MsoControlType.msoControlButton, Temporary: true);
            _createNewSelraNiaDocButton.Caption = SelraNia.Client.View.Properties.Resources.CreateMeeting;
            _createNewSelraNiaDocButton.Style = Office.MsoButtonStyle.msoButtonCaption;
            _createNewSelraNiaDocButton.Click += createNewSelraNiaDocButton_Click;

            _appointmentOpenDocsButtonButton = (Office.CommandBarButton)_toolBar.Controls.Add(Type: Office.MsoControlType.msoControlButton, Temporary: true);
            _appointmentOpenDocsButtonButton.Caption = SelraNia.Client.View.Properties.Resources.OpenItems;
            _appointmentOpenDocsButtonButton.Style = Office.MsoButtonStyle.msoButtonCaption;
            _appointmentOpenDocsButtonButton.Click += appointmentOpenDocsButtonButton_Click;

            _toolBar.Visible = true;
        }

        #endregion

        #region UnmanagedResourceHandler Implementation

        protected override void ReleaseUnmanagedResources()
        {
            if (m_inspectors != null)
            {
                m_inspectors.NewInspector -= OnNewInspector;
            }

            FinalReleaseComObject(_createNewSelraNiaDocButton);
            FinalReleaseComObject(_appointmentOpenDocsButtonButton);
            FinalReleaseComObject(_toolBar);
            if (m_inspectors != null && System.Runtime.InteropServices.Marshal.IsComObject(m_inspectors)) FinalReleaseComObject(m_inspectors);
        }

        #endregion
    }
}
