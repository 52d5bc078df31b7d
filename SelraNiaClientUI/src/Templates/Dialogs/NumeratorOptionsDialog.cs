/*
 * Shows a modal form for editing a numerator field's options: character count, start index, reset
 * condition and lookup field. The caller passes the field ID and the lookup fields. It may set
 * NumeratorOptions to prefill the controls, then calls ShowDialog on this type. On OK,
 * button1_Click turns combo positions back into reset-condition text and a lookup field ID, and
 * stores a new NumeratorOptions in the property for the caller to read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Common.Entities;
using SelraNia.Shared.Resources.Messages;

namespace SelraNia.Client.UI.Templates.Dialogs {
    public class NumeratorOptionsDialog : Form {
        /// <summary>
        /// Maps comboBox1 positions to reset-condition text. The keys must follow the order of the
        /// five resource items that InitializeComponent loads into comboBox1, and
        /// ResetConditionReverseDic must hold the same pairs reversed.
        /// </summary>
        private Dictionary<int, string> ResetConditionDic = new
            Dictionary<int, string> {
                {0, "None"},
                {1, "Year"},
                {2,"Month"},
                {3,"Day"},
                {4,"Hour"}
            };
        //reverse dictionary from option text to option enum int.
        private Dictionary<string, int> ResetConditionReverseDic = new
            Dictionary<string, int> {
                {"None", 0},
                {"Year", 1},
                {"Month", 2},
                {"Day", 3},
                {"Hour", 4}
            };

        public NumeratorOptions NumeratorOptions { get; set; }
        private long FieldID;
        /// <summary>
        /// Maps each comboBox2 position to a lookup field ID and is filled by initLookupComboBox.
        /// </summary>
        private Dictionary<int, long> LookupIDsDic = new Dictionary<int, long>();

        private System.ComponentModel.IContainer components;
        private Label label1;
        private Label label2;
        private Label label3;
        private Button button1;
        private Button button2;
        private TextBox textBox1;
        private TextBox textBox2;
        private Label label4;
        private ComboBox comboBox1;
        private ComboBox comboBox2;


        /// <summary>
        /// Constructor for NumeratorOption dialog, Enabling the user to configure numerator options.
        /// </summary>
        /// <param name="fieldID">current numerator field ID</param>
        /// <param name="lookupFields">conditional lookup fields</param>
        public NumeratorOptionsDialog(long fieldID, List<KeyValuePair<long, string>> lookupFields) {
            InitializeComponent();
            FieldID = fieldID;
            this.DialogResult = DialogResult.Cancel;
            initLookupComboBox(lookupFields);
        }

        /// <summary>
        /// Declared with new, so a call through a Form-typed reference runs Form.ShowDialog and
        /// skips this prefill. A ResetCondition outside the five known texts makes the reverse
        /// lookup throw KeyNotFoundException.
        /// </summary>
        public new virtual DialogResult ShowDialog() {
            if (NumeratorOptions != null) {
                 textBox1.Text = this.NumeratorOptions.CharNum;
                textBox2.Text = this.NumeratorOptions.StartIndex.ToString();
                 comboBox1.SelectedIndex = 
                    this.ResetConditionReverseDic[NumeratorOptions.ResetCondition];

                // If no lookup ID matches, pos stays 0 and the first lookup field is preselected.
                // For example, map {0:17, 1:42} with LookupID 42 gives position 1.
                int pos = 0;
                var keys = LookupIDsDic.Keys.ToList(); // keys in relevant position
                for(int i = 0; i < keys.Count; i++) {
                    if(LookupIDsDic[keys[i]] == NumeratorOptions.LookupID) {
                        pos = i;
                        break;
                    }
                }
                if (comboBox2.Items.Count > 0) {
                    comboBox2.SelectedIndex = pos;
                }
            }
            return base.ShowDialog();
        }

        /// <summary>
        /// init the lookup ComboBox, preparing the dictionary that helps us to find the field Id for relevant name.
        /// </summary>
        /// <param name="lookupFields"></param>
        private void initLookupComboBox(List<KeyValuePair<long, string>> lookupFields) {
            // For example, [(17,"A"), (42,"B")] adds items "A" and "B" and map entries {0:17,
            // 1:42}, so selecting "B" yields 42.
            for (int i = 0; i < lookupFields.Count; i++) {
                var item = lookupFields[i];
                comboBox2.Items.Add(item.Value);
                LookupIDsDic.Add(i, item.Key);
            }

        }

        //ensure that requested char number, will not be negative.
        private void textBox1_TextChanged(object sender, EventArgs e) {
            // Text that is not a whole non-negative int, such as "-3" or "12a", is cleared
            // entirely, so after an edit the box is empty or holds 0 or more.
            int charNum;
            if (Int32.TryParse(textBox1.Text, out charNum)) {
                if(charNum < 0) {
                    textBox1.Text = string.Empty;
                }
            }
            else {
                textBox1.Text = string.Empty;
            }

        }

        //ensure that requested start index, will not be negative.
        private void textBox2_TextChanged(object sender, EventArgs e) {
            // Invalid or negative input, including an empty box, becomes "1" while zero is kept,
            // so after an edit Int32.Parse in button1_Click gets parseable text.
            int StartIndex;
            if (Int32.TryParse(textBox2.Text, out StartIndex)) {
                if (StartIndex < 0)
                    textBox2.Text = "1";
            }
            else {
                textBox2.Text = "1";
            }
        }

        private void button1_Click(object sender, EventArgs e) {
            // Both combo boxes need a selection; without one the dialog stays open.
            if (comboBox1.SelectedIndex < 0 || comboBox2.SelectedIndex < 0) {
                // The designer gives button1 DialogResult OK, which would close the modal form
                // after this handler; setting None keeps it open.
                this.DialogResult = DialogResult.None;
                return;
            }
            this.NumeratorOptions = new NumeratorOptions() {
                FieldID = this.FieldID,
                CharNum = textBox1.Text,
                StartIndex = Int32.Parse(textBox2.Text),
                ResetCondition = ResetConditionDic[comboBox1.SelectedIndex],
                LookupID = LookupIDsDic[comboBox2.SelectedIndex]
            };
            // If the start index has more digits than CharNum allows, CharNum is cleared and an
            // error is shown, but the dialog still closes with OK. For example, StartIndex 1000
            // has 4 digits and CharNum "3" allows 3, so CharNum becomes "".
            int charNum;
            if (!string.IsNullOrEmpty(this.NumeratorOptions.CharNum) &&
                Int32.TryParse(this.NumeratorOptions.CharNum, out charNum)) {
                if (this.NumeratorOptions.StartIndex.ToString().Length > charNum) {
                    this.NumeratorOptions.CharNum = "";
                    LocalizedMessageBox.Show(Errors.StartIndexCharNumHigherThanCharNum);
                }
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// The designer gives button2 DialogResult Cancel, and with ControlBox off the title bar
        /// has no close button.
        /// </summary>
        private void button2_Click(object sender, EventArgs e) {
            this.Close();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NumeratorOptionsDialog));
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.button1 = new Button();
            this.button2 = new Button();
            this.textBox1 = new TextBox();
            this.textBox2 = new TextBox();
            this.label4 = new Label();
            this.comboBox1 = new ComboBox();
            this.comboBox2 = new ComboBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // button1
            // 
            this.button1.DialogResult = DialogResult.OK;
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new EventHandler(this.button2_Click);
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            this.textBox1.TextChanged += new EventHandler(this.textBox1_TextChanged);
            // 
            // textBox2
            // 
            resources.ApplyResources(this.textBox2, "textBox2");
            this.textBox2.Name = "textBox2";
            this.textBox2.TextChanged += new EventHandler(this.textBox2_TextChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Items.AddRange(new object[] {
                resources.GetString("comboBox1.Items"),
                resources.GetString("comboBox1.Items1"),
                resources.GetString("comboBox1.Items2"),
                resources.GetString("comboBox1.Items3"),
                resources.GetString("comboBox1.Items4")});
            resources.ApplyResources(this.comboBox1, "comboBox1");
            this.comboBox1.Name = "comboBox1";
            // 
            // comboBox2
            // 
            this.comboBox2.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox2.FormattingEnabled = true;
            resources.ApplyResources(this.comboBox2, "comboBox2");
            this.comboBox2.Name = "comboBox2";
            // 
            // NumeratorOptionsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.comboBox2);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.Name = "NumeratorOptionsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
