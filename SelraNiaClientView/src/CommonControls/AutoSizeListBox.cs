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
		/// <summary>
		/// The width the columns left free when the last column was last stretched.
		/// </summary>
		private int m_freeWidth = int.MinValue;

		#region Constructor
		/// <summary>
		/// Default AutoSizeListBox constructor
		/// </summary>
		public AutoSizeListBox()
		{
			DoubleBuffered = true;
		}
		#endregion

		/// <summary>
		/// The list's width less its columns' widths.
		/// </summary>
		private int FreeWidth
		{
			get
			{
				int free = ClientSize.Width;
				foreach (ColumnHeader column in Columns)
					free -= column.Width;
				return free;
			}
		}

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
						if (View == System.Windows.Forms.View.Details && (Columns.Count > 0) && FreeWidth != m_freeWidth)
						{
							// A width of -2 sizes the column to its header, and on the last column
							// it takes up the remaining width. Doing this on a paint (message 15)
							// after the list or its columns changed width keeps the column filled
							// after resizes; on every paint it would redraw the list for ever, as
							// setting a width redraws it and reading it gives the width taken.
							Columns[Columns.Count - 1].Width = -2;
							m_freeWidth = FreeWidth;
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
