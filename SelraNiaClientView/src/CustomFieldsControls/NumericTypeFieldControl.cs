/*
 * Shows a labelled numeric edit box for one custom field and keeps the field row's FloatValue and
 * FieldDisplayString in step with it. After the base binding, DataBind binds the box's Value to
 * FloatValue, sets the tooltips and label, and subscribes the handler that writes both row
 * columns; UndoDataBind removes that binding and handler. UpdateValues pushes a value supplied
 * from outside into the row and the box. Leaving a modified box of an influencing field forwards
 * the number to the top-level form, and DefaultClick_Click stores the current FloatValue as a
 * personal default.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Client.Common.View;
using SelraNia.Client.Logic.Document;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Common.ClientDataSets;
using Janus.Windows.EditControls;
using Janus.Windows.GridEX.EditControls;
using SelraNia.Client.Process.Proxy;
using Proxys = SelraNia.Client.Process.Proxy;

#endregion

namespace SelraNia.Client.View.CustomFieldsControls
{
    public class NumericTypeFieldControl : BaseTypeFieldControl, ICDocBindable, Iinfluencable
    {
        #region properties

        public override string Text
        {
            get { return label1.Text; }
            set
            {
                label1.Text = value;
                if (m_Mandatory)
                    label1.Font = new System.Drawing.Font(label1.Font, System.Drawing.FontStyle.Bold);
            }
        }

        #endregion


        #region constractors/destractors

        public NumericTypeFieldControl()
        {
            InitializeComponent();
        }

        #endregion


        #region public functions

        public override void DataBind(long userID, CDocDataSet dataSet, CTemplateDataset template)
        {
		    base.DataBind(userID, dataSet, template);
            
            // OnPropertyChanged writes each change to FloatValue as it happens, rather than when
            // the box validates.
            numericEditBox1.DataBindings.Add("Value", CustomFieldRow, "FloatValue",true,System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            janusSuperTip1.SetSuperTip(numericEditBox1, settings);
            janusSuperTip1.SetSuperTip(label1, settings);

            // With no row, the designer label text is kept; otherwise the label becomes the field
            // name followed by " :".
            label1.Text = CustomFieldRow == null ? label1.Text : CustomFieldRow.FieldName + " :";

            // Each DataBind call adds one more subscription. UndoDataBind can remove it with a new
            // delegate because delegates to the same method on the same instance compare equal.
            numericEditBox1.ValueChanged += new EventHandler(numericEditBox_ValueChanged);
            SetDefaultControlSize(label1);
        }

        public void UndoDataBind()
        {
            numericEditBox1.DataBindings.Clear();
            numericEditBox1.ValueChanged -= new EventHandler(numericEditBox_ValueChanged);

        }

        protected override void DefaultClick_Click(object sender, EventArgs e)
        {
            // Stays 0 when there is no data set or primary document, so the key is then built with
            // template 0. Nothing is written at all when CustomFieldRow is null.
            long docTemplateId = 0;
            if (CustomFieldRow != null)
            {
                if (DataSet != null && DataSet.PrimaryDoc != null)
                    docTemplateId = DataSet.PrimaryDoc.CustomTemplateID;

                Proxys.ClientProxy.Instance.LocalStorageAPI.Write(CustomCommandsHelper.GetPersonalDefaultValueKey(CustomFieldRow.FieldID, docTemplateId, UserId), CustomFieldRow.FloatValue);
            }
        }

        #endregion


        #region privates functions

        /// <summary>
        /// Goes through ToString and TryParse. A DBNull value, which NullBehavior allows, becomes
        /// an empty string, fails to parse and is stored as 0. Any exception, such as one from a
        /// null row, is caught and the row is left as it was.
        /// </summary>
        private void numericEditBox_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                double numberValue;
                double.TryParse(numericEditBox1.Value.ToString(), out numberValue);
                CustomFieldRow.FloatValue = numberValue;
                CustomFieldRow.FieldDisplayString = numberValue.ToString();
            }
            catch (Exception)
            {
            }
        }

        #endregion


        #region Iinfluencable Members

        public void UpdateValues(long userID, Dictionary<long, List<KeyValuePair<string, string>>> fieldsValues)
        {
            if (fieldsValues.ContainsKey(FieldId))
            {
                if (fieldsValues[FieldId] != null && fieldsValues[FieldId].Count > 0)
                {
                    double numberValue;
                    // Only the first pair's value is used, and text that fails to parse becomes 0.
                    double.TryParse(fieldsValues[FieldId][0].Value, out numberValue);
                    this.CustomFieldRow.FloatValue = numberValue;
                    this.CustomFieldRow.FieldDisplayString = numberValue.ToString();
                    // Once DataBind has subscribed, setting the box also raises ValueChanged, so
                    // the handler writes the same number to the row again.
                    this.numericEditBox1.Value = numberValue;
                }
            }
        }

        private void numericEditBox1_Leave(object sender, EventArgs e)
        {

            // Acts only when the user changed the box, the template marks this field as
            // influencing, and the text parses as a float.
            if (TemplateDataSet != null && numericEditBox1.Modified)
            {
                if (TemplateDataSet.GetFieldByID(FieldId).IsInfluencing)
                {
                    string value = numericEditBox1.Value.ToString();
                    float number;
                    // No parent field is known here, so -1 is passed on.
                    long parnetFieldId = -1;
                    if (!string.IsNullOrEmpty(value) && float.TryParse(value, out number))
                    {
                        Control ctrl = this;
                        // Climbs to the outermost control; its type decides which update method is
                        // called.
                        while (ctrl.Parent != null)
                            ctrl = ctrl.Parent;

                        if (ctrl as BaseForm != null)
                        {
                            (ctrl as BaseForm).UpdateInfluencingValues(UserId, DataSet, TemplateDataSet, FieldId, parnetFieldId, (ctrl as BaseForm).Controls, number);
                        }
                        else if (ctrl is SelraNia.Client.View.Document.DocumentPropertiesDialog)
                        {
                            (ctrl as SelraNia.Client.View.Document.DocumentPropertiesDialog).InfluencingFieldsDataBind(TemplateDataSet, FieldId, parnetFieldId, number);
                        }
                    }
                }
            }
        }

        #endregion


        #region Designer Code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private Janus.Windows.GridEX.EditControls.NumericEditBox numericEditBox1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The Leave handler is wired here, while ValueChanged is wired only in DataBind. Input is
        /// capped at 15 characters.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NumericTypeFieldControl));
            this.label1 = new System.Windows.Forms.Label();
            this.numericEditBox1 = new Janus.Windows.GridEX.EditControls.NumericEditBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // numericEditBox1
            // 
            resources.ApplyResources(this.numericEditBox1, "numericEditBox1");
            this.numericEditBox1.EditMode = Janus.Windows.GridEX.NumericEditMode.Value;
            this.numericEditBox1.MaxLength = 15;
            this.numericEditBox1.Name = "numericEditBox1";
            this.numericEditBox1.NullBehavior = Janus.Windows.GridEX.NumericEditNullBehavior.AllowDBNull;
            this.numericEditBox1.Value = resources.GetObject("numericEditBox1.Value");
            this.numericEditBox1.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            this.numericEditBox1.Leave += new System.EventHandler(this.numericEditBox1_Leave);
            // 
            // NumericTypeFieldControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.numericEditBox1);
            this.MaximumSize = new System.Drawing.Size(1000, 40);
            this.Name = "NumericTypeFieldControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
