using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Common.Entities.Objects.Appointment;

namespace SelraNia.Client.UI.Dialogs
{
	/// <summary>
	/// Lists the SelraNia meetings an Outlook appointment refers to; the user picks the one to
	/// open. DocID is the chosen meeting, -1 while none is chosen.
	/// </summary>
	public class OpenMeetingListDialog : Form
	{
		private readonly ListBox m_list;
		private List<CalendarReferenceItem> m_items = new List<CalendarReferenceItem>();

		public OpenMeetingListDialog()
		{
			Text = "Open meeting";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(360, 220);

			m_list = new ListBox { Location = new Point(12, 12), Size = new Size(336, 160) };
			m_list.DoubleClick += (sender, e) => { if (m_list.SelectedIndex >= 0) DialogResult = DialogResult.OK; };
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(192, 184) };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(273, 184) };
			Controls.AddRange(new Control[] { m_list, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
		}

		public List<CalendarReferenceItem> CalendarReferenceItems
		{
			get { return m_items; }
			set
			{
				m_items = value ?? new List<CalendarReferenceItem>();
				m_list.Items.Clear();
				foreach (CalendarReferenceItem item in m_items)
				{
					m_list.Items.Add(string.Format("{0} ({1:g})", item.Subject, item.ScheduledTo));
				}
				if (m_list.Items.Count > 0)
				{
					m_list.SelectedIndex = 0;
				}
			}
		}

		public long DocID
		{
			get { return m_list.SelectedIndex >= 0 ? m_items[m_list.SelectedIndex].ID : -1; }
		}
	}
}
