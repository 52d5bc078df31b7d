/*
 * Holds a string ID with a lower and an upper single-precision bound; nothing checks that Lower
 * stays below Upper.
 */
using System;

namespace SelraNia.Client.View
{
    public class FieldDefaultRange
    {
        public string ID
        {
            get;
            set;
        }
        public Single Lower
        {
            get;
            set;
        }
        public Single Upper
        {
            get;
            set;
        }
    }
}
