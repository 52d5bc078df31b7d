using System;
using System.Collections.Generic;
using System.Windows.Forms;

using SelraNia.Common.Logging;

namespace SelraNia.Client.View.CommonControls
{
	/// <summary>
	/// List view that stretches its last column to fill the remaining width.
	/// </summary>
	public class AutoSizeListBox : ListView
	{
		#region Constructor
		/// <summary>
		/// Default AutoSizeListBox constructor
		/// </summary>
		public AutoSizeListBox()
		{
			DoubleBuffered = true;
		}
		#endregion

		#region Overwrite Method
		/// <summary>
		/// Resizes the last column when the control paints in details view.
		/// </summary>
		protected override void WndProc(ref Message message)
		{
			try
			{
				switch (message.Msg)
				{
					//WM_PAINT
					case 15:
						if (View == System.Windows.Forms.View.Details && (Columns.Count > 0))
						{
							// A width of -2 sizes the column to its header, and on the last column
							// it takes up the remaining width. Doing this on every paint (message
							// 15) keeps the column filled after resizes.
							Columns[Columns.Count - 1].Width = -2;
						}
						break;
				}

				base.WndProc(ref message);
			}
			catch (System.Exception ex)
			{
				Log.ClientLog.Error(ex.Message, ex);
			}
		}
		#endregion
	}
}
