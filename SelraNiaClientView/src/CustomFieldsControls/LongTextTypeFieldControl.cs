/*
 * Custom field control for long text: a label plus a multiline edit box with an ellipsis button,
 * bound to the field row's StringValue. Text reaches the row in four ways: the binding, each key
 * release, the edit dialog and UpdateValues. The last three also set FieldDisplayString. DataBind
 * and UndoDataBind work as a pair, adding and then removing the binding and the KeyUp handler. The
 * control also offers itself for spell checking, and it can store the current box text as the
 * user's personal default.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using SelraNia.Client.Common.View;
using SelraNia.Client.Common.Spelling;
using SelraNia.Client.View.Dialogs;
using SelraNia.Client.View.Spelling;
using SelraNia.Common;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.Logic.Helpers;

namespace SelraNia.Client.View.CustomFieldsControls
{
	/// <summary>
	/// Summary description for LongTextTypeFieldControl.
	/// </summary>
	public class LongTextTypeFieldControl : BaseTypeFieldControl, ICDocBindable, ISpellCheckable, IComparable, ISpellCheck, Iinfluencable
    {
        #region Private Members
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        private Label label1;
        private Janus.Windows.GridEX.EditControls.EditBox editBox;

        #endregion

        #region Properties
        /// <summary>
        /// EditBoxText gets and sets the edit box's content, while Text below works on the label
        /// caption.
        /// </summary>
        public override string EditBoxText
        {
            get
            {
                return this.editBox.Text;
            }
            set
            {
                this.editBox.Text = value;
            }
        }
        /// <summary>
        /// The label turns bold only if m_Mandatory is already true when Text is set. Making the
        /// field mandatory afterwards does not restyle a caption that is already set.
        /// </summary>
        public override string Text
        {
            get
            {
                return this.label1.Text;
            }
            set
            {
                this.label1.Text = value;
                if (m_Mandatory)
                    this.label1.Font = new System.Drawing.Font(this.label1.Font, System.Drawing.FontStyle.Bold);
            }
        }
        /// <summary>
        /// Shows or hides only the edit box. The label and the control itself keep their
        /// visibility.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return this.editBox.Visible;
            }
            set
            {
                this.editBox.Visible = value;
            }
        }
        #endregion Properties
        /// <summary>
        /// Starts true, so the control takes part in spell checking until AllowSpellCheck is set to
        /// false.
        /// </summary>
        private bool allowSpellCheck = true;

        public LongTextTypeFieldControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        #region public methods
        public override void DataBind(long userID, SelraNia.Common.ClientDataSets.CDocDataSet data, SelraNia.Common.ClientDataSets.CTemplateDataset template)
        {
            base.DataBind(userID, data, template);
            // The binding has no formatting and no handlers, so UndoDataBind can clear it all
            // before the next DataBind.
            this.editBox.DataBindings.Add("Text", CustomFieldRow, "StringValue");
            this.janusSuperTip1.SetSuperTip(this.editBox, settings);
            this.janusSuperTip1.SetSuperTip(this.label1, settings);
            label1.Text = CustomFieldRow == null ? label1.Text : CustomFieldRow.FieldName + " :";
            // KeyUp copies the typed text into the row at once. The Text binding alone would write
            // it back only on validation.
            this.editBox.KeyUp += new KeyEventHandler(editBox_KeyUpEvent);
            SetDefaultControlSize(label1);
        }
        protected override void DefaultClick_Click(object sender, System.EventArgs e)
        {
            long templateId = 0;
            // With no bound row nothing is written to local storage.
            if (this.CustomFieldRow != null)
            {
                if ((DataSet != null) && (DataSet.PrimaryDoc != null))
                {
                    templateId = DataSet.PrimaryDoc.CustomTemplateID;
                }

                // The stored value is the box's current text, not the row's StringValue. The key
                // combines the field id, the template id and the user id.
                ClientProxy.Instance.LocalStorageAPI.Write(CustomCommandsHelper.GetPersonalDefaultValueKey(CustomFieldRow.FieldID, templateId, this.UserId), editBox.Text);
            }
        }
        public void UndoDataBind()
        {
            // Clearing every binding and detaching KeyUp undoes both steps of DataBind, so the
            // next DataBind starts with one binding and one handler.
            this.editBox.DataBindings.Clear();
            this.editBox.KeyUp -= new KeyEventHandler(editBox_KeyUpEvent);
        }
        #endregion public methods

        #region events eventHandlers
        private void editBox_ButtonClick(object sender, EventArgs e)
        {
            // The dialog starts from the box's current text and gets the label caption as its
            // second argument, for example "Notes :" after DataBind.
            TextEditDialog dialog = new TextEditDialog(editBox.Text, this.Text, true);
            DialogResult dr = dialog.ShowDialog();
            // Any result other than OK leaves both the box and the row unchanged.
            if (dr != DialogResult.OK)
                return;
            // Text from the dialog goes to the edit box and directly to the row, since KeyUp does
            // not fire here.
            editBox.Text = dialog.EditedText;
            // When no row is bound, only the box shows the edited text.
            if (CustomFieldRow != null)
            {
                CustomFieldRow.StringValue = this.editBox.Text;
                this.CustomFieldRow.FieldDisplayString = this.editBox.Text;
            }

        }
        private void editBox_KeyUpEvent(object sender, EventArgs e)
        {
            // Each key release copies the whole box text, so FieldDisplayString stays equal to
            // StringValue after every keystroke.
            CustomFieldRow.StringValue = this.editBox.Text;
            this.CustomFieldRow.FieldDisplayString = this.editBox.Text;
        }
        #endregion eventHandlers
        #region Interfaces
        public void UpdateValues(long userID, Dictionary<long, System.Collections.Generic.List<KeyValuePair<string, string>>> fieldsValues)
        {
            // Only the Value of the field's first pair is used, and its key is ignored. A missing
            // field id, a null list or an empty list leaves the row and the box as they were.
            if (fieldsValues.ContainsKey(FieldId) && fieldsValues[FieldId] != null && fieldsValues[FieldId].Count > 0)
            {
                // StringValue, the display string and the box are all set directly, because the
                // binding does not write the value into the row.
                this.CustomFieldRow.StringValue = fieldsValues[FieldId][0].Value;
                this.CustomFieldRow.FieldDisplayString = fieldsValues[FieldId][0].Value;
                this.editBox.Text = fieldsValues[FieldId][0].Value;
            }
        }
        #endregion
        #region ISpellCheckable
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<ISpellCheck> SpellCheckables
        {
            get
            {
                // A new list is built on each read. It holds this control only while spell
                // checking is allowed, and is empty otherwise.
                List<ISpellCheck> returnList = new List<ISpellCheck>();
                if (this.AllowSpellCheck)
                {
                    returnList.Add(this);
                }

                return returnList;
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AllowSpellCheck
        {
            get { return this.allowSpellCheck; }
            set { this.allowSpellCheck = value; }
        }
        #endregion

        #region ISpellCheck

        public SpellingResult CheckSpelling()
        {
            // The control itself is handed to the shared checker with the plain-text format, and
            // the checker's result is returned unchanged.
            return SpellingChecker.CheckSpelling(this, TextFormat.Plain);
        }
        #endregion ISpellCheck
        #region IComparable
        public int CompareTo(object obj)
        {
            // Always returns -1, so no two instances ever compare as equal and the ordering is
            // never consistent.
            return -1;
        }
        #endregion IComparable

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit dispose and only when it
            // exists. The base class is disposed in every case.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LongTextTypeFieldControl));
            this.label1 = new System.Windows.Forms.Label();
            this.editBox = new Janus.Windows.GridEX.EditControls.EditBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // editBox
            // 
            this.editBox.AccessibleDescription = null;
            this.editBox.AccessibleName = null;
            resources.ApplyResources(this.editBox, "editBox");
            this.editBox.BackgroundImage = null;
            this.editBox.ButtonStyle = Janus.Windows.GridEX.EditControls.EditButtonStyle.Ellipsis;
            this.editBox.Font = null;
            this.editBox.Image = null;
            this.editBox.Multiline = true;
            this.editBox.Name = "editBox";
            this.editBox.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            this.editBox.ButtonClick += new System.EventHandler(this.editBox_ButtonClick);
            // 
            // $this
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.editBox);
            this.Font = null;
            this.Name = "LongTextTypeFieldControl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Component Designer generated code
    }
}
