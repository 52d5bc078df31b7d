using System.Data;
using System.Windows.Forms;
using SelraNia.Client.Common.Utils;

namespace SelraNia.Office.OutlookAddIn.UI
{
	/// <summary>
	/// Support window that shows the data set cached for a SelraNia mail item, one tab per table,
	/// and saves it as XML.
	/// </summary>
	public class CachedItemDataSetViewer : Form
	{
		private readonly TabControl _tables;
		private DataSet _currDataSet;

		public CachedItemDataSetViewer()
		{
			Text = "Cached item data set";
			Width = 800;
			Height = 600;

			_tables = new TabControl { Dock = DockStyle.Fill };
			Button save = new Button { Text = "Save as XML", Dock = DockStyle.Bottom };
			save.Click += (sender, e) => TraceHelper.SaveDataSetToXML(_currDataSet);

			Controls.Add(_tables);
			Controls.Add(save);
		}

		/// <summary>
		/// The data set shown; null shows an empty window.
		/// </summary>
		public DataSet CurrDataSet
		{
			get { return _currDataSet; }
			set
			{
				_currDataSet = value;
				_tables.TabPages.Clear();
				if (value == null)
				{
					return;
				}

				foreach (DataTable table in value.Tables)
				{
					TabPage page = new TabPage(table.TableName + " (" + table.Rows.Count + ")");
					page.Controls.Add(new DataGridView { Dock = DockStyle.Fill, DataSource = table, ReadOnly = true });
					_tables.TabPages.Add(page);
				}
			}
		}
	}
}
