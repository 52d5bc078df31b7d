/*
 * Chooses whether a stream is held in memory (0) or backed by a file (1).
 */
namespace SelraNia.Common.Streaming
{
    public enum StreamType
    {
        Memory = 0,
        File = 1
    }
}
