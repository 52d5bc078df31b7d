/*
 * A dialog that collects a link address and display text for a template attachment. The address is
 * either typed in as a URL or picked as one or more files through the address box's ellipsis
 * button. Passing a row puts the dialog in edit mode, which fills both fields, disables the
 * address box and keeps OK enabled. Picking several files closes the dialog at once with OK and
 * leaves the paths in FileNames. A single picked file becomes a read-only address. IsUrl starts
 * true and turns false once a file is picked.
 */
namespace SelraNia.Client.UI.Templates.Attachments
{
	using System;
	using System.Web;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using Word = Microsoft.Office.Interop.Word;

	using SelraNia.Common.Logging;
	using SelraNia.Common.ClientDataSets;
	using SelraNia.Client.Process.Proxy;
	using SelraNia.Client.Resources.Binaries;
	using SelraNia.Shared.Resources.Messages;
	using Janus.Windows.GridEX;

	public partial class LinkAttachmentDialog : System.Windows.Forms.Form
	{
		public LinkAttachmentDialog(CTemplateDataset.TemplateAttachmentsRow attachRow)
		{
			this.InitializeComponent();

			this.EditLink(attachRow);
		}

		private string[] fileNames;
		private String fileDialogFilter;
		/// <summary>
		/// Once EditLink sets this, OK stays enabled even when the address is empty.
		/// </summary>
		private bool m_isEditMode = false;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string[] FileNames
		{
			get { return fileNames; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public String DisplayText
		{
			get { return this.txtDisplayText.Text; }
			set { this.txtDisplayText.Text = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public String Address
		{
			get { return this.txtAddress.Text; }
			set { this.txtAddress.Text = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public String FileDialogFilter
		{
			get { return this.fileDialogFilter; }
			set { this.fileDialogFilter = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsUrl
		{
			get { return this.m_isUrl; }
			set { this.m_isUrl = value; }
		}

		private bool m_isUrl = true;

		#region PRIVATE METHODS

		/// <summary>
		/// OK is enabled when the address has text or when in edit mode. This runs from EditLink at
		/// construction and after that on every address change.
		/// </summary>
		private void EnableOK()
		{
			this.btnOK.Enabled = !string.IsNullOrEmpty(this.txtAddress.Text) || this.m_isEditMode;
		}

		private void Browse()
		{
			OpenFileDialog fileOpenDialog = new OpenFileDialog();
			fileOpenDialog.Multiselect = true;

			if (!String.IsNullOrEmpty(this.fileDialogFilter))
				fileOpenDialog.Filter = this.fileDialogFilter;

			DialogResult result = fileOpenDialog.ShowDialog();

			if (result != DialogResult.OK)
			{
				// Cancelling the picker clears any earlier selection but leaves the address and
				// IsUrl unchanged.
				this.fileNames = null;
				return;
			}

			this.m_isUrl = false;
			this.txtAddress.Text = String.Empty;
			this.fileNames = fileOpenDialog.FileNames;

			// More than one path cannot be shown in the address box, so the dialog returns OK
			// directly. In that case the result is in FileNames, while Address is empty.
			if (fileOpenDialog.FileNames.Length > 1)
			{
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			else
			{
				this.txtAddress.Text = fileOpenDialog.FileNames[0];
				this.txtAddress.ReadOnly = true;
				this.btnOK.Focus();
			}
		}

		public void EditLink(CTemplateDataset.TemplateAttachmentsRow attachRow)
		{
			if (attachRow != null)
			{
				this.m_isEditMode = true;
				this.txtAddress.Enabled = false;
				// A null DisplayText column becomes null text in the box.
				this.DisplayText = (attachRow.IsDisplayTextNull()) ? null : attachRow.DisplayText;
				this.Address = attachRow.Name;
			}

			this.EnableOK();
		}


		#endregion PRIVATE METHODS

		#region EVENTS
		private void txtAddress_ButtonClick(object sender, System.EventArgs e)
		{
			this.Browse();
		}

		/// <summary>
		/// The handler is attached on Load, after the constructor's EditLink has set Address, so
		/// that first assignment does not call EnableOK a second time.
		/// </summary>
		private void LinkAttachmentDialog_Load(object sender, EventArgs e)
		{
			this.txtAddress.TextChanged += new EventHandler(txtAddress_TextChanged);
		}

		private void txtAddress_TextChanged(object sender, EventArgs e)
		{
			this.EnableOK();
		}
		#endregion EVENTS
	}
}
