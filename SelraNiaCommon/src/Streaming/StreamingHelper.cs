/*
 * Reads a stream in chunks of a fixed size and passes each chunk to a callback. Copying is built
 * on this by supplying a callback that writes each chunk to the destination and reports a running
 * total.
 */
using System;
using System.IO;

namespace SelraNia.Common.Streaming
{
	public static class StreamingHelper
	{
		public delegate void StreamProgressDelegate(long totalBytes, long bytesRead);

		public static void ReadStream(Stream st, int bufferSize, StreamReadingHandler readingHandler)
		{
			if(st == null)
				throw new ArgumentNullException("st");

			// The stream must report Length, and it is read from its current position.
			ReadStream(st, st.Length, bufferSize, readingHandler);
		}

		public static void ReadStream(Stream st, long streamLength, int bufferSize, StreamReadingHandler readingHandler)
		{
			if(st == null)
				throw new ArgumentNullException("st");
			if(bufferSize < 1)
				throw new ArgumentOutOfRangeException("bufferSize" ,"Buffer size must be 1 or greater.");
			if(readingHandler == null)
				throw new ArgumentNullException("readingHandler");
		
			long numberOfBytesRead = 0;
			int numberOfBytesToRead = bufferSize;
			byte[] buffer = new byte[bufferSize];
			bool handlerRequestsToStop = false;

			// The loop ends when the expected length is reached, when a read returns zero bytes,
			// or when the handler sets the stop flag. Example: a length of 10 with a buffer of 4
			// reads 4, then 4, then 2, and then stops on 0 bytes left.
			while(true)
			{
				// The remaining length is kept as long, so streams over Int32.MaxValue are supported.
				long bytesLeftToRead = streamLength - numberOfBytesRead;

				if(bytesLeftToRead < bufferSize)
				{
					if(bytesLeftToRead == 0)
						// Finished reading the stream:
						break;

					numberOfBytesToRead = (int)bytesLeftToRead;
				}

				int bytesReadCount = st.Read(buffer, 0, numberOfBytesToRead);
				// The handler runs before the zero check, so it also receives a zero-length chunk
				// when the stream ends before the expected length.
				readingHandler(buffer, bytesReadCount, ref handlerRequestsToStop);

				if(handlerRequestsToStop)
					// Caller requested to stop:
						break;

				if(bytesReadCount == 0)
					// End of stream reached:
					break;

				// The counter advances by the bytes actually returned.
				numberOfBytesRead += bytesReadCount;
			}
		}

		public static void CopyStream(Stream src, Stream dst, int bufferSize)
		{
			if(src == null)
				throw new ArgumentNullException("src");

			// src.Length is taken as the amount to copy, so src should be positioned at 0 to copy
			// the whole stream.
			CopyStream(src, src.Length, dst, bufferSize);
		}

		public static void CopyStream(Stream src, long length, Stream dst, int bufferSize)
		{
			CopyStream(src, length, dst, bufferSize, null);
		}

		public static void CopyStream(Stream src, long length, Stream dst, int bufferSize, StreamProgressDelegate progressDelegate)
		{
			if (src == null)
				throw new ArgumentNullException("src");
			if (dst == null)
				throw new ArgumentNullException("dst");

			long bytesRead = 0;
			// The captured bytesRead accumulates across calls, so progressDelegate receives the
			// running total against the expected length.
			StreamReadingHandler readingHandler = delegate(byte[] buffer, int currentBytesRead, ref bool cancel)
			                                      	{
			                                      		dst.Write(buffer, 0, currentBytesRead);
			                                      		bytesRead += currentBytesRead;
														if(progressDelegate != null)
															progressDelegate(length, bytesRead);
			                                      	};

			ReadStream(src, length, bufferSize, readingHandler);
		}
	}
}
