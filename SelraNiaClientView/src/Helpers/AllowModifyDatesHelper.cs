using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

namespace SelraNia.Client.View.Helpers
{
    /// <summary>
    /// Applies a type's rule on who else may change an item's dates.
    /// </summary>
    public static class AllowModifyDatesHelper
    {
        /// <summary>
        /// True when the rule allows it, and, when the rule names a list field, the item's value
        /// of that field is one of the rule's values.
        /// </summary>
        public static bool AllowModifyDatesCheck(AllowModifyDates allowModifyDates, CDocDataSet data)
        {
            if (!allowModifyDates.Allow)
            {
                return false;
            }
            if (allowModifyDates.Field <= 0)
            {
                return true;
            }
            foreach (CDocDataSet.CustomFieldsRow field in data.CustomFields)
            {
                if (field.RowState != System.Data.DataRowState.Deleted && field.DocID == data.PrimaryDoc.DocID
                    && field.FieldID == allowModifyDates.Field)
                {
                    return !field.IsIntValueNull() && allowModifyDates.Values.Contains(field.IntValue);
                }
            }
            return false;
        }
    }
}
