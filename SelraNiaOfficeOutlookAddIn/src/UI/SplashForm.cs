/*
 * Shows a borderless, centred splash window with a version label and closes it after a delay.
 * DelayedClose sets a WinForms timer's interval and starts it. The first tick stops the timer, so
 * it fires only once, and closes the form, logging any failure at debug level instead of throwing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Office.OutlookAddIn.Managers;
using Microsoft.Win32;

namespace SelraNia.Office.OutlookAddIn.UI
{
    public class SplashForm : Form
    {
        private readonly Timer _closeTimer;
        private IContainer components;
        private Label versionLabel;

        public SplashForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            _closeTimer = new Timer();
            _closeTimer.Tick += CloseTimer_Tick;
        }

        public void DelayedClose(int time)
        {
            // Interval is in milliseconds and must be at least 1, or the timer throws
            // ArgumentOutOfRangeException.
            _closeTimer.Interval = time;

            _closeTimer.Start();
        }

        private void CloseTimer_Tick(object sender, EventArgs e)
        {
            _closeTimer.Stop();

            try
            {
                // Close can throw if the form has already been closed or disposed; the error is
                // only logged.
                Close();
            }
            catch (Exception ex)
            {
                Log.ClientLog.Debug("Error while trying to close the splash screen (might be already closed) " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.versionLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.versionLabel.BackColor = System.Drawing.Color.Transparent;
            this.versionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.versionLabel.ForeColor = System.Drawing.Color.White;
            this.versionLabel.Location = new System.Drawing.Point(261, 203);
            this.versionLabel.Name = "versionLabel";
            this.versionLabel.Size = new System.Drawing.Size(120, 34);
            this.versionLabel.TabIndex = 0;
            this.versionLabel.Text = "V8.3";
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(399, 297);
            this.ControlBox = false;
            this.Controls.Add(this.versionLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SplashForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }

        #endregion
    }
}
