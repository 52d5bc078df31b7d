/*
 * Forwards each lookup-value call of ILookupValue to the ILookupValueHandler from the inherited
 * GetRemoteObject, with arguments unchanged, and returns the handler's result. Apart from
 * CountLookupValues, every method returns a LookupValueDataSet, including the add and
 * enabled-state changes. The class has no access modifier, so it is internal to its assembly and
 * keeps no state of its own.
 */
#region

using SelraNia.Client.Common.Interfaces;
using SelraNia.Client.Common.Interfaces.IpcProcess.LookupValue;
using SelraNia.Common.DataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Types;
using SelraNia.Client.Common.Interfaces.ClientProxy;

#endregion

namespace SelraNia.Client.Process.Proxy.API
{
    class LookupValueAPI : Base, ILookupValue
    {
        // Implements ILookupValue

        public LookupValueDataSet GetLookupValuesByParent(long accountID, long fieldID, long parentLookupID)
        {
            return GetRemoteObject<ILookupValueHandler>().GetLookupValuesByParent(accountID, fieldID, parentLookupID);
        }

        /// <summary>
        /// like and searchType are passed through untouched, and the handler decides how the string
        /// is matched.
        /// </summary>
        public LookupValueDataSet GetLookupValuesByString(long accountID, long fieldID, long parentLookupID, string like, LookupValueSearchEnum searchType)
        {
            return GetRemoteObject<ILookupValueHandler>().GetLookupValuesByString(accountID, fieldID, parentLookupID, like, searchType);
        }

        public int CountLookupValues(long accountID, long fieldID, long parentLookupID)
        {
            return GetRemoteObject<ILookupValueHandler>().CountLookupValues(accountID, fieldID, parentLookupID);
        }

        public LookupValueDataSet AddLookupValue(long accountID, long fieldID, long parentLookupID, string lookupValue)
        {
            return GetRemoteObject<ILookupValueHandler>().AddLookupValue(accountID, fieldID, parentLookupID, lookupValue);
        }

        /// <summary>
        /// Sends the whole lookupValues array in one handler call instead of one AddLookupValue
        /// call per value.
        /// </summary>
        public LookupValueDataSet AddLookupValueMulti(long accountID, long fieldID, long parentLookupID, string[] lookupValues)
        {
            return GetRemoteObject<ILookupValueHandler>().AddLookupValueMulti(accountID, fieldID, parentLookupID, lookupValues);
        }

        public LookupValueDataSet SetEnabledState(long accountID, long lookupID, bool on)
        {
            return GetRemoteObject<ILookupValueHandler>().SetEnabledState(accountID, lookupID, on);
        }

        /// <summary>
        /// The lookupIDs array and a single shared on flag go to the handler in one call.
        /// </summary>
        public LookupValueDataSet SetEnabledStateMulti(long accountID, long[] lookupIDs, bool on)
        {
            return GetRemoteObject<ILookupValueHandler>().SetEnabledStateMulti(accountID, lookupIDs, on);
        }

        public LookupValueDataSet GetLookupValue(long accountID, long lookupID)
        {
            return GetRemoteObject<ILookupValueHandler>().GetLookupValue(accountID, lookupID);
        }

        public LookupValueDataSet GetLookupValuesByIDs(long accountID, long[] lookupIDs)
        {
            return GetRemoteObject<ILookupValueHandler>().GetLookupValuesByIDs(accountID, lookupIDs);
        }

        /// <summary>
        /// Takes its ids as an EntityIDDataSet, whereas GetLookupValuesByIDs takes a plain array.
        /// </summary>
        public LookupValueDataSet GetLookupValues(long accountID, EntityIDDataSet idDS)
        {
            return GetRemoteObject<ILookupValueHandler>().GetLookupValues(accountID, idDS);
        }
    }
}
