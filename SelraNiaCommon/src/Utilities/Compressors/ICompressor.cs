namespace SelraNia.Common.Utilities.Compressors
{
    /// <summary>
    /// Compression algorithms of System.IO.Compression.
    /// </summary>
    public enum CompressAlgorithm
    {
        GZip,
        Deflate
    }

    /// <summary>
    /// Compresses and decompresses byte arrays, and recognizes its own output.
    /// </summary>
    public interface ICompressor
    {
        byte[] Compress(byte[] bytes);

        byte[] Decompress(byte[] bytes);

        bool IsCompressed(byte[] data);
    }
}
