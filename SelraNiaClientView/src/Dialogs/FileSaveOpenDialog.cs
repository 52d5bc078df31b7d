using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.Client.View.Dialogs
{
    /// <summary>
    /// The user's answer to the open-or-save question.
    /// </summary>
    public enum FileDialogResult
    {
        Cancel,
        Open,
        Edit,
        Save
    }

    /// <summary>
    /// Asks whether an attachment is opened, edited or saved.
    /// </summary>
    public class FileSaveOpenDialog : Form
    {
        private FileDialogResult m_result = FileDialogResult.Cancel;

        private FileSaveOpenDialog(string fileName, string ownerName, bool canEdit)
        {
            Text = "Attachment";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(380, 110);

            var question = new Label { Location = new Point(12, 12), Size = new Size(356, 48), Text = string.Format("Do you want to open or save \"{0}\" attached by {1}?", fileName, ownerName) };
            Controls.Add(question);

            int left = 380 - 12;
            foreach (var choice in new[] { FileDialogResult.Cancel, FileDialogResult.Save, FileDialogResult.Edit, FileDialogResult.Open })
            {
                if (choice == FileDialogResult.Edit && !canEdit)
                {
                    continue;
                }
                left -= 84;
                var result = choice;
                var button = new Button { Text = choice.ToString(), Location = new Point(left, 72), Size = new Size(78, 25) };
                button.Click += delegate { m_result = result; Close(); };
                Controls.Add(button);
                if (choice == FileDialogResult.Cancel)
                {
                    CancelButton = button;
                }
            }
        }

        /// <summary>
        /// Closing the question without a choice gives Cancel.
        /// </summary>
        public static FileDialogResult PromptUser(string fileName, string ownerName, IWin32Window owner, bool canEdit)
        {
            using (var dialog = new FileSaveOpenDialog(fileName, ownerName, canEdit))
            {
                dialog.ShowDialog(owner);
                return dialog.m_result;
            }
        }
    }
}
