namespace SelraNia.Client.View.CommonControls
{
	partial class CheckedCalendarCombo
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckedCalendarCombo));
			this.uiCheckBox1 = new System.Windows.Forms.CheckBox();
			this.calendarCombo1 = new Janus.Windows.CalendarCombo.CalendarCombo();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// uiCheckBox1
			// 
			resources.ApplyResources(this.uiCheckBox1, "uiCheckBox1");
			this.uiCheckBox1.Name = "uiCheckBox1";
			this.uiCheckBox1.CheckedChanged += new System.EventHandler(this.uiCheckBox1_CheckedChanged);
			// 
			// calendarCombo1
			// 
			this.calendarCombo1.DropDownCalendar.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.Office2010;
			resources.ApplyResources(this.calendarCombo1, "calendarCombo1");
			this.calendarCombo1.Name = "calendarCombo1";
			this.calendarCombo1.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.Office2010;
			this.calendarCombo1.ValueChanged += new System.EventHandler(this.calendarCombo1_ValueChanged);
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.Controls.Add(this.uiCheckBox1);
			this.flowLayoutPanel1.Controls.Add(this.calendarCombo1);
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// CheckedCalendarCombo
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.flowLayoutPanel1);
			this.Name = "CheckedCalendarCombo";
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		private System.Windows.Forms.CheckBox uiCheckBox1;
		private Janus.Windows.CalendarCombo.CalendarCombo calendarCombo1;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
	}
}
