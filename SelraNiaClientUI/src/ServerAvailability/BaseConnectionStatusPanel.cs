/*
 * Status panel that shows a title, an image and a more-information text from its child controls,
 * with a connection button and a close button. A click on the connection button raises
 * ConnectionAction, carrying whatever ConnectionButtonAction holds at that moment.
 */
using System;
using System.Windows.Forms;

namespace SelraNia.Client.UI.ServerAvailability
{
	public partial class BaseConnectionStatusPanel : UserControl
	{
		public BaseConnectionStatusPanel()
		{
			InitializeComponent();
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			// FindForm returns null while the panel is on no form; the click then does nothing.
			Form form = this.FindForm();
			if (form == null)
			{
				return;
			}
			form.Hide();
		}

		[System.ComponentModel.Localizable(true)]
		public virtual string Title
		{
			get
			{
				return this.lblTitle.Text;
			}
			set
			{
				this.lblTitle.Text = value;
			}
		}

		public virtual System.Drawing.Image Image
		{
			get
			{
				return this.pictureBox1.Image;
			}
			set
			{
				this.pictureBox1.Image = value;
			}
		}

		/// <summary>
		/// Kept only here and shown nowhere; subclasses set it, and it is read when the connection
		/// button is clicked.
		/// </summary>
		public virtual ConnectionAction ConnectionButtonAction { get; set; }

		[System.ComponentModel.Localizable(true)]
		public virtual string ConnectionButtonText
		{
			get
			{
				return this.btnConnection.Text;
			}
			set
			{
				btnConnection.Text = value;
			}
		}

		public virtual string MoreInformation
		{
			get
			{
				return this.lblMoreInformation.Text;
			}
			set
			{
				this.lblMoreInformation.Text = value;
			}
		}

		public event EventHandler<ConnectionEventArgs> ConnectionAction;

		private void btnConnection_Click(object sender, EventArgs e)
		{
			// With no subscribers the click is ignored.
			if (ConnectionAction != null)
			{
				ConnectionAction(this, new ConnectionEventArgs(this.ConnectionButtonAction));
			}
		}
	}

	public class ConnectionEventArgs : EventArgs
	{
		public ConnectionAction ConnectionAction { get; set; }

		public ConnectionEventArgs(ConnectionAction connectionAction)
		{
			ConnectionAction = connectionAction;
		}
	}
}
