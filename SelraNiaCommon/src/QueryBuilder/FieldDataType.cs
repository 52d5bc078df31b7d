/*
 * Field data types as flags with one bit each, so sets combine, for example Text | Lookup is 9;
 * QueryEntryType tells folders from fields.
 */
using System;
using SelraNia.Common.Logging;


namespace SelraNia.Common.QueryBuilder
{
    [Flags]
    [Serializable]
    public enum FieldDataType
    {
        Text = 1,
        Number = 2,
        Date = 4,
        Lookup = 8,
        UserPicker = 16,
        Bool = 32,
        Query = 64,
        MultiLookup = 128,
        MultiUserPicker = 256
    }

    public enum QueryEntryType
    {
        Folder,
        Field
    }
}
