/*
 * Exit-point callers hand a table row and its data sets to each plug-in module, before and after
 * that row is converted. The before-conversion caller passes the type id by reference, so each
 * module sees the value left by the previous one. Once a module cancels, the remaining modules are
 * skipped. The after-conversion caller lets modules replace the item that was added.
 */
using SelraNia.Client.Common.ExitPoints;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.ExitPoints;
using SelraNia.Document.Common.Interfaces.Host;

namespace SelraNia.Document.Logic.ActionTables
{
	/// <summary>
	/// Holds the values of one row, with optional start and due dates and extra string pairs in
	/// CustomFields.
	/// </summary>
	internal class RowContent
	{
		public string Subject;
		public string DescriptionText;
		public string DescriptionHtml;
		public string To;
		public string From;
		public string CC;
		public System.Nullable<System.DateTime> StartDate;
		public System.Nullable<System.DateTime> DueDate;
		public System.Collections.Generic.Dictionary<string, string> CustomFields = new System.Collections.Generic.Dictionary<string, string>();
	}

	public class RowConversionEndedExitPointCaller : ExitPointCaller<IWordActionTabelsRowConversionEnd, bool>
	{
		public IRowWrapper Row{ get; protected set; }

		public CDocDataSet[] Data { get; protected set; }

		public CDocDataSet AddedItem { get; protected set; }

		public RowConversionEndedExitPointCaller(IRowWrapper row, CDocDataSet[] data, CDocDataSet addedItem)
		{
			if (row == null)
			{
				throw new System.ArgumentNullException("row");
			}
			else if (data == null)
			{
				throw new System.ArgumentNullException("data");
			}
			else if (addedItem == null)
			{
				throw new System.ArgumentNullException("addedItem");
			}

			this.Row = row;
			this.Data = data;
			this.AddedItem = addedItem;
		}

		public override IExitPointResult<bool> CallInterfaceMethod(IExitPointModule<IWordActionTabelsRowConversionEnd> module, int moduleIndex, IExitPointResult<bool> previousResult)
		{
			CDocDataSet addedItem = this.AddedItem;

			// A property cannot be passed by ref, so a local is used; a replacement made by this
			// module is stored back, and the next module receives it.
			var res = module.Instance.AfterRowConversion(this.Row.NativeObject, this.Data, ref addedItem);
			this.AddedItem = addedItem;

			return res;
		}
	}

	public class RowConversionExitPointCaller : ExitPointCaller<IWordActionTabelsRowConversionStart, bool>
	{
		public IRowWrapper Row { get; protected set; }

		public CDocDataSet[] Data { get; protected set; }

		public long TypeID { get; protected set; }

		public bool Cancel { get; protected set; }

		public RowConversionExitPointCaller(IRowWrapper row, CDocDataSet[] data, long typeId)
		{
			if (row == null)
			{
				throw new System.ArgumentNullException("row");
			}
			else if (data == null)
			{
				throw new System.ArgumentNullException("data");
			}
			else if (typeId < 0)
			{
				// Zero is accepted; only negative type ids are rejected.
				throw new System.ArgumentOutOfRangeException("typeId");
			}

			this.Row = row;
			this.Data = data;
			this.TypeID = typeId;
			this.Cancel = false;
		}

		public override IExitPointResult<bool> CallInterfaceMethod(IExitPointModule<IWordActionTabelsRowConversionStart> module, int moduleIndex, IExitPointResult<bool> previousResult)
		{
			// After any module has canceled, later modules are not called and the previous result
			// is returned unchanged.
			if (this.Cancel)
				return previousResult;

			long typeID = this.TypeID;
			var res = module.Instance.BeforeRowConversion(this.Row.NativeObject, this.Data, ref typeID);

			// Stored back so the next module starts from this value, and TypeID ends up holding
			// the id as changed by all modules that ran.
			this.TypeID = typeID;
			if (res.Status == ExitPointStatus.Canceled)
				this.Cancel = true;
			return res;
		}
	}
}
