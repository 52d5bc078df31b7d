using Newtonsoft.Json;

namespace SelraNia.Office.Excel.Logic
{
    /// <summary>
    /// JSON for the values kept in the workbook: the row items, the report info and the lookup lists.
    /// </summary>
    public static class JSONHelper
    {
        public static string ToJSONReadOnly(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static T ToObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
