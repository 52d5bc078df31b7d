using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace SelraNia.Client.UI.Templates.Dialogs
{
    /// <summary>
    /// Dialog for a number field: the field's common settings and the number a new item starts
    /// with, which may be left empty.
    /// </summary>
    public class NumericFieldDialog : FieldDialog
    {
        private TextBox txtDefault;

        public NumericFieldDialog()
            : base()
        {
            this.txtDefault = new TextBox();
            this.txtDefault.Location = new Point(12, 20);
            this.txtDefault.Size = new Size(120, 20);
            this.txtDefault.Name = "txtDefault";
            this.txtDefault.TextChanged += (s, e) => this.OKButtonEnabled = IsNull || IsNumber;
            this.groupBox3.Controls.Add(this.txtDefault);
            this.Name = "NumericFieldDialog";
        }

        /// <summary>
        /// True when no default number is given.
        /// </summary>
        public bool IsNull
        {
            get { return this.txtDefault.Text.Trim().Length == 0; }
        }

        /// <summary>
        /// The default number; 0 when none (or no number) is given.
        /// </summary>
        public double DefaultValue
        {
            get
            {
                double value;
                return double.TryParse(this.txtDefault.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value) ? value : 0;
            }
            set { this.txtDefault.Text = value.ToString(CultureInfo.CurrentCulture); }
        }

        private bool IsNumber
        {
            get
            {
                double value;
                return double.TryParse(this.txtDefault.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value);
            }
        }
    }
}
