/*
 * Pairs a field's display string with its value, both plain public strings.
 */
namespace SelraNia.Client.Common.Utils
{
    public struct FieldValue
    {
        public string FieldDisplayString;
        public string Value;
    }

}
