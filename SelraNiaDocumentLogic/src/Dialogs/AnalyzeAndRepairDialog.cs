using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.Document.Logic
{
    /// <summary>
    /// Lists the analyze and repair operations with the state of each, and offers Repair once an analysis
    /// has found something to repair.
    /// </summary>
    public class AnalyzeAndRepairDialog : Form
    {
        private readonly ListView _operations;
        private readonly Label _result;
        private readonly Button _btnRepair;
        private readonly Button _btnClose;

        /// <summary>
        /// Raised when the user clicks Repair.
        /// </summary>
        public event EventHandler RepairClick;

        public AnalyzeAndRepairDialog()
        {
            _operations = new ListView();
            _result = new Label();
            _btnRepair = new Button();
            _btnClose = new Button();

            _operations.Dock = DockStyle.Fill;
            _operations.View = View.Details;
            _operations.FullRowSelect = true;
            _operations.Columns.Add("Operation", 260);
            _operations.Columns.Add("State", 100);

            _result.Dock = DockStyle.Bottom;
            _result.Height = 24;

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Height = 34;
            _btnClose.Text = "Close";
            _btnClose.Click += (sender, e) => this.Close();
            _btnRepair.Text = "Repair";
            _btnRepair.Enabled = false;
            _btnRepair.Click += (sender, e) =>
            {
                if (RepairClick != null)
                {
                    RepairClick(this, e);
                }
            };
            buttons.Controls.Add(_btnClose);
            buttons.Controls.Add(_btnRepair);

            this.Controls.Add(_operations);
            this.Controls.Add(_result);
            this.Controls.Add(buttons);
            this.ClientSize = new Size(380, 260);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Analyze and Repair";
        }

        /// <summary>
        /// Lists the operations, one row per index.
        /// </summary>
        public void Init(Dictionary<int, string> operationNames)
        {
            _operations.Items.Clear();
            for (int i = 0; i < operationNames.Count; i++)
            {
                _operations.Items.Add(new ListViewItem(new string[] { operationNames[i], "Waiting" }));
            }
        }

        public void SetOperationAsRunning(int index)
        {
            SetState(index, "Running");
        }

        public void SetOperationAsSuccessful(int index)
        {
            SetState(index, "OK");
        }

        public void SetOperationAsFailed(int index)
        {
            SetState(index, "Failed");
        }

        public void SetAnalyzeFinishedWithSuccess()
        {
            SetResult("The document is fine.", false);
        }

        public void SetAnalyzeFinishedWithFailure()
        {
            SetResult("Problems were found. Click Repair to fix them.", true);
        }

        public void SetRepairFinishedWithSuccess()
        {
            SetResult("The document was repaired.", false);
        }

        public void SetRepairFinishedWithFailure()
        {
            SetResult("Some problems could not be repaired.", true);
        }

        private void SetState(int index, string state)
        {
            _operations.Items[index].SubItems[1].Text = state;
            _operations.Refresh();
        }

        private void SetResult(string text, bool canRepair)
        {
            _result.Text = text;
            _btnRepair.Enabled = canRepair;
        }
    }
}
