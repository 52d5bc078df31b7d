using System;
using System.Windows.Forms;

namespace SelraNia.Document.Logic.DebugInfo
{
    /// <summary>
    /// The client's About dialog with a Debug info button, which hands over to the add-in's debug
    /// information (<see cref="DebugInfoDialog"/>).
    /// </summary>
    public class AboutDialog : SelraNia.Client.UI.AboutDialog
    {
        private readonly Button btnDebugInfo;
        private bool debugInfoButtonVisible;

        /// <summary>
        /// Raised when the user clicks Debug info.
        /// </summary>
        public event EventHandler DebugInfoClicked;

        public AboutDialog()
        {
            this.btnDebugInfo = new Button();
            this.btnDebugInfo.Dock = DockStyle.Bottom;
            this.btnDebugInfo.Name = "btnDebugInfo";
            this.btnDebugInfo.Text = "Debug info";
            this.btnDebugInfo.Visible = false;
            this.btnDebugInfo.Click += (sender, e) =>
            {
                if (this.DebugInfoClicked != null)
                {
                    this.DebugInfoClicked(this, e);
                }
            };
            this.mainPanel.Controls.Add(this.btnDebugInfo);
        }

        /// <summary>
        /// Shows or hides the Debug info button.
        /// </summary>
        public bool DebugInfoButtonVisible
        {
            get { return this.debugInfoButtonVisible; }
            set
            {
                this.debugInfoButtonVisible = value;
                this.btnDebugInfo.Visible = value;
            }
        }
    }
}
