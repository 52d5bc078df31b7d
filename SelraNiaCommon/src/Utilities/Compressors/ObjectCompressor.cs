using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization;

using SelraNia.Common.Helpers;
using SelraNia.Common.Logging;
using SelraNia.Common.Streaming;

namespace SelraNia.Common.Utilities.Compressors
{
    /// <summary>
    /// ObjectCompressor class provides abilities to compress / decompress data 
    /// contained in objects.
    /// </summary>
    public static class ObjectCompressor
    {
        #region Serialization utilities

        /// <summary>
        /// Compresses an object's data into a gzip format in a stream. The resulting stream 
        /// is positioned to its beginning.
        /// </summary>
        /// <param name="obj">Object to compress.</param>
        /// <returns>Stream containing the compressed data.</returns>
        public static Stream CompressObjectToStream(object obj)
        {
            // Not disposed here because it is returned to the caller, who owns it and must dispose
            // it.
            SmartStream stream = new SmartStream();
            using (SmartStream serializationStream = new SmartStream())
            {
                ObjectSerializer.SerializeObjectToStream(obj, serializationStream);

                // compress the serialized stream
                using (Stream compressStream = ABCompressor.Instance.GetCompressionStream(stream))
                {
                    // Rewind after serializing, or the copy would read from the end and produce an
                    // empty archive.
                    serializationStream.Position = 0;
                    StreamingHelper.CopyStream(serializationStream, compressStream, 4096);
                    // Closing the compression stream flushes the final gzip block; the compression
                    // stream was opened with leaveOpen, so the outer stream stays open to be
                    // rewound and returned.
                    compressStream.Close();
                }
                serializationStream.Close();
            }
            // Rewound so callers can read the compressed bytes from the start.
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Compresses an object's data into a gzip format in a file.
        /// </summary>
        /// <param name="obj">Object to compress.</param>
        /// <param name="path">File path where to save the result.</param>
        /// <param name="fileMode">Mode for opening the file.</param>
        public static void CompressObjectToFile(object obj, string path, FileMode fileMode)
        {
            // 4096 bytes is the default write buffer size.
            CompressObjectToFile(obj, path, fileMode, 4096);
        }

        /// <summary>
        /// Compresses an object's data into a gzip format in a file and allows to enter
        /// the buffer size for writing the file to the disk.
        /// </summary>
        /// <param name="obj">Object to compress.</param>
        /// <param name="path">File path where to save the result.</param>
        /// <param name="fileMode">Mode for opening the file.</param>
        /// <param name="bufferSize">Buffer size used while writing the file to the disk.</param>
        public static void CompressObjectToFile(object obj, string path, FileMode fileMode, int bufferSize)
        {
            // validate the arguments
            ExceptionHelper.ThrowIfArgumentNull(path, "path");

            // compress the object
            using (Stream objectStream = CompressObjectToStream(obj))
            {
                // save the stream to the specified file  
                using (FileStream compressedStream = new FileStream(
                    path, fileMode,
                    FileAccess.Write, FileShare.None))
                {
                    // Only the compressed form reaches the file; FileShare.None blocks other
                    // readers and writers while it is written.
                    StreamingHelper.CopyStream(objectStream, compressedStream, bufferSize);
                }
            }
        }

        /// <summary>
        /// Compresses an object's data into a gzip format in an byte array.
        /// </summary>
        /// <param name="obj">Object to compress.</param>
        /// <returns>Byte array containing the compressed data.</returns>
        public static byte[] CompressObjectToBytes(object obj)
        {
            // The stream is not disposed here. Convert.ToInt32 throws OverflowException if the
            // compressed size exceeds int.MaxValue.
            Stream compressedStream = CompressObjectToStream(obj);
            byte[] compressedBytes = BytesHelper.StreamToBytes(compressedStream,
                Convert.ToInt32(compressedStream.Length));
            
            return compressedBytes;
        }

        #endregion

        #region Decompression utilities

        /// <summary>
        /// Decompresses object that is compressed in gzip format in byte array.
        /// </summary>
        /// <param name="compressedBytes">Bytes containing the compressed data.</param>
        /// <param name="binder">Type binder to use for dynamic type loading.</param>
        /// <returns>Decompressed object.</returns>
        public static object DecompressObject(byte[] compressedBytes, SerializationBinder binder)
        {
            // Always uses the shared GZip instance, so the bytes must carry a standard gzip
            // header.
            byte[] expandedData = ABCompressor.Instance.Decompress(compressedBytes);
            return ObjectSerializer.DeserializeObjectFromBytes(expandedData, binder);
        }

        /// <summary>
        /// Decompresses object that is compressed in gzip format in a base-64 string.
        /// </summary>
        /// <param name="base64String">Base64 encoded string.</param>
        /// <param name="binder">Type binder to use for dynamic type loading.</param>
        /// <returns>Decompressed object.</returns>
        public static object DecompressObject(string base64String, SerializationBinder binder)
        {
            // Throws FormatException if the text is not valid base-64.
            byte[] compressedBytes = Convert.FromBase64String(base64String);
            return DecompressObject(compressedBytes, binder);
        }

        /// <summary>
        /// Decompresses object that is compressed in gzip format in a file.
        /// </summary>
        /// <param name="path">File path where to load the decompressed stream from.</param>
        /// <returns>Decompressed object.</returns>
        public static object DecompressObjectFromFile(string path)
        {
            // A null binder leaves type resolution to the serializer.
            return DecompressObjectFromFile(path, null);
        }

        /// <summary>
        /// Decompresses object that is compressed in gzip format in a file.
        /// </summary>
        /// <param name="path">File path where to load the decompressed stream from.</param>
        /// <param name="binder">Type binder to use for dynamic type loading.</param>
        /// <returns>Decompressed object.</returns>
        public static object DecompressObjectFromFile(string path, SerializationBinder binder)
        {
            return DecompressObjectFromFile(path, binder, 4096);
        }

        /// <summary>
        /// Decompresses object that is compressed in gzip format in a file.
        /// </summary>
        /// <param name="path">File path where to load the decompressed stream from.</param>
        /// <param name="binder">Type binder to use for dynamic type loading.</param>
        /// <param name="bufferSize">The size of the buffer in bytes.</param>
        /// <returns>Decompressed object.</returns>
        public static object DecompressObjectFromFile(string path, SerializationBinder binder,
            int bufferSize)
        {
            // validate the arguments
            ExceptionHelper.ThrowIfArgumentNull(path, "path");
            // Checked before the file is opened, although this overload reads the whole file in
            // one call and does not pass the buffer size on.
            if (bufferSize <= 0)
            {
                throw new ArgumentOutOfRangeException("bufferSize", "Buffer size must be positive.");
            }

            // read the file into the memory 
            byte[] compressedData;
            using (FileStream fileStream = new FileStream(
                   path, FileMode.Open,
                   FileAccess.Read, FileShare.None))
            {
                // The whole file is held in memory, so its size is bounded by what a byte array
                // can hold.
                compressedData = new byte[fileStream.Length];
                // A single Read call; the return value is not checked.
                fileStream.Read(compressedData, 0, Convert.ToInt32(fileStream.Length));
            }

            // process a object in the memory
            return DecompressObject(compressedData, binder);
        }

        #endregion
    }
}
