using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace SelraNia.Client.UI
{
    /// <summary>
    /// Names the product and the version of the client.
    /// </summary>
    public class AboutDialog : BaseOkCancelDialog
    {
        private Label lblProduct;

        public AboutDialog()
        {
            Assembly assembly = typeof(AboutDialog).Assembly;
            AssemblyProductAttribute product = (AssemblyProductAttribute)System.Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute));
            this.lblProduct = new Label();
            this.lblProduct.Dock = DockStyle.Fill;
            this.lblProduct.TextAlign = ContentAlignment.MiddleCenter;
            this.lblProduct.Name = "lblProduct";
            this.lblProduct.Text = (product == null ? "SelraNia" : product.Product) + "\r\nVersion " + assembly.GetName().Version;
            this.mainPanel.Controls.Add(this.lblProduct);
            this.ClientSize = new Size(300, 140);
            this.Name = "AboutDialog";
            this.Text = "About";
        }
    }
}
