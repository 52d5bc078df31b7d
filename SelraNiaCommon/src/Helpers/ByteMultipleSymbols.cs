/*
 * Short unit symbols, Bytes to GB, in the same order as ByteMultiples.
 */
namespace SelraNia.Common.Helpers
{
    public enum ByteMultipleSymbols
    {
        Bytes,
        KB,
        MB,
        GB,
    }
}
