namespace SelraNia.Client.UI.CommonControls
{
    partial class OrganizationalStructureBox
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OrganizationalStructureBox));
            this.btnDirectEmployees = new System.Windows.Forms.RadioButton();
            this.btnSpecificEmployees = new System.Windows.Forms.RadioButton();
            this.btnIgnorePermissions = new System.Windows.Forms.RadioButton();
            this.btnPersonal = new System.Windows.Forms.RadioButton();
            this.abUserGalBox1 = new ABUserGalBox();
            this.SuspendLayout();
            // 
            // btnDirectEmployees
            // 
            this.btnDirectEmployees.AccessibleDescription = null;
            this.btnDirectEmployees.AccessibleName = null;
            resources.ApplyResources(this.btnDirectEmployees, "btnDirectEmployees");
            this.btnDirectEmployees.BackgroundImage = null;
            this.btnDirectEmployees.Font = null;
            this.btnDirectEmployees.Name = "btnDirectEmployees";
            this.btnDirectEmployees.TabStop = true;
            this.btnDirectEmployees.UseVisualStyleBackColor = true;
            this.btnDirectEmployees.CheckedChanged += new System.EventHandler(this.btn_CheckedChanged);
            // 
            // btnSpecificEmployees
            // 
            this.btnSpecificEmployees.AccessibleDescription = null;
            this.btnSpecificEmployees.AccessibleName = null;
            resources.ApplyResources(this.btnSpecificEmployees, "btnSpecificEmployees");
            this.btnSpecificEmployees.BackgroundImage = null;
            this.btnSpecificEmployees.Font = null;
            this.btnSpecificEmployees.Name = "btnSpecificEmployees";
            this.btnSpecificEmployees.TabStop = true;
            this.btnSpecificEmployees.UseVisualStyleBackColor = true;
            this.btnSpecificEmployees.CheckedChanged += new System.EventHandler(this.btnSpecificEmployees_CheckedChanged);
            // 
            // btnIgnorePermissions
            // 
            this.btnIgnorePermissions.AccessibleDescription = null;
            this.btnIgnorePermissions.AccessibleName = null;
            resources.ApplyResources(this.btnIgnorePermissions, "btnIgnorePermissions");
            this.btnIgnorePermissions.BackgroundImage = null;
            this.btnIgnorePermissions.Font = null;
            this.btnIgnorePermissions.Name = "btnIgnorePermissions";
            this.btnIgnorePermissions.TabStop = true;
            this.btnIgnorePermissions.UseVisualStyleBackColor = true;
            this.btnIgnorePermissions.CheckedChanged += new System.EventHandler(this.btn_CheckedChanged);
            // 
            // btnPersonal
            // 
            this.btnPersonal.AccessibleDescription = null;
            this.btnPersonal.AccessibleName = null;
            resources.ApplyResources(this.btnPersonal, "btnPersonal");
            this.btnPersonal.BackgroundImage = null;
            this.btnPersonal.Font = null;
            this.btnPersonal.Name = "btnPersonal";
            this.btnPersonal.TabStop = true;
            this.btnPersonal.UseVisualStyleBackColor = true;
            this.btnPersonal.CheckedChanged += new System.EventHandler(this.btn_CheckedChanged);
            // 
            // abUserGalBox1
            // 
            this.abUserGalBox1.AccessibleDescription = null;
            this.abUserGalBox1.AccessibleName = null;
            resources.ApplyResources(this.abUserGalBox1, "abUserGalBox1");
            this.abUserGalBox1.BackgroundImage = null;
            this.abUserGalBox1.Font = null;
            this.abUserGalBox1.Name = "abUserGalBox1";
            // 
            // OrganizationalStructureBox
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.abUserGalBox1);
            this.Controls.Add(this.btnPersonal);
            this.Controls.Add(this.btnIgnorePermissions);
            this.Controls.Add(this.btnSpecificEmployees);
            this.Controls.Add(this.btnDirectEmployees);
            this.Font = null;
            this.Name = "OrganizationalStructureBox";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.RadioButton btnDirectEmployees;
        private System.Windows.Forms.RadioButton btnSpecificEmployees;
        private System.Windows.Forms.RadioButton btnIgnorePermissions;
        private System.Windows.Forms.RadioButton btnPersonal;
        private ABUserGalBox abUserGalBox1;
    }
}
