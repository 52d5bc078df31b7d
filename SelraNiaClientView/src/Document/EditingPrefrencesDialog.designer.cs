using System.ComponentModel;
using System.Windows.Forms;
using SelraNia.Client.Common.View;
using Janus.Windows.EditControls;

namespace SelraNia.Client.View.Document
{
    public partial class EditingPrefrencesDialog : BaseDocumentForm, IEditingPrefrencesDialog
    {
        private IContainer components;

        private PrefrencesPanelControl prefrencesPanelControl1;

        private GroupHeaderControl groupHeaderControl2;

        private GroupHeaderControl groupHeaderControl1;

        private PictureBox pictureHorizontal;

        private UIRadioButton radioHorizontal;

        private PictureBox pictureVertical;

        private UIRadioButton radioVertical;

        private UIComboBox cbFormat;

        private Label label2;

        private UICheckBox cbScratchPad;

        private UICheckBox cbShowCustomFields;

        private UIButton btnApply;

        private UIButton btnOK;

        private UIButton btnCancel;

        private UICheckBox cbValidateItemOnSave;
    }
}
