using System;
using System.Windows.Forms;

namespace SelraNia.Client.View.CommonControls.Users {
	partial class UsersBox {

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UsersBox));
			this.btnCheckNames = new Janus.Windows.EditControls.UIButton();
			this.usersTextBox1 = new SelraNia.Client.View.CommonControls.Users.UsersTextBox();
			this.janusSuperTip1 = new Janus.Windows.Common.JanusSuperTip(this.components);
			this.SuspendLayout();
			// 
			// btnCheckNames
			// 
			this.btnCheckNames.AccessibleDescription = null;
			this.btnCheckNames.AccessibleName = null;
			resources.ApplyResources(this.btnCheckNames, "btnCheckNames");
			this.btnCheckNames.BackgroundImage = null;
			this.btnCheckNames.Font = null;
			this.btnCheckNames.HighlightActiveButton = false;
			this.btnCheckNames.Image = global::SelraNia.Client.View.Properties.Resources.CheckNames;
			this.btnCheckNames.Name = "btnCheckNames";
			this.btnCheckNames.TabStop = false;
			this.btnCheckNames.VisualStyle = Janus.Windows.UI.VisualStyle.VS2005;
			this.btnCheckNames.MouseLeave += new System.EventHandler(this.btnCheckNames_MouseLeave);
			this.btnCheckNames.Click += new System.EventHandler(this.btnCheckNames_Click);
			this.btnCheckNames.MouseHover += new System.EventHandler(this.btnCheckNames_MouseHover);
			// 
			// janusSuperTip1
			// 
			this.janusSuperTip1.AutoPopDelay = 2000;
			this.janusSuperTip1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.janusSuperTip1.FooterForeColor = System.Drawing.SystemColors.Info;
			this.janusSuperTip1.ForeColor = System.Drawing.Color.Black;
			this.janusSuperTip1.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.janusSuperTip1.ImageList = null;
			this.janusSuperTip1.InitialDelay = 400;
			this.janusSuperTip1.Office2007ColorScheme = Janus.Windows.Common.Office2007ColorScheme.Custom;
			this.janusSuperTip1.Office2007CustomColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
			this.janusSuperTip1.ShowAlways = true;
			// 
			// usersTextBox1
			// 
			this.usersTextBox1.AccessibleDescription = null;
			this.usersTextBox1.AccessibleName = null;
			this.usersTextBox1.AllowDrop = true;
			resources.ApplyResources(this.usersTextBox1, "usersTextBox1");
			this.usersTextBox1.BackgroundImage = null;
			this.usersTextBox1.EnableAutoDragDrop = true;
			this.usersTextBox1.Font = null;
			this.usersTextBox1.Name = "usersTextBox1";
			this.usersTextBox1.Office2007ColorScheme = Janus.Windows.GridEX.Office2007ColorScheme.Default;
			this.usersTextBox1.Office2007CustomColor = System.Drawing.Color.Empty;
			this.usersTextBox1.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2010;
			this.usersTextBox1.MouseLeave += new System.EventHandler(this.usersTextBox1_MouseLeave);
			this.usersTextBox1.MouseHover += new System.EventHandler(this.usersTextBox1_MouseHover);
			// 
			// UsersBox
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.usersTextBox1);
			this.Controls.Add(this.btnCheckNames);
			this.Font = null;
			this.Name = "UsersBox";
			this.ResumeLayout(false);
		}
		#endregion

		private SelraNia.Client.View.CommonControls.Users.UsersTextBox usersTextBox1;
        private Janus.Windows.EditControls.UIButton btnCheckNames;
        private Janus.Windows.Common.JanusSuperTip janusSuperTip1;

	}
}
