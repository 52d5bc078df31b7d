/*
 * Callback that receives a buffer and its filled byte count; because cancel is passed by
 * reference, the caller sees any value the handler sets.
 */
namespace SelraNia.Common.Streaming
{
    public delegate void StreamReadingHandler(byte[] buffer, int bytesRead, ref bool cancel);
}
