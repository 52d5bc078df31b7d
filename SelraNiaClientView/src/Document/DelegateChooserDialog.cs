using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SelraNia.Client.View.Document
{
    /// <summary>
    /// Lets the user choose the user (himself or one he is a delegate of) to work as. Datasource
    /// maps each user ID to its display text ("name,email"); SelectedDelegate is the chosen ID.
    /// </summary>
    public class DelegateChooserDialog : Form
    {
        private readonly ListBox listDelegates = new ListBox();
        private Dictionary<long, string> m_datasource = new Dictionary<long, string>();
        private long m_selectedDelegate;

        public DelegateChooserDialog()
        {
            Text = Shared.Resources.Captions.SelraNia;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new System.Drawing.Size(320, 220);

            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 150, Top = 185, Width = 75 };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 235, Top = 185, Width = 75 };
            listDelegates.SetBounds(10, 10, 300, 165);
            listDelegates.DoubleClick += delegate { if (listDelegates.SelectedItem != null) DialogResult = DialogResult.OK; };
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { listDelegates, btnOK, btnCancel });
        }

        public Dictionary<long, string> Datasource
        {
            get { return m_datasource; }
            set
            {
                m_datasource = value ?? new Dictionary<long, string>();
                listDelegates.DisplayMember = "Value";
                listDelegates.ValueMember = "Key";
                listDelegates.DataSource = m_datasource.ToList();
                SelectedDelegate = m_selectedDelegate;
            }
        }

        public long SelectedDelegate
        {
            get
            {
                return listDelegates.SelectedItem != null ? ((KeyValuePair<long, string>)listDelegates.SelectedItem).Key : m_selectedDelegate;
            }
            set
            {
                m_selectedDelegate = value;
                int index = m_datasource.Keys.ToList().IndexOf(value);
                if (index >= 0 && index < listDelegates.Items.Count)
                {
                    listDelegates.SelectedIndex = index;
                }
            }
        }
    }
}
