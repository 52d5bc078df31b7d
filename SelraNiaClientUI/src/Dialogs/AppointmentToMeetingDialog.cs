using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

namespace SelraNia.Client.UI.Dialogs
{
	/// <summary>
	/// Asks how an Outlook appointment becomes a SelraNia meeting: as which user (the account or
	/// one it is a delegate of), of which meeting type, and optionally with which document file.
	/// </summary>
	public class AppointmentToMeetingDialog : Form
	{
		private readonly ComboBox m_delegates;
		private readonly ComboBox m_types;
		private readonly TextBox m_templateFile;

		public AppointmentToMeetingDialog()
		{
			Text = "Create meeting";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(380, 150);

			m_delegates = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(100, 12), Width = 268, DisplayMember = "Value", ValueMember = "Key" };
			m_types = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(100, 44), Width = 268, DisplayMember = "Value", ValueMember = "Key" };
			m_templateFile = new TextBox { Location = new Point(100, 76), Width = 236 };
			Button browse = new Button { Text = "...", Location = new Point(342, 75), Width = 26 };
			browse.Click += browse_Click;
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(212, 114) };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(293, 114) };
			Controls.AddRange(new Control[] {
				new Label { Text = "Work as:", Location = new Point(12, 15), AutoSize = true }, m_delegates,
				new Label { Text = "Type:", Location = new Point(12, 47), AutoSize = true }, m_types,
				new Label { Text = "Document:", Location = new Point(12, 79), AutoSize = true }, m_templateFile, browse, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;

			m_delegates.SelectedIndexChanged += (sender, e) => FillTypes();
			FillDelegates();
		}

		public long DelegateID
		{
			get { return m_delegates.SelectedValue is long ? (long)m_delegates.SelectedValue : -1; }
		}

		public long TypeID
		{
			get { return m_types.SelectedValue is long ? (long)m_types.SelectedValue : 0; }
		}

		public string TemplateFilePath
		{
			get { return m_templateFile.Text; }
		}

		private void FillDelegates()
		{
			var agent = ClientProxy.Instance.DelegateAgentAPI;
			var users = new List<KeyValuePair<long, string>>();
			users.Add(new KeyValuePair<long, string>(agent.UserAccountId, agent.GetUserName(agent.UserAccountId)));
			foreach (KeyValuePair<long, string> delegateOf in agent.DelegateOfList)
			{
				users.Add(delegateOf);
			}
			m_delegates.DataSource = users;
		}

		/// <summary>
		/// The meeting types are the chosen user's favourite meeting templates.
		/// </summary>
		private void FillTypes()
		{
			var types = new List<KeyValuePair<long, string>>();
			if (DelegateID > 0)
			{
				foreach (CSettingsDataSet.FavoriteTemplatesRow row in ClientProxy.Instance.DelegateAgentAPI.GetFavoriteTemplatesTableFromSettings(DelegateID, DocTypeEnum.Meeting))
				{
					types.Add(new KeyValuePair<long, string>(row.TemplateID, row.Name));
				}
			}
			m_types.DataSource = types;
		}

		private void browse_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dialog = new OpenFileDialog { Filter = "Word documents|*.doc;*.docx;*.dot;*.dotx" })
			{
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					m_templateFile.Text = dialog.FileName;
				}
			}
		}
	}
}
