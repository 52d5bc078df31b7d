using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using SelraNia.Client.Common.Interfaces;
using SelraNia.Client.UI.Utils;
using AbMessages = SelraNia.Shared.Resources.Messages;

namespace SelraNia.Client.UI.Help
{
    /// <summary>
    /// A custom help provider. Call <code>AddControl</code> to
    /// add a help interface to a control. 
    /// </summary>
    /// <remarks>
    /// This class is thread-safe.
    /// </remarks>
    public class ABHelpProvider : Component
    {
        private System.ComponentModel.IContainer components;

        public ABHelpProvider()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registers with the container so the provider is disposed along with it; a null container
        /// throws before initialization.
        /// </summary>
        public ABHelpProvider(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        /// <summary>
        /// Each call adds another handler, so adding the same control twice shows help twice per
        /// request.
        /// </summary>
        public void AddControl(Control ctl)
        {
            AttachHelpEvent(ctl);
        }

        /// <summary>
        /// Attaches the <code>HelpRequested</code> event to the given control.
        /// </summary>
        private void AttachHelpEvent(Control ctl)
        {
            ctl.HelpRequested += OnHelpRequested;
        }

        /// <summary>
        /// Handles the <code>Control.HelpRequested</code> event.
        /// </summary>
        private void OnHelpRequested(object sender, HelpEventArgs args)
        {
            try
            {
                ShowHelp((Control) sender);
            }
            catch (Exception exception)
            {
                // Errors are reported to the user here instead of escaping the event handler.
                UIExceptionHandler.HandleException(exception, AbMessages.Errors.CannotShowHelp);
            }
        }

        /// <summary>
        /// Displays the default help page.
        /// This method is thread-safe.
        /// </summary>
        public static void ShowDefaultHelpPage()
        {
            ShowHelp(null);
        }

        /// <summary>
        /// Displays help for a given control.
        /// This method is thread-safe.
        /// </summary>
        /// <param name="ctl">The control to display help for. May be null to display the default help page.</param>
        private static void ShowHelp(Control ctl)
        {
            string name = null;
            string mode = null;
            string location = null;

            // A null control leaves all three keys null, which selects the default page without a
            // query.
            if (ctl != null)
            {
                name = ctl.Name;

                var logicalModes = ctl as ILogicalModes;
                if (logicalModes != null) mode = logicalModes.GetModeName();

                var containerControl = ctl as IContainerControl;
                // The focused child's name becomes the location, so fields on one screen can map
                // to different pages.
                if (containerControl != null && containerControl.ActiveControl != null) location = containerControl.ActiveControl.Name;
            }

            string url = GetHelpURL(name, mode, location);

            if (!string.IsNullOrEmpty(url))
            {
                try
                {
                    // Process.Start with a URL opens it with the shell's registered handler.
                    System.Diagnostics.Process.Start(url);
                }
                catch (Exception exception)
                {
                    string msg = String.Format("Error while trying to start a process for showing help. The URL was \"{0}\".", url);
                    // Rethrown with the URL so the reported error names the page that failed to
                    // open.
                    throw new ApplicationException(msg, exception);
                }
            }
        }

        private static string GetHelpURL(string name, string mode, string location)
        {
            return HelpConfiguration.Instance.GetHelpURL(name, mode, location);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
        }
    }
}
