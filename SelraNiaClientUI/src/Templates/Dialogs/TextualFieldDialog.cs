/*
 * Extends the field dialog with a text default-value editor and a numerator option. Checking the
 * box adds the [NUMERATOR] token to the default text, enables the options button and creates
 * default NumeratorOptions if none exist. The button lists the template's lookup fields, opens
 * NumeratorOptionsDialog on the current options and keeps its result only on OK. FieldRow must be
 * set before either handler runs, since both read FieldRow.FieldID.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SelraNia.Client.UI.Templates.UserControls;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Entities;

// ReSharper disable once CheckNamespace

namespace SelraNia.Client.UI.Templates.Dialogs
{
    public class TextualFieldDialog : FieldDialog
    {
        #region Fields
        private System.ComponentModel.IContainer components;
        private GroupBox groupBox4;
        private CheckBox checkBox1;
        private Button button1;
        private FieldText fieldText1;
        #endregion

        #region Constructor
        public TextualFieldDialog()
        {
            InitializeComponent();
            AddTooltipToNumeratorButton();
        }
        #endregion

        #region Private Functions
        private void AddTooltipToNumeratorButton()
        {
            var toolTip1 = new ToolTip();
            toolTip1.AutoPopDelay = 5000;
            toolTip1.InitialDelay = 1000;
            toolTip1.ReshowDelay = 500;

            System.ComponentModel.ComponentResourceManager lResources =
                new System.ComponentModel.ComponentResourceManager(typeof(NumeratorOptionsDialog));

            // The tooltip text is NumeratorOptionsDialog's own "$this.Text" resource, so it
            // matches that dialog's title rather than anything in this dialog's resources.
            toolTip1.SetToolTip(this.button1, ((string)(lResources.GetObject("$this.Text"))));
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(TextualFieldDialog));
            this.fieldText1 = new FieldText();
            this.groupBox4 = new GroupBox();
            this.button1 = new Button();
            this.checkBox1 = new CheckBox();
            this.groupBox3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            resources.ApplyResources(this.groupBox1, "groupBox1");
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox3.Controls.Add(this.fieldText1);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            resources.ApplyResources(this.panel1, "panel1");
            resources.ApplyResources(this.txtDescription, "txtDescription");
            this.mainPanel.Controls.Add(this.groupBox4);
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.Controls.SetChildIndex(this.groupBox1, 0);
            this.mainPanel.Controls.SetChildIndex(this.groupBox2, 0);
            this.mainPanel.Controls.SetChildIndex(this.groupBox3, 0);
            this.mainPanel.Controls.SetChildIndex(this.txtDescription, 0);
            this.mainPanel.Controls.SetChildIndex(this.groupBox4, 0);
            this.fieldText1.AllowEdit = true;
            resources.ApplyResources(this.fieldText1, "fieldText1");
            this.fieldText1.Name = "fieldText1";
            this.groupBox4.Controls.Add(this.button1);
            this.groupBox4.Controls.Add(this.checkBox1);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new EventHandler(this.checkBox1_CheckedChanged);
            resources.ApplyResources(this, "$this");
            this.IsKeyFieldVisible = true;
            this.Name = "TextualFieldDialog";
            this.ShowBottomPanel = true;
            this.ShowDelegateBar = true;
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.mainPanel.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
        #region Public Properties

        [System.ComponentModel.Browsable(false)]
        public override bool AllowEdit
        {
            // Setter-only override that keeps the embedded text editor's edit state in step with
            // the base dialog.
            set
            {
                base.AllowEdit = value;
                this.fieldText1.AllowEdit = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string DefaultValue
        {
            get { return this.fieldText1.DefaultText; }
            set { this.fieldText1.DefaultText = value; }

        }

        [System.ComponentModel.Browsable(false)]
        public SelraNia.Common.Entities.NumeratorOptions NumeratorOptions
        {
            get;
            set;
        }
        [System.ComponentModel.Browsable(false)]
        public bool IsNumerator
        {

            get { return this.checkBox1.Checked; }
            // Setting true from code raises CheckedChanged when the value changes, so it also
            // appends the token and may create default options.
            set { this.checkBox1.Checked = value; }
        }
        #endregion

        #region Overrides
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (this.checkBox1.Checked)
            {
                string defaultValue = this.fieldText1.DefaultText;
                // The check stops duplicates when the box is toggled repeatedly. For example,
                // "INV-" becomes "INV-[NUMERATOR]" and stays that way on a second check.
                // Unchecking only disables the button and leaves the token in the text.
                if (!defaultValue.Contains("[NUMERATOR]"))
                {

                    this.fieldText1.DefaultText = defaultValue + "[NUMERATOR]";
                }

                button1.Enabled = true;

                // Options that already exist are kept, and defaults are built only the first time.
                if (NumeratorOptions == null)
                {
                    NumeratorOptions = new global::SelraNia.Common.Entities.NumeratorOptions
                    {
                        FieldID = this.FieldRow.FieldID,
                        CharNum = "",
                        StartIndex = 1,
                        ResetCondition = "None",
                        LookupID = 0


                    };

                }

            }
            else
            {
                button1.Enabled = false;
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // The leading (0, "") entry pairs with the LookupID of 0 in the default options.
            List<KeyValuePair<long, String>> autonumeratorFields =
                new List<KeyValuePair<long, string>>() { new KeyValuePair<long, string>(0, "") };
            CTemplateDataset.FieldsDataTable fields = FieldRow.Template.Fields;
            for (int i = 0; i < fields.Count; i++)
            {
                CTemplateDataset.FieldsRow field = fields[i];
                // Only fields whose data type is LOOKUP are offered; this field itself is included
                // if it is one.
                if (field.DataType == (int)SelraNia.Common.Types.FieldDataTypeEnum.LOOKUP)
                {
                    autonumeratorFields.Add(new KeyValuePair<long, string>(field.FieldID, field.Name));
                }
            }
            NumeratorOptionsDialog dial = new NumeratorOptionsDialog(FieldRow.FieldID, autonumeratorFields);
            // The same defaults as the checkbox handler, so the dialog always receives a non-null
            // options object.
            if (NumeratorOptions == null)
            {
                NumeratorOptions = new global::SelraNia.Common.Entities.NumeratorOptions
                {
                    FieldID = this.FieldRow.FieldID,
                    CharNum = "",
                    StartIndex = 1,
                    ResetCondition = "None",
                    LookupID = 0

                };
            }
            dial.NumeratorOptions = NumeratorOptions;


            // On any result other than OK, the property keeps the reference it held before.
            if (dial.ShowDialog() == DialogResult.OK)
            {
                NumeratorOptions = dial.NumeratorOptions;
            }
        }
    }
}
