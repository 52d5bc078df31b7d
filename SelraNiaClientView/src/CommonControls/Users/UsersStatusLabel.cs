using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using SelraNia.Client.Common.Resolve;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.Common.View;
using SelraNia.Common.Logging;
using System.Data;
using SelraNia.Common.Types;

namespace SelraNia.Client.View.CommonControls.Users {
	public class UsersStatusLabel : Label, ICDocBindable {

		private long userID;
		private CDocDataSet data;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DocRightsEnum role;
		/// <summary>
		/// Tells the binder from which user table it should get its string
		/// </summary>
		[DefaultValue(DocRightsEnum.RECIPIENT)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public DocRightsEnum Role {
			get { return role; }
			set { role = value; }
		}
		
		public void DataBind(long userID, CDocDataSet data, CTemplateDataset template) {
			this.userID = userID;
			this.data = data;
			SetText();
		}

		public void UndoDataBind() {
		}

		private void SetText() {
            
			// Only ADMINISTRATOR, RECIPIENT and VIEWER are handled. Any other role blanks the text
			// and logs a warning.
			switch (role) {
				case DocRightsEnum.ADMINISTRATOR:
					SetTextForAdmin();
					break;
				case DocRightsEnum.RECIPIENT:
					// Both recipient columns must be non-null, otherwise the existing text is left
					// unchanged. Document type 2 shows the plain list, and other types show it
					// with statuses.
					if (!data.PrimaryDoc.IsRecipientsWithStatusNull() && !data.PrimaryDoc.IsRecipientsNull()) {
						if (data.PrimaryDoc.DocType == 2) {
							Text = data.PrimaryDoc.Recipients;
						} else {
							Text = data.PrimaryDoc.RecipientsWithStatus;
						}
                        break;
					}
					break;
				case DocRightsEnum.VIEWER:
					if (!data.PrimaryDoc.IsViewersNull()) {
						Text = data.PrimaryDoc.Viewers;
					} else {
						Text = string.Empty;
					}
					break;
				default:
					Text = string.Empty;
					Log.ClientLog.WarnFormat("{0} : {1}", "Wrong role for user lable is given", role);
					break;
			}
		}

		private void SetTextForAdmin() {
			long userid = data.PrimaryDoc.FromUser;
			string sqlFilter = string.Format("{0}={1}", data.Users.PrincipalIDColumn.ColumnName, userid);
			// If the sender has no row in Users, the label is left blank.
			CDocDataSet.UsersRow[] rows = (CDocDataSet.UsersRow[])data.Users.Select(sqlFilter);

			if (rows.Length == 0) {
				Text = string.Empty;
			} else if (!rows[0].IsPrincipalNameNull()) {
				Text = rows[0].PrincipalName;
			}
		}
	}
}
