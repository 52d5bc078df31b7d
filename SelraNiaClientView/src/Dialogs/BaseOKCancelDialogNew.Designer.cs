namespace SelraNia.Client.View.Dialogs
{
    partial class BaseOKCancelDialogNew
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private SelraNia.Client.View.CommonControls.DelegateControl delegateControl1;
        protected Janus.Windows.EditControls.UIButton btnCancel;
        protected Janus.Windows.EditControls.UIButton btnOK;
        protected System.Windows.Forms.Panel panel1;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseOKCancelDialogNew));
            this.btnOK = new Janus.Windows.EditControls.UIButton();
            this.btnCancel = new Janus.Windows.EditControls.UIButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.delegateControl1 = new SelraNia.Client.View.CommonControls.DelegateControl();
            this.uiPanelManager1 = new Janus.Windows.UI.Dock.UIPanelManager(this.components);
            this.uiPanelDelegate = new Janus.Windows.UI.Dock.UIPanel();
            this.uiPanelDelegateContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.uiPanelButtons = new Janus.Windows.UI.Dock.UIPanel();
            this.uiPanelButtonsContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelDelegate)).BeginInit();
            this.uiPanelDelegate.SuspendLayout();
            this.uiPanelDelegateContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelButtons)).BeginInit();
            this.uiPanelButtons.SuspendLayout();
            this.uiPanelButtonsContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.VisualStyle = Janus.Windows.UI.VisualStyle.Office2010;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.VisualStyle = Janus.Windows.UI.VisualStyle.VS2010;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Controls.Add(this.btnCancel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.ForeColor = System.Drawing.Color.Transparent;
            this.panel1.Name = "panel1";
            // 
            // delegateControl1
            // 
            this.delegateControl1.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.delegateControl1.BackgroundBorderStyle = SelraNia.Client.View.CommonControls.IconWithLableControl.BackgroundBorderStyleEnum.Underline;
            this.delegateControl1.BackGroundStyle = SelraNia.Client.View.CommonControls.IconWithLableControl.BackgroundStyleEnum.GradientColor;
            this.delegateControl1.DistanceFromImage = 2;
            this.delegateControl1.FullHeightBackground = true;
            resources.ApplyResources(this.delegateControl1, "delegateControl1");
            this.delegateControl1.HoverBackColor = System.Drawing.Color.DarkGray;
            this.delegateControl1.HoverChangeColor = false;
            this.delegateControl1.HoverTextColor = System.Drawing.Color.White;
            this.delegateControl1.Image = global::SelraNia.Client.View.Properties.Resources.UserDelegate;
            this.delegateControl1.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.delegateControl1.LineColor = System.Drawing.Color.Transparent;
            this.delegateControl1.Name = "delegateControl1";
            this.delegateControl1.TabStop = false;
            this.delegateControl1.TextBackColor = System.Drawing.Color.Transparent;
            this.delegateControl1.TextColor = System.Drawing.Color.Black;
            this.delegateControl1.TextFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.delegateControl1.Type = SelraNia.Client.View.CommonControls.BarType.Delegate;
            // 
            // uiPanelManager1
            // 
            this.uiPanelManager1.ContainerControl = this;
            this.uiPanelDelegate.Id = new System.Guid("5d42cd16-b68a-4b91-a9ac-4abe4c67860c");
            this.uiPanelManager1.Panels.Add(this.uiPanelDelegate);
            this.uiPanelButtons.Id = new System.Guid("d0abc2d7-3ef4-4d2f-92ba-936be409d22f");
            this.uiPanelManager1.Panels.Add(this.uiPanelButtons);
            // 
            // Design Time Panel Info:
            // 
            this.uiPanelManager1.BeginPanelInfo();
            this.uiPanelManager1.AddDockPanelInfo(new System.Guid("5d42cd16-b68a-4b91-a9ac-4abe4c67860c"), Janus.Windows.UI.Dock.PanelDockStyle.Top, new System.Drawing.Size(351, 18), true);
            this.uiPanelManager1.AddDockPanelInfo(new System.Guid("d0abc2d7-3ef4-4d2f-92ba-936be409d22f"), Janus.Windows.UI.Dock.PanelDockStyle.Bottom, new System.Drawing.Size(351, 45), true);
            this.uiPanelManager1.AddFloatingPanelInfo(new System.Guid("5d42cd16-b68a-4b91-a9ac-4abe4c67860c"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.uiPanelManager1.AddFloatingPanelInfo(new System.Guid("d0abc2d7-3ef4-4d2f-92ba-936be409d22f"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.uiPanelManager1.EndPanelInfo();
            // 
            // uiPanelDelegate
            // 
            this.uiPanelDelegate.BorderPanel = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanelDelegate.CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanelDelegate.InnerContainer = this.uiPanelDelegateContainer;
            resources.ApplyResources(this.uiPanelDelegate, "uiPanelDelegate");
            this.uiPanelDelegate.Name = "uiPanelDelegate";
            // 
            // uiPanelDelegateContainer
            // 
            this.uiPanelDelegateContainer.Controls.Add(this.delegateControl1);
            resources.ApplyResources(this.uiPanelDelegateContainer, "uiPanelDelegateContainer");
            this.uiPanelDelegateContainer.Name = "uiPanelDelegateContainer";
            // 
            // uiPanelButtons
            // 
            this.uiPanelButtons.BorderPanel = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanelButtons.CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanelButtons.InnerContainer = this.uiPanelButtonsContainer;
            resources.ApplyResources(this.uiPanelButtons, "uiPanelButtons");
            this.uiPanelButtons.Name = "uiPanelButtons";
            // 
            // uiPanelButtonsContainer
            // 
            this.uiPanelButtonsContainer.Controls.Add(this.panel1);
            resources.ApplyResources(this.uiPanelButtonsContainer, "uiPanelButtonsContainer");
            this.uiPanelButtonsContainer.Name = "uiPanelButtonsContainer";
            // 
            // BaseOKCancelDialogNew
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.uiPanelButtons);
            this.Controls.Add(this.uiPanelDelegate);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "BaseOKCancelDialogNew";
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelDelegate)).EndInit();
            this.uiPanelDelegate.ResumeLayout(false);
            this.uiPanelDelegateContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelButtons)).EndInit();
            this.uiPanelButtons.ResumeLayout(false);
            this.uiPanelButtonsContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Janus.Windows.UI.Dock.UIPanelManager uiPanelManager1;
        private Janus.Windows.UI.Dock.UIPanel uiPanelDelegate;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer uiPanelDelegateContainer;
        private Janus.Windows.UI.Dock.UIPanel uiPanelButtons;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer uiPanelButtonsContainer;

    }
}
