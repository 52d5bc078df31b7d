/*
 * Flags for an assembly-info query, each a distinct bit value.
 */
namespace SelraNia.Client.Common.Utils
{
    public enum QUERYASMINFO_FLAG
    {
        QUERYASMINFO_FLAG_VALIDATE = 0x1,
        QUERYASMINFO_FLAG_GETSIZE = 0x2
    }
}
