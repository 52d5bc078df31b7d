using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.Client.UI.CommonControls
{
    /// <summary>
    /// Shows the names of the items chosen from a key/value table in a read-only box; its button
    /// opens a MultiListSelect dialog to change the choice. The choice is given and read as keys.
    /// </summary>
    public class MultiListDisplay : UserControl
    {
        private TextBox txtDisplay;
        private Button btnSelect;
        private DataTable m_table;
        private DataColumn m_keyColumn;
        private DataColumn m_valueColumn;
        private bool m_allowSort;
        private string m_title = string.Empty;
        private readonly List<long> m_selectedKeys = new List<long>();

        /// <summary>
        /// Raised when the user changed the choice in the selection dialog.
        /// </summary>
        public event EventHandler SelectedValuesChanged;

        public MultiListDisplay()
        {
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// Caption of the selection dialog.
        /// </summary>
        [Localizable(true)]
        public string Title
        {
            get { return m_title; }
            set { m_title = value ?? string.Empty; }
        }

        /// <summary>
        /// The text shown. Once a table is bound it always shows the names of the chosen items and
        /// a value written from outside is not kept.
        /// </summary>
        public string DisplayText
        {
            get { return txtDisplay.Text; }
            set
            {
                if (m_table == null)
                    txtDisplay.Text = value ?? string.Empty;
            }
        }

        /// <summary>
        /// The chosen keys in their order, comma separated ("3,7"); empty when nothing is chosen.
        /// </summary>
        [Browsable(false)]
        public string SelectedKeysCSV
        {
            get { return string.Join(",", m_selectedKeys.ConvertAll(k => k.ToString()).ToArray()); }
        }

        /// <summary>
        /// The names of the chosen items, comma separated; empty when nothing is chosen.
        /// </summary>
        [Browsable(false)]
        public string SelectedValuesCSV
        {
            get { return string.Join(", ", GetSelectedValues().ToArray()); }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Sets the table to choose from (keyColumn/valueColumn belong to it) and the chosen keys.
        /// </summary>
        public void Bind(DataTable table, DataColumn keyColumn, DataColumn valueColumn, long[] selectedKeys, bool allowSort)
        {
            m_table = table;
            m_keyColumn = keyColumn;
            m_valueColumn = valueColumn;
            m_allowSort = allowSort;
            SetSelectedKeys(selectedKeys);
        }

        /// <summary>
        /// Replaces the chosen keys; null clears the choice. SelectedValuesChanged is not raised.
        /// </summary>
        public void SetSelectedKeys(long[] selectedKeys)
        {
            m_selectedKeys.Clear();
            if (selectedKeys != null)
                m_selectedKeys.AddRange(selectedKeys);
            txtDisplay.Text = SelectedValuesCSV;
        }

        #endregion

        #region Private methods

        private List<string> GetSelectedValues()
        {
            List<string> values = new List<string>();
            if (m_table == null)
                return values;

            foreach (long key in m_selectedKeys)
            {
                foreach (DataRow row in m_table.Rows)
                {
                    if (row.RowState != DataRowState.Deleted && !row.IsNull(m_keyColumn.ColumnName)
                        && Convert.ToInt64(row[m_keyColumn.ColumnName]) == key)
                    {
                        values.Add(Convert.ToString(row[m_valueColumn.ColumnName]));
                        break;
                    }
                }
            }
            return values;
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            if (m_table == null)
                return;

            Dictionary<long, string> selected = new Dictionary<long, string>();
            foreach (long key in m_selectedKeys)
                selected[key] = string.Empty;

            using (MultiListSelect dialog = new MultiListSelect(m_table, m_keyColumn, m_valueColumn, selected, m_allowSort, this.Enabled))
            {
                dialog.Text = m_title;
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;

                SetSelectedKeys(new List<long>(dialog.SelectedItems.Keys).ToArray());
            }

            if (SelectedValuesChanged != null)
                SelectedValuesChanged(this, EventArgs.Empty);
        }

        private void InitializeComponent()
        {
            this.txtDisplay = new TextBox();
            this.btnSelect = new Button();
            this.SuspendLayout();
            // 
            // txtDisplay
            // 
            this.txtDisplay.Dock = DockStyle.Fill;
            this.txtDisplay.Name = "txtDisplay";
            this.txtDisplay.ReadOnly = true;
            this.txtDisplay.TabIndex = 0;
            // 
            // btnSelect
            // 
            this.btnSelect.Dock = DockStyle.Right;
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new Size(26, 21);
            this.btnSelect.TabIndex = 1;
            this.btnSelect.Text = "...";
            this.btnSelect.Click += new EventHandler(this.btnSelect_Click);
            // 
            // MultiListDisplay
            // 
            this.Controls.Add(this.txtDisplay);
            this.Controls.Add(this.btnSelect);
            this.Name = "MultiListDisplay";
            this.Size = new Size(200, 21);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
