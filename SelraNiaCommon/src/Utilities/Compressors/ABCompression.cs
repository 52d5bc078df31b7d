/*
 * Compresses and decompresses byte arrays with GZip or Deflate and recognises compressed data by
 * its leading bytes. ABCompressor wraps a MemoryStream in a framework compression stream behind a
 * BufferedStream. ABMeetingCompressor reuses the GZip path but swaps the two GZip magic bytes for
 * its own pair on output and puts them back on a copy before decompressing. Each class has a
 * lazily created Instance, and the meeting one hides the base property.
 */
using System;
using System.IO;
using System.IO.Compression;
using SelraNia.Common.Helpers;
using SelraNia.Common.Logging;
using SelraNia.Common.Streaming;

namespace SelraNia.Common.Utilities.Compressors
{
    public class ABCompressor : ICompressor
    {
        /// <summary>
        /// The two GZip magic bytes; ABMeetingCompressor also uses them to restore its input before
        /// decompressing.
        /// </summary>
        protected static readonly byte[] gZipHeader = new byte[] { 0x1F, 0x8B };    // GZip header size = 2 bytes

        static ABCompressor instance;
        CompressAlgorithm algorithm;

        public ABCompressor(CompressAlgorithm algorithm)
        {
            this.algorithm = algorithm;
        }

        public static ABCompressor Instance
        {
            get
            {
                if (instance == null)
                    instance = new ABCompressor(CompressAlgorithm.GZip);
                return instance;
            }
        }

        public CompressAlgorithm Algorithm
        {
            get { return algorithm; }
        }

        public byte[] Header
        {
            get { return GetHeader(); }
        }

        /// <summary>
        /// Detects wether or not a bytearray has been compressed by this compressor.
        /// </summary>
        /// <param name="data">Bytes before decompressing.</param>
        /// <returns>True if bytearray was compressd by this compressor, false otherwise</returns>
        public bool IsCompressed(byte[] data)
        {
            // Compares only the leading bytes that both arrays hold, and null or empty data gives
            // false. For a Deflate instance, reading Header throws NotSupportedException.
            return StartsWith(data, Header);
        }

        /// <summary>
        /// Compresses a byte array. Default compress method uses GZip.
        /// </summary>
        /// <param name="bytes">Bytes to compress.</param>
        /// <returns>Compressed bytes.</returns>
        public virtual byte[] Compress(byte[] bytes)
        {
            ExceptionHelper.ThrowIfArgumentNull(bytes, "bytes");

            MemoryStream ms = new MemoryStream();
            Stream compressStream = GetCompressStream(ms,
                CompressionMode.Compress, true);
            compressStream.Write(bytes, 0, bytes.Length);

            // Closing the compression stream flushes the GZip trailer into ms; leaveOpen true
            // keeps ms usable so its bytes can be read afterwards.
            compressStream.Close();

            ms.Position = 0; // reset position of the memory stream            
            byte[] results = BytesHelper.StreamToBytes(ms, bytes.Length);
            ms.Close(); 
            ms.Dispose();
            return results;
        }

        public virtual Stream GetCompressionStream(Stream sourceStream)
        {
            // The returned stream leaves sourceStream open when closed, so the caller owns
            // sourceStream and must close the returned stream to finish the output.
            return GetCompressStream(sourceStream, CompressionMode.Compress, true);
        }

        public virtual byte[] Decompress(byte[] bytes)
        {
            MemoryStream ms = new MemoryStream(bytes);

            SmartStream smartStream = new SmartStream(ms);
            Stream compressStream = GetCompressStream(smartStream,
                 CompressionMode.Decompress, false);

            // With leaveOpen false, closing the compression stream also closes the SmartStream
            // over the input.
            byte[] decompressed = BytesHelper.StreamToBytes(compressStream, bytes.Length);
            compressStream.Close();
            compressStream.Dispose();
            smartStream.Close();
            smartStream.Dispose();
            return decompressed;
        }

        protected virtual byte[] GetHeader()
        {
            switch (algorithm)
            {
                case CompressAlgorithm.GZip:
                    return gZipHeader;

                default:
                    throw new NotSupportedException(algorithm.ToString());
            }
        }

        private bool StartsWith(byte[] data, byte[] header)
        {
            bool isMatch = false;

            if (data != null && header != null)
            {
                for (int i = 0; i < header.Length && i < data.Length; i++)
                {
                    isMatch = data[i] == header[i];
                    if (!isMatch) break;
                }
            }

            return isMatch;
        }

        private Stream GetCompressStream(Stream stream, CompressionMode mode)
        {
            // Here leaveOpen follows the mode: true when compressing, false when decompressing.
            return GetCompressStream(stream, mode, (mode == CompressionMode.Compress));
        }

        private Stream GetCompressStream(Stream stream, CompressionMode mode, bool leaveOpen)
        {
            Stream result = null;
            switch (algorithm)
            {
                case CompressAlgorithm.Deflate:
                    result = new DeflateStream(stream, mode, leaveOpen);
                    break;
                case CompressAlgorithm.GZip:
                    result = new GZipStream(stream, mode, leaveOpen);
                    break;
                default:
                    throw new NotImplementedException();
            }

            // Every compression stream is wrapped in a BufferedStream, whose Close also closes the
            // inner stream.
            return new BufferedStream(result);
        }
    }


    public class ABMeetingCompressor : ABCompressor
    {
        static ABMeetingCompressor s_instance;

        /// <summary>
        /// Replaces the GZip magic bytes in this compressor's output, so IsCompressed tells meeting
        /// data apart from plain GZip data.
        /// </summary>
        static readonly byte[] abMeetingHeader = new byte[] { 0xAB, 0xAB };    // AB header size = 2 bytes 

        public ABMeetingCompressor() : base(CompressAlgorithm.GZip) { }

        new public static ABMeetingCompressor Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new ABMeetingCompressor();
                }
                return s_instance;
            }
        }

        protected override byte[] GetHeader()
        {
            return abMeetingHeader;
        }

        public override byte[] Compress(byte[] bytes)
        {
            // GZip output always starts with a header longer than two bytes, so overwriting
            // indices 0 and 1 stays in range; for example 1F 8B 08 ... becomes AB AB 08 ....
            var result = base.Compress(bytes);
            int length = abMeetingHeader.Length;
            for (int i = 0; i < length; i++)
            {
                result[i] = abMeetingHeader[i];
            }

            return result;
        }

        public override byte[] Decompress(byte[] bytes)
        {
            // Input shorter than two bytes makes this loop throw IndexOutOfRangeException.
            int length = gZipHeader.Length;
            bytes = (byte[])bytes.Clone();
            for (int i = 0; i < length; i++)
            {
                // Restores the gzip magic in a copy before decompressing; the caller's array
                // keeps its meeting header.
                bytes[i] = gZipHeader[i];
            }

            return base.Decompress(bytes);
        }
    }
}
