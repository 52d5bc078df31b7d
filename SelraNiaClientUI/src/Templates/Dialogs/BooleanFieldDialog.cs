using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.Client.UI.Templates.Dialogs
{
    /// <summary>
    /// Dialog for a yes/no field: the field's common settings and whether it starts checked.
    /// </summary>
    public class BooleanFieldDialog : FieldDialog
    {
        private CheckBox chkDefault;

        public BooleanFieldDialog()
            : base()
        {
            this.chkDefault = new CheckBox();
            this.chkDefault.Location = new Point(12, 20);
            this.chkDefault.AutoSize = true;
            this.chkDefault.Name = "chkDefault";
            this.chkDefault.Text = "Checked by default";
            this.groupBox3.Controls.Add(this.chkDefault);
            this.Name = "BooleanFieldDialog";
        }

        /// <summary>
        /// The value a new item starts with.
        /// </summary>
        public bool DefaultValue
        {
            get { return this.chkDefault.Checked; }
            set { this.chkDefault.Checked = value; }
        }
    }
}
