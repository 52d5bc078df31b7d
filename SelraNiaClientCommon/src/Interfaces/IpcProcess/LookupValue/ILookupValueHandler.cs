/*
 * Lookup values of a field for an account, organized under a parent lookup ID. Supports reading,
 * text search, counting, adding, and enabling or disabling values.
 */
using SelraNia.Client.Common.IPC.Attributes;
using SelraNia.Common.DataSets;
using SelraNia.Common.Types;

namespace SelraNia.Client.Common.Interfaces.IpcProcess.LookupValue
{
	[WellKnownClientType("lookupvaluehandler.rem")]
	public interface ILookupValueHandler
	{
		LookupValueDataSet GetLookupValuesByParent(long accountID, long fieldID, long parentLookupID);

		/// <summary>
		/// Text search within one field and parent. The search enum picks how the like string is
		/// matched.
		/// </summary>
		LookupValueDataSet GetLookupValuesByString(long accountID, long fieldID, long parentLookupID,
																								 string like, LookupValueSearchEnum searchType);

		int CountLookupValues(long accountID, long fieldID, long parentLookupID);

		LookupValueDataSet AddLookupValue(long accountID, long fieldID, long parentLookupID, string lookupValue);

		/// <summary>
		/// Multi variants take arrays and return one data set for the whole batch.
		/// </summary>
		LookupValueDataSet AddLookupValueMulti(long accountID, long fieldID, long parentLookupID, string[] lookupValues);

		LookupValueDataSet SetEnabledState(long accountID, long lookupID, bool on);

		LookupValueDataSet SetEnabledStateMulti(long accountID, long[] lookupIDs, bool on);

		LookupValueDataSet GetLookupValue(long accountID, long lookupID);
		LookupValueDataSet GetLookupValuesByIDs(long accountID, long[] lookupIDs);
		LookupValueDataSet GetLookupValues(long accountID, EntityIDDataSet idDS);
	}
}
