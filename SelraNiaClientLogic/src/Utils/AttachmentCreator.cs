/*
 * Turns one template attachment row into a new row in a document's attachments table, owned by a
 * given user row. The constructor stores the template row, the target table, the user row and the
 * user ID, and CreateAttachment reads them to build the row and add it.
 */
using System;
using SelraNia.Client.Common.Utils;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;

namespace SelraNia.Client.Logic.Utils
{
	class AttachmentCreator : IAttchmentCreator
	{
		private CTemplateDataset.TemplateAttachmentsRow _attachment;
		private long _userID;
		private CDocDataSet.AttachmentsDataTable _attachmentsTable;
		private CDocDataSet.UsersRow _userRow;

		public CDocDataSet.AttachmentsDataTable AttachmentsTable
		{
			get { return _attachmentsTable; }
			set { _attachmentsTable = value; }
		}

		public long UserID
		{
			get { return _userID; }
			set { _userID = value; }
		}

		public CTemplateDataset.TemplateAttachmentsRow Attachment
		{
			get { return _attachment; }
			set { _attachment = value; }
		}

		public CDocDataSet.UsersRow UserRow
		{
			get { return _userRow; }
			set { _userRow = value; }
		}


		public AttachmentCreator(CTemplateDataset.TemplateAttachmentsRow attachment, CDocDataSet.AttachmentsDataTable attachmentsTable, CDocDataSet.UsersRow userRow, long userID)
		{
			Attachment = attachment;
			AttachmentsTable = attachmentsTable;
			UserID = userID;
			UserRow = userRow;
		}

		public CDocDataSet.AttachmentsRow CreateAttachment()
		{
			// AddAttachmentsRow both builds the row and appends it to the table. Notes and display
			// text that are database-null become null, and the creation time is the local current
			// time.
			CDocDataSet.AttachmentsRow attachmentRow = AttachmentsTable.AddAttachmentsRow(
				_attachment.Name,
				_attachment.AttachType,
				_attachment.IsNotesNull() ? null : _attachment.Notes,
				DateTime.Now,
				UserRow,
				null,
				null,
				_attachment.IsDisplayTextNull() ? null : _attachment.DisplayText,
				true,
				true
				);

			// Overwritten after the add, so the new row carries the template attachment's ID.
			attachmentRow.AttachID = _attachment.AttachID;

			return attachmentRow;
		}
	}
}
