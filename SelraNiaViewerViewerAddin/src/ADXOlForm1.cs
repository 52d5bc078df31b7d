/*
 * Defines the Outlook pane form that the forms manager in AddinModule creates by its class name
 * for the dashboard folder. Each new instance logs its creation, passes itself to
 * ABViewer.Modal.AddBrowser and holds a public EO web control. On a folder switch the form only
 * logs and calls ActiveExplorer.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using SelraNia.Viewer.Logic;

using Outlook = Microsoft.Office.Interop.Outlook;
using AddinExpress.OL;

namespace SelraNia.Viewer.ViewerAddin
{
    /// <summary>
    /// Add-in Express Outlook Form
    /// </summary>
    public partial class ADXOlForm1 : AddinExpress.OL.ADXOlForm
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Public, and created by its field initializer before the constructor body and
        /// InitializeComponent run.
        /// </summary>
        public EO.WinForm.WebControl webControl = new EO.WinForm.WebControl();

        public ADXOlForm1()
        {
            InitializeComponent();

            Log.Modal.Debug("ADXOlForm1");
            // Runs after InitializeComponent, so the form handed to ABViewer is already
            // initialized.
            ABViewer.Modal.AddBrowser(this);
        }

        private void ADXOlForm1_VisibleChanged(object sender, System.EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // gets the Outlook application
        public Outlook._Application OutlookApp { get { return (this.OutlookAppObj as Outlook._Application); } }

        private void ADXOlForm1_ADXFolderSwitch(object sender, AddinExpress.OL.ADXOlForm.ADXFolderSwitchEventArgs args)
        {
            Log.Modal.Debug("ADXOlForm1_ADXFolderSwitch");
            OutlookApp.ActiveExplorer();
        }

        private void ADXOlForm1_Activated(object sender, System.EventArgs e)
        {
        }
    }
}
