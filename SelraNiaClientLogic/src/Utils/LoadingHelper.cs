using System;
using System.Windows.Forms;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Common.Logging;
using SelraNia.Shared.Resources;

namespace SelraNia.Client.Logic.Utils
{
	/// <summary>
	/// Some functions for showing a progress dialog for the client.
	/// </summary>
	internal class LoadingHelper
	{
		#region Private properties

		/// <summary>
		/// At most one loading dialog and one progress dialog exist at a time; these must be used
		/// on the UI thread.
		/// </summary>
		private static LoadingDialog dlgLoadingDialog;
		private static ProgressDialog dlgProgressDialog;
		#endregion

		#region Constructors

		static LoadingHelper()
		{
			dlgLoadingDialog = null;
			dlgProgressDialog = null;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Shows a back ground process with a moving strip in the bottom
		/// </summary>
		/// <param name="msg"></param>
		public static void ShowLoadDialog(string msg)
		{
			try
			{
				// A null or empty message closes the dialog instead of showing one.
				if (string.IsNullOrEmpty(msg))
					CloseLoadingDialog();
				else
				{
					if (dlgLoadingDialog == null || dlgLoadingDialog.IsDisposed)
					{
						dlgLoadingDialog = new LoadingDialog();
					}
					dlgLoadingDialog.DisplayedMessage = msg;
					if (!dlgLoadingDialog.Visible)
					{
						dlgLoadingDialog.Show();
					}

					// Pumps messages so the dialog paints while the caller keeps the UI thread
					// busy.
					Application.DoEvents();
				}
			}
			catch (Exception ex)
			{
				Log.ClientLog.Error("Failed to display loading message", ex);
			}
		}

		/// <summary>
		/// Closes the loading dialog that was shown using ShowLoadingDailog method
		/// </summary>
		public static void CloseLoadingDialog()
		{
			// Close then Dispose then null, so the next Show creates a fresh dialog.
			if (dlgLoadingDialog != null && (!dlgLoadingDialog.Disposing))
			{

				dlgLoadingDialog.Close();
				dlgLoadingDialog.Dispose();
				dlgLoadingDialog = null;
			}
		}

		/// <summary>
		/// Show a SC2000 indicator dialog
		/// </summary>
		public static void ShowProgressDialog()
		{
			if (dlgProgressDialog == null || dlgProgressDialog.IsDisposed)
			{
				dlgProgressDialog = new ProgressDialog();
			}
			if (!dlgProgressDialog.Visible)
			{
				dlgProgressDialog.Show();

				Application.DoEvents();

				// The flag is set to true before the animation starts and to false when closing.
				ProgressDialog.StopProgress = true;
				RunProgressDialog();
			}
			Application.DoEvents();
		}

		/// <summary>
		/// Closes the SC2000 indicator dialog
		/// </summary>
		public static void CloseProgressDialog()
		{
			if (dlgProgressDialog != null && (!dlgProgressDialog.Disposing))
			{
				ProgressDialog.StopProgress = false;

				dlgProgressDialog.Close();
				dlgProgressDialog.Dispose();
				dlgProgressDialog = null;
			}
		}

		#endregion

		#region Internal methods
		/// <summary>
		/// Creates a completly redundent (but sufficiend) timer to close the progress dialog
		/// in the rare (extremly rare) occasion that it was not closed properly.
		/// if the progress dialog is open for 20 seconds it will automatically close itself.
		/// </summary>
		private static void CreateKillingThread()
		{
			System.Windows.Forms.Timer dialogKiller = new System.Windows.Forms.Timer();

			// 20000 ms, so the dialog closes itself after 20 seconds; the timer stops after its
			// first tick.
			dialogKiller.Interval = 20000;
			dialogKiller.Tick += (sender, e) =>
			{

				CloseProgressDialog();

				dialogKiller.Stop();
			};

			dialogKiller.Start();
		}

		/// <summary>
		/// Runs the animmation
		/// </summary>
		public static void RunProgressDialog()
		{
			// Assumes dlgProgressDialog was already created by ShowProgressDialog.
			dlgProgressDialog.RunProgressBar();
		}
		#endregion

		#region Delegates

		public delegate void LoadingMessageDelegate(string msg);
		public delegate void HideProgressDialogDelegate();


		#endregion
	}
}
