/*
 * Composite value key of two longs, where two keys are equal only when both PrimaryKey and
 * SecondaryKey match.
 */
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Entities;
using SelraNia.Common;
using SelraNia.Common.Types;
using SelraNia.Client.Common.Utils;

namespace SelraNia.Client.Logic.ServiceAgents.ClientCache
{
    public struct DoubleKey
    {
        public long PrimaryKey;
        public long SecondaryKey;
        /// <summary>
        /// The userID goes into PrimaryKey and the itemID into SecondaryKey.
        /// </summary>
        public DoubleKey(long userID, long itemID)
        {
            PrimaryKey = userID;
            SecondaryKey = itemID;
        }
        public override bool Equals(object obj)
        {
            if ((obj is DoubleKey) &&
                PrimaryKey == ((DoubleKey)obj).PrimaryKey &&
                    SecondaryKey == ((DoubleKey)obj).SecondaryKey)
                return true;
            else
                return false;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

}
