/*
 * A marquee progress dialog that stays open until its LockedForm is gone or CloseWithoutCancel is
 * called. A one-second timer checks the locked form on each tick and then asks the form to close,
 * but OnClosing cancels every close request while _noCancel is false.
 */
using System;
using System.Resources;

using System.Windows.Forms;


namespace SelraNia.Client.UI
{
	public partial class SimpleProgressForm : Form
	{
		private bool _noCancel;
		private Form form;

		Timer timer = new Timer();

		public SimpleProgressForm()
		{
			InitializeComponent();

			timer.Interval = 1000;
			timer.Enabled = true;
			timer.Tick += new EventHandler(timer_Tick);
		}

		public Form LockedForm
		{
			get { return form; }
			set { form = value; }
		}

		void timer_Tick(object sender, EventArgs e)
		{
			if ((this.Disposing) || (this.IsDisposed))
			{
				timer.Enabled = false;
				timer = null;
				return;
			}
			try
			{
				if (LockedForm == null || LockedForm.Disposing || LockedForm.IsDisposed)
					CloseWithoutCancel();
			}
			catch (Exception ex)
			{
                SelraNia.Common.Logging.Log.ClientLog.Error(ex.Message, ex);
			}
			finally
			{
				try
				{
					Close();
				}
				catch (Exception)
				{
					this.Hide();
				}
			}
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// The Close in each tick's finally block is refused here until CloseWithoutCancel has
			// set the flag.
			e.Cancel = !_noCancel;
		}

		public void CloseWithoutCancel()
		{
			_noCancel = true;
			this.Close();
		}
	}
}
