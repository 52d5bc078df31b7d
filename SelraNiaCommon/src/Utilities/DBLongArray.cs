using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace SelraNia.Common.Utilities
{
    /// <summary>
    /// Reads a list of ids kept in one database column. The column holds either a long[] or the
    /// ids as text separated by commas or semicolons, e.g. "12,15,20"; an empty or null column
    /// gives an empty array.
    /// </summary>
    public class DBLongArray
    {
        private readonly long[] _array;

        public DBLongArray(DataRow row, DataColumn column)
        {
            _array = Parse(row[column]);
        }

        /// <summary>
        /// The ids as they were in the column when this object was made.
        /// </summary>
        public long[] Array
        {
            get { return _array; }
        }

        private static long[] Parse(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return new long[0];
            }

            long[] longs = value as long[];
            if (longs != null)
            {
                return longs;
            }

            List<long> ids = new List<long>();
            foreach (string part in value.ToString().Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string trimmed = part.Trim();
                if (trimmed.Length > 0)
                {
                    ids.Add(long.Parse(trimmed, CultureInfo.InvariantCulture));
                }
            }
            return ids.ToArray();
        }
    }
}
