/*
 * One search criterion as a criteria ID plus field, operator and value strings.
 */
using System;

namespace SelraNia.Common.Search.CriteriaInformation
{
    public struct FieldDescription
    {
        public int CriteriaID;
        public String Field;
        public String Operator;
        public String Value;
    }
}
