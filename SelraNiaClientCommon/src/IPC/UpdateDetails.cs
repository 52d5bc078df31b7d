/*
 * Serializable list of Int64 IDs tied to one principal ID, with a ranged copy that returns part of
 * the list as an array.
 */
using System;
using System.Collections.Generic;

namespace SelraNia.Client.Common.IPC
{
    [Serializable]
    public class UpdateDetails : ListWrapper<Int64>
    {
        private Int64 principalID;

        public UpdateDetails()
        {
        }

        public UpdateDetails(Int64 principalID)
            : this(principalID, new List<Int64>())
        {
        }

        public UpdateDetails(Int64 principalID, IEnumerable<Int64> collection)
            : base(collection)
        {
            PrincipalID = principalID;
        }

        public Int64 PrincipalID
        {
            get { return principalID; }
            private set { principalID = value; }
        }

        public Int32 Count
        {
            get { return list.Count; }
        }

        public Int64[] ToArray(Int32 startIndex, Int32 length)
        {
            Int64[] retVal = new Int64[]{};
            Int64[] temp = ToArray();
            // A negative start or length, or a start past the end, yields an empty array.
            if(0 > startIndex || 0 > length || startIndex >= temp.Length)
                return retVal;

            // The result always has exactly length slots. Slots past the end of the list stay 0.
            // For example, with the list [10, 20, 30], start 1 and length 4, the result is [20,
            // 30, 0, 0].
            retVal = new Int64[length];
            for(Int32 i=0; i<length; i++)
            {
                if (temp.Length == startIndex)
                    break;

                retVal[i] = temp[startIndex++];
            }
            return retVal;
        }
    }
}
