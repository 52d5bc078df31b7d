/*
 * Adds two buttons to the inherited attachments view for adding attachments and links. Each click
 * calls the matching base prompt, CanAttach enables or disables both buttons, and AllowLinks only
 * shows or hides the link button. Setup also applies localized resources to the inherited menus,
 * list and drag-drop items.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

namespace SelraNia.Client.UI.Templates.Attachments
{
	/// <summary>
	/// A version for 'small' attachment presentation, with buttons.
	/// </summary>
	public class ButtonsAttachmentsView : AttachmentsView
	{
		private Janus.Windows.EditControls.UIButton btnAttach;
		private Janus.Windows.EditControls.UIButton btnLink;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The designer hides these overrides, and most of them only pass through to the base
		/// class.
		/// </summary>
		[Browsable(false)]
		public override bool CanAttach { [DebuggerNonUserCode] get { return base.CanAttach; }
			// Both buttons follow this flag, so a visible link button is still disabled while
			// attaching is off.
			set { base.CanAttach = value; this.btnAttach.Enabled = this.btnLink.Enabled = value; }
		}
		
		[Browsable(false)]
		public override bool CanOpen { [DebuggerNonUserCode] get { return base.CanOpen; } set { base.CanOpen = value; } }
		
		[Browsable(false)]
		public override bool CanRemove { [DebuggerNonUserCode] get { return base.CanRemove; } set { base.CanRemove = value; } }
		
		[Browsable(false)]
		public override bool CanSave { [DebuggerNonUserCode] get { return base.CanSave; } set { base.CanSave = value; } }
		
		[Browsable(false)]
		public override bool CanAddDisplayText { [DebuggerNonUserCode] get { return base.CanAddDisplayText; } set { base.CanAddDisplayText = value; } }

		[Browsable(false)]
		public override bool AllowLinks {
			get { return base.AllowLinks; }
			set {
				base.AllowLinks = value;
				// This changes only visibility; the enabled state stays with CanAttach.
				this.btnLink.Visible = value;
			}
		}
		
		public ButtonsAttachmentsView() {
			InitializeComponent();
		}
		
		private void btnAttach_Click(object sender, System.EventArgs e)
		{
			this.AddAttachmentPrompt();
		}
		
		private void btnLink_Click(object sender, System.EventArgs e) {
			this.AddLinkPrompt();
		}
		
		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	
		/// <summary>
		/// Each SetChildIndex call moves a control to the front, so btnLink ends frontmost, then
		/// itemList, then btnAttach.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ButtonsAttachmentsView));
			this.btnAttach = new Janus.Windows.EditControls.UIButton();
			this.btnLink = new Janus.Windows.EditControls.UIButton();
			this.SuspendLayout();
			// 
			// menuAttach
			// 
			resources.ApplyResources(this.menuAttach, "menuAttach");
			this.menuAttach.SuperTipSettings.FooterText = resources.GetString("menuAttach.SuperTipSettings.FooterText");
			this.menuAttach.SuperTipSettings.HeaderText = resources.GetString("menuAttach.SuperTipSettings.HeaderText");
			this.menuAttach.SuperTipSettings.ImageListProvider = this.menuAttach;
			this.menuAttach.SuperTipSettings.Text = resources.GetString("menuAttach.SuperTipSettings.Text");
			// 
			// menuLink
			// 
			resources.ApplyResources(this.menuLink, "menuLink");
			this.menuLink.SuperTipSettings.FooterText = resources.GetString("menuLink.SuperTipSettings.FooterText");
			this.menuLink.SuperTipSettings.HeaderText = resources.GetString("menuLink.SuperTipSettings.HeaderText");
			this.menuLink.SuperTipSettings.ImageListProvider = this.menuLink;
			this.menuLink.SuperTipSettings.Text = resources.GetString("menuLink.SuperTipSettings.Text");
			// 
			// menuDelete
			// 
			resources.ApplyResources(this.menuDelete, "menuDelete");
			this.menuDelete.SuperTipSettings.FooterText = resources.GetString("menuDelete.SuperTipSettings.FooterText");
			this.menuDelete.SuperTipSettings.HeaderText = resources.GetString("menuDelete.SuperTipSettings.HeaderText");
			this.menuDelete.SuperTipSettings.ImageListProvider = this.menuDelete;
			this.menuDelete.SuperTipSettings.Text = resources.GetString("menuDelete.SuperTipSettings.Text");
			// 
			// menuOpen
			// 
			resources.ApplyResources(this.menuOpen, "menuOpen");
			this.menuOpen.SuperTipSettings.FooterText = resources.GetString("menuOpen.SuperTipSettings.FooterText");
			this.menuOpen.SuperTipSettings.HeaderText = resources.GetString("menuOpen.SuperTipSettings.HeaderText");
			this.menuOpen.SuperTipSettings.ImageListProvider = this.menuOpen;
			this.menuOpen.SuperTipSettings.Text = resources.GetString("menuOpen.SuperTipSettings.Text");
			// 
			// menuSave
			// 
			resources.ApplyResources(this.menuSave, "menuSave");
			this.menuSave.SuperTipSettings.FooterText = resources.GetString("menuSave.SuperTipSettings.FooterText");
			this.menuSave.SuperTipSettings.HeaderText = resources.GetString("menuSave.SuperTipSettings.HeaderText");
			this.menuSave.SuperTipSettings.ImageListProvider = this.menuSave;
			this.menuSave.SuperTipSettings.Text = resources.GetString("menuSave.SuperTipSettings.Text");
			// 
			// itemList
			// 
			resources.ApplyResources(this.itemList, "itemList");
			this.itemList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.contextMenu.SetContextMenu(this.itemList, true);
			// 
			// dragDropAttach
			// 
			resources.ApplyResources(this.dragDropAttach, "dragDropAttach");
			this.dragDropAttach.SuperTipSettings.FooterText = resources.GetString("dragDropAttach.SuperTipSettings.FooterText");
			this.dragDropAttach.SuperTipSettings.HeaderText = resources.GetString("dragDropAttach.SuperTipSettings.HeaderText");
			this.dragDropAttach.SuperTipSettings.ImageListProvider = this.dragDropAttach;
			this.dragDropAttach.SuperTipSettings.Text = resources.GetString("dragDropAttach.SuperTipSettings.Text");
			// 
			// dragDropLink
			// 
			resources.ApplyResources(this.dragDropLink, "dragDropLink");
			this.dragDropLink.SuperTipSettings.FooterText = resources.GetString("dragDropLink.SuperTipSettings.FooterText");
			this.dragDropLink.SuperTipSettings.HeaderText = resources.GetString("dragDropLink.SuperTipSettings.HeaderText");
			this.dragDropLink.SuperTipSettings.ImageListProvider = this.dragDropLink;
			this.dragDropLink.SuperTipSettings.Text = resources.GetString("dragDropLink.SuperTipSettings.Text");
			// 
			// btnAttach
			// 
			resources.ApplyResources(this.btnAttach, "btnAttach");
			this.btnAttach.Name = "btnAttach";
			this.btnAttach.Click += new System.EventHandler(this.btnAttach_Click);
			// 
			// btnLink
			// 
			resources.ApplyResources(this.btnLink, "btnLink");
			this.btnLink.Name = "btnLink";
			this.btnLink.Click += new System.EventHandler(this.btnLink_Click);
			// 
			// ButtonsAttachmentsView
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnLink);
			this.Controls.Add(this.btnAttach);
			this.Name = "ButtonsAttachmentsView";
			this.Controls.SetChildIndex(this.btnAttach, 0);
			this.Controls.SetChildIndex(this.itemList, 0);
			this.Controls.SetChildIndex(this.btnLink, 0);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
