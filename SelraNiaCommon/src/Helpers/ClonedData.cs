/*
 * Carries the result of a cloning step: the cloned document items, and a map from each old
 * reference to its new one.
 */
using System.Collections.Generic;
using System.Diagnostics;

using SelraNia.Common.Entities;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Meeting;

namespace SelraNia.Common.Helpers
{
	public class ClonedData
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<DocumentItem> _docItemList;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Dictionary<string, string> _guidMapping;

		/// <summary>
		/// Document items which have been cloned
		/// </summary>
		public List<DocumentItem> DocItemList
		{
			[DebuggerNonUserCode()]
			get { return _docItemList; }
			[DebuggerNonUserCode()]
			set { _docItemList = value; }
		}

		/// <summary>
		/// key = the old reference
		/// value = the new reference
		/// </summary>
		public Dictionary<string, string> GuidMapping
		{
			[DebuggerNonUserCode()]
			get { return _guidMapping; }
			[DebuggerNonUserCode()]
			set { _guidMapping = value; }
		}

		/// <summary>
		/// Stores the given list and dictionary themselves rather than copies, so later changes
		/// made through either side are seen by both.
		/// </summary>
		public ClonedData(List<DocumentItem> docData, Dictionary<string, string> guids)
		{
			_docItemList = docData;
			_guidMapping = guids;
		}
	}
}
