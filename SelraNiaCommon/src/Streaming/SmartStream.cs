using System;
using System.IO;
using SelraNia.Common.Logging;
using SelraNia.Common.Utilities;

namespace SelraNia.Common.Streaming
{
	/// <summary>
	/// SmartStream can manage your data between a MemoryStream and a FileStream depending on a maximum memory setting that you set.
	/// </summary>
	public class SmartStream : Stream
	{
		#region Member variables
		/// <summary>
		/// Reads and writes go to this stream; it begins as the memory stream and switches once to
		/// a file.
		/// </summary>
		private StreamType m_currentStreamType;
		private Stream m_currentStream;
		
		// The memory stream must be available at all times:
		private MemoryStream m_memoryStream;

		// The file stream is nullable:
		private FileStream m_fileStream;
		private string m_fileStreamPath;

		// Memory usage settings:
		private int m_maxMemorySize;
		#endregion

		#region Events
		public event EventHandler StreamTypeChanged;
		#endregion

		#region Properties
		/// <summary>
		/// Gets the current type of the stream.
		/// </summary>
		/// <value>The type of the stream.</value>
		public StreamType CurrentStreamType
		{
			get
			{
				return m_currentStreamType;
			}
		}
		#endregion

		#region Constructors
		public SmartStream(MemoryStream st, int maxMemorySize)
		{
			if(st == null)
				m_memoryStream = new MemoryStream();
			else
				m_memoryStream = st;

			// Zero or negative means no limit, stored as -1, so only an OutOfMemoryException
			// triggers the switch to a file.
			if(maxMemorySize > 0)
				m_maxMemorySize = maxMemorySize;
			else
				m_maxMemorySize = -1;

			m_currentStreamType = StreamType.Memory;
			m_currentStream = m_memoryStream;
		}

		public SmartStream(MemoryStream st)
			: this(st, -1)
		{
			//no need to do anything else here...
		}

		public SmartStream(int maxMemorySize) : this(null, maxMemorySize)
		{
			//no need to do anything else here...
		}

		public SmartStream()
			: this(null, -1)
		{
			//no need to do anything else here...
		}
		#endregion

		#region Public methods
		/// <summary>
		/// This method returns the internal memory buffer, equivalent to <see cref="System.IO.MemoryStream.GetBuffer"/>. If the current stream type is not Memory, an exception is thrown. you can call this method only when the <see cref="CurrentStreamType"/> is set to Memory.
		/// </summary>
		/// <returns></returns>
		public byte[] GetBuffer()
		{
			if(m_currentStreamType == StreamType.Memory)
				return m_memoryStream.GetBuffer();
			else
				throw new InvalidOperationException("The GetBuffer method is only available when the StreamType is set to 'Memory'." +
					" Check the 'CurrentStreamType' property to determine the stream type.");
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Converts the stream to a FileStream. This method is called internally when necessary and should not be called from outside the class.
		/// </summary>
		private void UpgradeToFileStream()
		{
			Log log = Log.GetLog();
			log.Debug("SmartStream: upgrading to a FileStream.");

			// The order matters: the file is created and filled before the memory is released and
			// the active stream is switched.
			CreateFileStream();
			CopyMemoryStreamToFileStream();

			// Release memory:
			m_memoryStream.Dispose();

			// Set state to File:
			m_currentStream = m_fileStream;
			m_currentStreamType = StreamType.File;
			OnStreamTypeChanged();
		}

		private void CreateFileStream()
		{
			// A fresh name in the temp folder; CreateNew throws if the file already exists.
			m_fileStreamPath = PathEx.GetNextAvailablePath(Path.GetTempPath(), "ABFileStream.dat");
			m_fileStream = new FileStream(m_fileStreamPath, FileMode.CreateNew, FileAccess.ReadWrite);
		}

		/// <summary>
		/// Copies the memory stream to file stream. When this method is called, we expect that the file stream is already created and available.
		/// </summary>
		private void CopyMemoryStreamToFileStream()
		{
			Log log = Log.GetLog();
			log.Debug("Copying memory stream to file stream. Memory stream size: " + m_memoryStream.Length.ToString());

			long position = m_memoryStream.Position;

			// Both streams are rewound so the whole memory content is copied from the start.
			m_memoryStream.Position = 0;
			m_fileStream.Position = 0;
			
			StreamingHelper.CopyStream(m_memoryStream, m_fileStream, 4096);

			m_fileStream.Position = position;

			log.Debug("Done copying. File size: " + m_fileStream.Length.ToString());
		}
		#endregion

		#region Overrides
		protected void OnStreamTypeChanged()
		{
			if(StreamTypeChanged != null)
				StreamTypeChanged(this, EventArgs.Empty);
		}

		public override bool CanRead
		{
			get
			{
				return m_currentStream.CanRead;
			}
		}

		public override bool CanSeek
		{
			get
			{
				return m_currentStream.CanSeek;
			}
		}

		public override bool CanWrite
		{
			get
			{
				return m_currentStream.CanWrite;
			}
		}

		public override void Flush()
		{
			m_currentStream.Flush();
		}

		public override long Length
		{
			get
			{
				return m_currentStream.Length;
			}
		}

		public override long Position
		{
			get
			{
				return m_currentStream.Position;
			}
			set
			{
				m_currentStream.Position = value;
			}
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			return m_currentStream.Read(buffer, offset, count);
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			return m_currentStream.Seek(offset, origin);
		}

		public override void SetLength(long value)
		{
			m_currentStream.SetLength(value);
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
            try
            {
                // The check adds the whole buffer length, not count; e.g. limit 100, length 90, a
                // 20-byte buffer with count 5 still switches to a file.
                if (m_currentStreamType == StreamType.Memory && m_maxMemorySize > 0 && (m_memoryStream.Length + buffer.Length) > m_maxMemorySize)
                    UpgradeToFileStream();

                m_currentStream.Write(buffer, offset, count);
            }
            catch(OutOfMemoryException)
            {
                // A failed memory write falls back to the file and retries the same bytes once.
                Log.GetLog().Warn("Out of memory exception was caught by the SmartStream.");
                UpgradeToFileStream();
                m_currentStream.Write(buffer, offset, count);
            }
		}

		/// <summary>
		/// Both streams are disposed and the temporary file is deleted; a failed delete is only
		/// logged.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			m_memoryStream.Dispose();

            if (m_fileStream != null)
                m_fileStream.Dispose();
			if(m_fileStreamPath != null && File.Exists(m_fileStreamPath))
			{
			    try
			    {
			        File.Delete(m_fileStreamPath);
			    }
			    catch (Exception ex)
			    {
			        Log.GetLog().Warn(String.Format("Could not delete temporary file '{0}'.", m_fileStreamPath), ex);
			    }
			}

		    base.Dispose(disposing);
		}
		#endregion
	}
}
