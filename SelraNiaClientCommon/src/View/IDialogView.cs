using System.Windows.Forms;

namespace SelraNia.Client.Common.View
{
    /// <summary>
    /// Represents the dialog view.
    /// </summary>
    public interface IDialogView
    {
        /// <summary>
        /// Both overloads mirror Form.ShowDialog, one without an owner and one with.
        /// </summary>
        DialogResult ShowDialog();
        DialogResult ShowDialog(IWin32Window owner);
    }
}
