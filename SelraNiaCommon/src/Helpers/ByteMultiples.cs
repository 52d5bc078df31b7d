/*
 * Byte size units from Bytes as 0 to GigaBytes as 3.
 */
namespace SelraNia.Common.Helpers
{
    public enum ByteMultiples
    {
        Bytes,
        KiloBytes,
        MegaBytes,
        GigaBytes
    }
}
