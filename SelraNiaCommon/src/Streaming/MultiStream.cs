/*
 * Presents several added streams as one forward-only, read-only stream whose length is the sum of
 * their lengths at the moment each was added. Read walks the list in order and maps the global
 * position to an offset inside the matching stream. After each chunk it raises OnRead and, when
 * callback details were given, sends a SoapExtension progress notification. Closing or disposing
 * the MultiStream closes or disposes every added stream, and Dispose also empties the list.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SelraNia.Common.Streaming
{
	public class MultiStreamArgs : EventArgs
	{
		public readonly string _name;
		public readonly long _length;
		public readonly long _position;

		public MultiStreamArgs(string name, long length, long position)
		{
			_name = name;
			_length = length;
			_position = position;
		}

	    public string Name
		{
			get { return _name; }
		}

		public long Length
		{
			get { return _length; }
		}

		public long Position
		{
			get { return _position; }
		}
	}

	public class StreamInfo
	{
		public StreamInfo(long uid, string name, Stream stream)
		{
			Uid = uid;
			Name = name;
			Stream = stream;
		}

		public long Uid { get; set; }
		public string Name { get; set; }
		public Stream Stream { get; set; }
	}

	public class MultiStream : Stream
	{
		private long _length;
		private long _position;

		/// <summary>
		/// Streams in read order; their concatenation is the content of this stream.
		/// </summary>
		private readonly List<StreamInfo> _infoList;

		/// <summary>
		/// Null unless the second constructor was used, in which case NotifyCaller returns at once.
		/// </summary>
		private readonly SoapExtension.ProgressNotifierDetails _callbackDetails;

		private event EventHandler<MultiStreamArgs> _onRead;

		public MultiStream()
		{
			_length = 0;
			_position = 0;
			
			_infoList = new List<StreamInfo>();
		}

		public MultiStream(SoapExtension.ProgressNotifierDetails callbackDetails)
			: this()
		{
			_callbackDetails = callbackDetails;
		}

		public override bool CanRead
		{
			get { return true; }
		}

		public override bool CanSeek
		{
			get { return false; }
		}

		public override bool CanWrite
		{
			get { return false; }
		}

		public override void Flush()
		{
			throw new NotImplementedException();
		}

		public override long Length
		{
			get { return _length; }
		}

		public override long Position
		{
			get { return _position; }
			set { throw new NotImplementedException(); }
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			// Global offset where the current inner stream begins. Example: with streams of 10 and
			// 20 bytes and _position 15, the first is skipped because 15 is not below 10,
			// lastSegment becomes 10, and the second is read from its offset 5.
			long lastSegment = 0;

			int currentOffset = offset;
			int result = 0; //the total number of bytes read from this stream from current position

			//iterate over all streams, find the next one that has some bytes
			foreach (StreamInfo info in this._infoList)
			{
				//check if current stream has data at current data position
				if (_position < lastSegment + info.Stream.Length)
				{
					// The inner stream is repositioned on every read, so added streams must allow
					// setting Position.
					info.Stream.Position = _position - lastSegment;
					int bytesRead = info.Stream.Read(buffer, currentOffset, count);

					result += bytesRead; //advance total read counter
					currentOffset += bytesRead;
					_position += bytesRead; //advance the global position
			        FireOnRead(info.Name);
			        NotifyCaller(SoapExtension.ProgressStatus.Sending, info.Name);

			        // When the request is met the loop stops; otherwise count shrinks and the
			        // following streams supply the rest.
			        if (bytesRead >= count)
						//we're done
						break;
						
					count -= bytesRead;
				}
				lastSegment += info.Stream.Length;
			}

			return result;
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new NotImplementedException();
		}

		public override void SetLength(long value)
		{
			throw new NotImplementedException();
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			throw new NotImplementedException();
		}

		public override void Close()
		{
			foreach (StreamInfo info in this._infoList)
			{
				info.Stream.Close();
			}
			base.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				foreach (StreamInfo info in this._infoList)
				{
					info.Stream.Dispose();
				}

				this._infoList.Clear();
			}

			base.Dispose(disposing);
		}

		public event EventHandler<MultiStreamArgs> OnRead
		{
			add { _onRead += value; }
			remove { _onRead -= value; }
		}

		public void Add(StreamInfo info)
		{
			// The length is captured here, so later growth of an added stream is not reflected in
			// Length.
			_length += info.Stream.Length;
			_infoList.Add(info);
		}

		public void Add(long uid, string name, Stream stream)
		{
			StreamInfo info = new StreamInfo(uid, name, stream);
			Add(info);
		}

		private void FireOnRead(string name)
		{
			if (_onRead == null)
                return;
			
			// The args carry the overall length and the position after the chunk, not figures for
			// the inner stream.
			MultiStreamArgs streamArgs = new MultiStreamArgs(name, _length, _position);
			_onRead(this, streamArgs);
		}
        
        private void NotifyCaller(SoapExtension.ProgressStatus status, string name)
        {
            if (_callbackDetails == null)
                return;

            SoapExtension.ProgressNotifierEventArgs e = new SoapExtension.ProgressNotifierEventArgs(_callbackDetails.Guid, 
                (int) _position, _length, status, name);

            _callbackDetails.ProgressNotifierHandler(this, e);
        }
	}
}
