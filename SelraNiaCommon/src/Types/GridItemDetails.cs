/*
 * Holds an item's IDs, type, status, rights, due and modified dates and read and quick flags as a
 * value type whose properties simply read and write private fields. Being a struct, it is copied
 * on every assignment or call, so setting a property on a copy leaves the original unchanged.
 * default(GridItemDetails) has zero IDs, false flags and DateTime.MinValue dates.
 */
using System;
namespace SelraNia.Common.Types
{
	public struct GridItemDetails
	{
		public long ItemID
		{
			get { return itemID; }
			set { itemID = value; }
		}

		public long TypeID
		{
			get { return typeID; }
			set { typeID = value; }
		}

		public DocTypeEnum ItemType
		{
			get { return itemType; }
			set { itemType = value; }
		}

		public StatusEnum Status
		{
			get { return status; }
			set { status = value; }
		}

		public DocRightsEnum Right
		{
			get { return right; }
			set { right = value; }
		}

		public DateTime DueDate
		{
			get { return dueDate; }
			set { dueDate = value; }
		}

		public DateTime ModifiedOnDate
		{
			get { return modifiedOnDate; }
			set { modifiedOnDate = value; }
		}

		public bool Read
		{
			get { return read; }
			set { read = value; }
		}

		public bool IsQuickDoc
		{
			get { return isQuickDoc; }
			set { isQuickDoc = value; }
		}

		/// <summary>
		/// Assigns all nine fields, as a struct constructor must; modifiedOn is stored as
		/// ModifiedOnDate.
		/// </summary>
		public GridItemDetails(long itemID, long typeID, DocTypeEnum itemType, StatusEnum status, DocRightsEnum right, DateTime dueDate, DateTime modifiedOn, bool read, bool isQuickDoc)
		{
			this.itemID = itemID;
			this.typeID = typeID;
			this.itemType = itemType;
			this.status = status;
			this.right = right;
			this.dueDate = dueDate;
			this.read = read;
			this.modifiedOnDate = modifiedOn;
			this.isQuickDoc = isQuickDoc;
		}

		private long itemID;
		private DocTypeEnum itemType;
		private long typeID;
		private StatusEnum status;
		private DocRightsEnum right;
		private DateTime dueDate;
		private DateTime modifiedOnDate;
		private bool read;
		private bool isQuickDoc;
	}
}
