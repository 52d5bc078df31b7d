using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SelraNia.Client.View.Dialogs
{
    /// <summary>
    /// Picks any number of a multi-lookup field's values, those already chosen being ticked.
    /// </summary>
    public class MultiLookupDialog : Form
    {
        private readonly CheckedListBox m_values;
        private readonly List<KeyValuePair<long, string>> m_lookupValues;

        public MultiLookupDialog(List<KeyValuePair<long, string>> lookupValues, List<long> selectedValues)
        {
            m_lookupValues = lookupValues;

            Text = "Select values";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(280, 260);

            m_values = new CheckedListBox { Location = new Point(12, 12), Size = new Size(256, 200), CheckOnClick = true };
            foreach (KeyValuePair<long, string> value in lookupValues)
            {
                m_values.Items.Add(value.Value, selectedValues.Contains(value.Key));
            }

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(112, 225), Size = new Size(75, 25) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(193, 225), Size = new Size(75, 25) };
            Controls.AddRange(new Control[] { m_values, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// The IDs of the ticked values, in the list's order.
        /// </summary>
        public List<long> SelectedValuesChoosen
        {
            get { return m_values.CheckedIndices.Cast<int>().Select(i => m_lookupValues[i].Key).ToList(); }
        }
    }
}
