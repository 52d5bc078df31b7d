/*
 * Shows a labelled text box bound to the custom field row's StringValue and copies the typed text
 * to StringValue and FieldDisplayString on every key release. Its Text setter only sets the label
 * and never bolds it.
 */
#region Namespaces

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Client.Common.View;
using SelraNia.Common.ClientDataSets;

#endregion

namespace SelraNia.Client.View.CustomFieldsControls
{
	public class TextTypeFieldControl : BaseTypeFieldControl, ICDocBindable
	{
		#region Properties

		public override string Text
		{
			get { return label1.Text; }
			set { label1.Text = value; }
		}
		#endregion

		#region Constractors/Destractors

		public TextTypeFieldControl()
		{
			InitializeComponent();
		}
		#endregion

		#region IDBindable Members

		public override void DataBind(long userID, CDocDataSet data, CTemplateDataset template)
		{
            base.DataBind(userID, data, template);

			// This binding uses the default update mode. The KeyUp handler below is what writes
			// the row while typing, and it also fills FieldDisplayString, which the binding does
			// not touch.
			textBox1.DataBindings.Add("Text", CustomFieldRow, "StringValue");

			textBox1.KeyUp += new KeyEventHandler(this.textBox_ValuesChanged);
		}

		public void UndoDataBind()
		{
			textBox1.DataBindings.Clear();
			textBox1.KeyUp -= new KeyEventHandler(this.textBox_ValuesChanged);
		}

		#endregion

		#region User Events


		/// <summary>
		/// Runs on each key release, including keys that do not change the text, and rewrites both
		/// columns each time.
		/// </summary>
		private void textBox_ValuesChanged(object sender, EventArgs e)
		{
			CustomFieldRow.StringValue = this.textBox1.Text;
			CustomFieldRow.FieldDisplayString = this.textBox1.Text;
		}


		#endregion
		
		#region Designer Code

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBox1;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextTypeFieldControl));
			this.label1 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AccessibleDescription = null;
			this.label1.AccessibleName = null;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// textBox1
			// 
			this.textBox1.AccessibleDescription = null;
			this.textBox1.AccessibleName = null;
			resources.ApplyResources(this.textBox1, "textBox1");
			this.textBox1.BackgroundImage = null;
			this.textBox1.Font = null;
			this.textBox1.Name = "textBox1";
			// 
			// TextTypeFieldControl
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.textBox1);
			this.Font = null;
			this.Name = "TextTypeFieldControl";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
