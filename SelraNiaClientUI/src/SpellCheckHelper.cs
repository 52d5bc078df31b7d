/*
 * Shows the localized spell-check-complete text in an OK-only information box with an empty
 * caption.
 */
using Microsoft.Office.Interop.Word;
using SelraNia.Client.UI.MessageBoxExLib;
using Shared = SelraNia.Shared.Resources;

using Word = Microsoft.Office.Interop.Word;
namespace SelraNia.Client.UI
{
    internal class SpellCheckHelper
    {


        public static void DisplaySpellCheckComplete()
        {
            LocalizedMessageBox.Show(Shared.Resources.Captions.SpellCheckComplete, string.Empty, MessageBoxExButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
        }


    }
}
