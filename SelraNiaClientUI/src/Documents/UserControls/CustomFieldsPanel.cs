using System.Windows.Forms;

namespace SelraNia.Client.UI.Documents.UserControls
{
    /// <summary>
    /// The custom fields tab of a document form: the template's fields, each with its label, laid
    /// out by BaseDocPanel.AddTemplateFields in a two-column table.
    /// </summary>
    public class CustomFieldsPanel : BaseDocPanel
    {
        public CustomFieldsPanel()
        {
            this.tableLayoutPanel = new TableLayoutPanel();
            this.tableLayoutPanel.AutoScroll = true;
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35F));
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 65F));
            this.tableLayoutPanel.Dock = DockStyle.Fill;
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "CustomFieldsPanel";
        }
    }
}
