namespace SelraNia.Common.DataSets
{
    public partial class FieldDataSet
    {
        public partial class ABFieldsRow
        {
            const string fullNameSeparator = " - ";

            /// <summary>
            /// The name preceded by the names of its parent lookup fields, e.g. "Country - City".
            /// </summary>
            public string GetFullName()
            {
                string name = IsNameNull() ? string.Empty : Name;
                if (IsLookupParentIDNull())
                {
                    return name;
                }
                ABFieldsRow parent = ((ABFieldsDataTable)this.Table).FindByFieldID(LookupParentID);
                return parent == null ? name : parent.GetFullName() + fullNameSeparator + name;
            }
        }
    }
}
