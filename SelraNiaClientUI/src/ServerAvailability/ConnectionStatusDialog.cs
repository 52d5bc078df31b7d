using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using SelraNia.Client.Common;

namespace SelraNia.Client.UI.ServerAvailability
{
	/// <summary>
	/// Shows the connection status of the client process on the status panel that fits it, and
	/// passes the user's choice (connect, disconnect, cancel) on through ConnectionAction. Its
	/// texts are those of the UI culture it was built under.
	/// </summary>
	public class ConnectionStatusDialog : Form
	{
		private BaseConnectionStatusPanel m_panel;

		public ConnectionStatusDialog()
		{
			// SystemCredentialProvider finds this dialog among the open forms by this name.
			Name = "ConnectionStatusDialog";
			Text = "SelraNia";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			CurrentCultureInfo = Thread.CurrentThread.CurrentUICulture;
		}

		public event EventHandler<ConnectionEventArgs> ConnectionAction;

		public CultureInfo CurrentCultureInfo { get; private set; }

		/// <summary>
		/// Shows the status; may be called from any thread.
		/// </summary>
		public void SafeShow(ConnectionStatusAndError status)
		{
			if (InvokeRequired)
			{
				Invoke(new Action<ConnectionStatusAndError>(SafeShow), status);
				return;
			}

			ShowStatus(status);
			if (!Visible)
			{
				Show();
			}
			Activate();
		}

		/// <summary>
		/// Hides the dialog (it is shown again by SafeShow); may be called from any thread.
		/// </summary>
		public void SafeClose()
		{
			if (InvokeRequired)
			{
				Invoke(new Action(SafeClose));
				return;
			}

			Hide();
		}

		private void ShowStatus(ConnectionStatusAndError status)
		{
			BaseConnectionStatusPanel panel;
			if (status.Status == ConnectionStatus.Connecting)
			{
				panel = new ConnectingStatusPanel();
				panel.Title = "Connecting to the SelraNia server...";
				panel.ConnectionButtonText = "Cancel";
			}
			else if (status.Status == ConnectionStatus.Connected)
			{
				panel = new BaseConnectionStatusPanel();
				panel.Title = "Connected to the SelraNia server.";
				panel.ConnectionButtonText = "Disconnect";
				panel.ConnectionButtonAction = ServerAvailability.ConnectionAction.Disconnect;
			}
			else
			{
				panel = new BaseConnectionStatusPanel();
				panel.Title = "Not connected to the SelraNia server.";
				panel.ConnectionButtonText = "Connect";
				panel.ConnectionButtonAction = ServerAvailability.ConnectionAction.Connect;
			}
			panel.MoreInformation = status.Error;
			panel.Dock = DockStyle.Fill;
			panel.ConnectionAction += panel_ConnectionAction;

			if (m_panel != null)
			{
				Controls.Remove(m_panel);
				m_panel.Dispose();
			}
			m_panel = panel;
			ClientSize = panel.Size;
			Controls.Add(panel);
		}

		private void panel_ConnectionAction(object sender, ConnectionEventArgs e)
		{
			if (ConnectionAction != null)
			{
				ConnectionAction(this, e);
			}
		}
	}
}
