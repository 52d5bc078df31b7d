using System;
using System.Windows.Forms;
using Janus.Windows.EditControls;

namespace SelraNia.Client.View.CustomFieldsControls
{
    /// <summary>
    /// Lets a drop-down list be searched by typing: keys typed within a second of each other
    /// build a prefix, and the first item whose text starts with it is selected.
    /// </summary>
    public static class ComboBoxTypeaheadExtension
    {
        private static readonly TimeSpan TypingPause = TimeSpan.FromSeconds(1);

        public static void Extend(UIComboBox comboBox)
        {
            string prefix = string.Empty;
            DateTime lastKey = DateTime.MinValue;

            comboBox.KeyPress += delegate(object sender, KeyPressEventArgs e)
            {
                if (char.IsControl(e.KeyChar))
                {
                    return;
                }
                DateTime now = DateTime.Now;
                prefix = (now - lastKey > TypingPause ? string.Empty : prefix) + e.KeyChar;
                lastKey = now;

                for (int i = 0; i < comboBox.Items.Count; i++)
                {
                    string text = comboBox.Items[i].Text;
                    if (text != null && text.StartsWith(prefix, StringComparison.CurrentCultureIgnoreCase))
                    {
                        comboBox.SelectedIndex = i;
                        break;
                    }
                }
                e.Handled = true;
            };
        }
    }
}
