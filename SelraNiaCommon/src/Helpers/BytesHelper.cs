/*
 * Reads files and streams into byte arrays and renders byte counts as text with a binary unit. The
 * StreamToBytes overloads all lead into one loop that grows a buffer chunk by chunk, so the
 * stream's length need not be known. GetFileAsBytes opens the file with sharing for read and write
 * and uses the length-based QuickStreamToBytes instead. FormatBytes picks the largest unit the
 * count reaches and leaves the division to GetByteSize, which also reports the unit symbol used in
 * the text.
 */
using System;
using System.IO;

namespace SelraNia.Common.Helpers
{
    public static class BytesHelper
    {
        /// <summary>
        /// Step between units: 1024 bytes per KB, 1024 KB per MB, 1024 MB per GB.
        /// </summary>
        public const int BYTE_MULTIPLIER = 1024;

        private const int defaultInitSize = 1024;
        private const int defaultChunkSize = 4096;

        #region Properties

        #endregion

        #region Public Methods

        public static byte[] GetFileAsBytes (string filePath)
        {
            // FileShare.ReadWrite lets the file be opened even while another handle holds it open
            // for writing.
            using (FileStream fileStream = new FileStream(filePath, FileMode.Open,
                    FileAccess.Read, FileShare.ReadWrite))
            {
                return QuickStreamToBytes(fileStream);
            }
        }

        public static byte[] StreamToBytes(Stream stream)
        {
            return StreamToBytes(stream, defaultInitSize, defaultChunkSize);
        }

        public static byte[] StreamToBytes(Stream stream, int initSize)
        {
            return StreamToBytes(stream, initSize, defaultChunkSize);
        }

        /// <summary>
        /// Reads until Read returns 0. Before each read the buffer grows by chunkSize if the next
        /// chunk would not fit, and at the end it is trimmed to the bytes read. With initSize 1024
        /// and chunkSize 4096: 0 + 4096 exceeds 1024, so the buffer becomes 5120; a read of 100
        /// bytes moves readIndex to 100; 4196 fits in 5120, the next read returns 0, and the array
        /// is cut to 100 bytes.
        /// </summary>
        public static byte[] StreamToBytes(Stream stream, int initSize, int chunkSize)
        {
            int readIndex = 0;
            int totalReadCount = 0;

            byte[] fullData = new byte[initSize];

            while (true)
            {
                int prospectiveMaxCount = readIndex + chunkSize;
                int delta = prospectiveMaxCount - fullData.Length;
                if (delta > 0) Array.Resize(ref fullData, fullData.Length + chunkSize);

                int readCount = stream.Read(fullData, readIndex, chunkSize);
                if (readCount == 0) break;

                readIndex += readCount;
                totalReadCount += readCount;
            }

            // An empty stream gives an empty array.
            if (totalReadCount < fullData.Length) Array.Resize(ref fullData, totalReadCount);

            return fullData;
        }

        public static byte[] QuickStreamToBytes(Stream stream)
        {
            // The array is sized from stream.Length, so the stream must report a length, and a
            // single Read fills it from the current position.
            byte[] buff = new byte[stream.Length];
            stream.Read(buff, 0, (int)stream.Length);
            return buff;
        }

        public static string FormatBytes(long byteCount)
        {
            // Negative counts are rejected; 0 formats in Bytes.
            if (byteCount < 0)
                throw new ArgumentOutOfRangeException("byteCount");

            ByteMultiples byteMultiple = ByteMultiples.Bytes;
            // Each threshold is nested inside the previous one, so the largest unit reached wins:
            // 1536 gives KiloBytes, 5,242,880 gives MegaBytes.
            if (byteCount >= BYTE_MULTIPLIER)
            {
                byteMultiple = ByteMultiples.KiloBytes;
                if (byteCount >= (BYTE_MULTIPLIER * BYTE_MULTIPLIER))
                {
                    byteMultiple = ByteMultiples.MegaBytes;
                    if (byteCount >= (BYTE_MULTIPLIER * BYTE_MULTIPLIER * BYTE_MULTIPLIER))
                        byteMultiple = ByteMultiples.GigaBytes;
                }
            }

            return FormatBytes(byteCount, byteMultiple);
        }

        public static string FormatBytes(long byteCount, ByteMultiples bm)
        {
            ByteMultipleSymbols symbol;
            double size = GetByteSize(byteCount, bm, out symbol);

            // Uses one decimal place and group separators in the current culture; 1536 bytes in
            // KiloBytes gives 1.5 followed by the symbol's name, such as 1.5 KB.
            string sizeText = string.Format("{0:#,0.0} {1}", size, symbol);
            return sizeText;
        }

        public static double GetByteSize(long byteCount, ByteMultiples bm, out ByteMultipleSymbols symbol)
        {
            double bytes = Convert.ToDouble(byteCount);
            double size;

            // Divides by 1024 once for each step above Bytes, in double arithmetic so fractions
            // survive; a ByteMultiples value outside the four handled here throws
            // NotImplementedException.
            switch (bm)
            {
                case ByteMultiples.Bytes:
                    symbol = ByteMultipleSymbols.Bytes;
                    size = bytes;
                    break;

                case ByteMultiples.KiloBytes:
                    symbol = ByteMultipleSymbols.KB;
                    size = bytes / BYTE_MULTIPLIER;
                    break;

                case ByteMultiples.MegaBytes:
                    symbol = ByteMultipleSymbols.MB;
                    size = bytes / BYTE_MULTIPLIER / BYTE_MULTIPLIER;
                    break;

                case ByteMultiples.GigaBytes:
                    symbol = ByteMultipleSymbols.GB;
                    size = bytes / BYTE_MULTIPLIER / BYTE_MULTIPLIER / BYTE_MULTIPLIER;
                    break;

                default:
                    throw new NotImplementedException();
            }

            return size;
        }

        #endregion

    }
}
