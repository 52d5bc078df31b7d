using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.Document.Logic
{
    /// <summary>
    /// Asks for the ID of an existing item to add to the document.
    /// </summary>
    public class AddExistingActionDialog : Form
    {
        private readonly TextBox m_txtItemId;

        public AddExistingActionDialog()
        {
            Text = "Add Existing Item";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(280, 80);

            m_txtItemId = new TextBox { Location = new Point(70, 12), Size = new Size(198, 21) };
            var ok = new Button { Text = "OK", Location = new Point(112, ClientSize.Height - 34), Size = new Size(75, 25) };
            ok.Click += new EventHandler(btnOK_Click);
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(193, ClientSize.Height - 34), Size = new Size(75, 25) };
            Controls.Add(new Label { Text = "Item ID:", Location = new Point(12, 15), AutoSize = true });
            Controls.AddRange(new Control[] { m_txtItemId, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// The ID of the item to add.
        /// </summary>
        public long ItemId { get; private set; }

        /// <summary>
        /// Only a positive number closes the dialog with OK.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            long itemId;
            if (long.TryParse(m_txtItemId.Text.Trim(), out itemId) && itemId > 0)
            {
                ItemId = itemId;
                DialogResult = DialogResult.OK;
            }
        }
    }
}
