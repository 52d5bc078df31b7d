using System;
using System.Diagnostics;
using System.IO;
using System.Security;
using SelraNia.Common.Utilities.Compressors;
using SelraNia.Shared.Resources.Messages;

namespace SelraNia.Common.Meeting
{
    /// <summary>
    /// Holds one shared instance, created once by the static constructor, that picks the handler
    /// matching how the data was stored.
    /// </summary>
    public class MeetingDataFactory
    {
		#region Inner Types

        /// <summary>
        /// GetStorageType never returns None; it only yields Cached or Zipped.
        /// </summary>
        public enum MeetingDataStorageType
        {
            None,
            Cached,
			Zipped,
        }

		#endregion

		#region Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly MeetingDataFactory m_instance;

		#endregion

		#region Constructors

		static MeetingDataFactory()
		{
			m_instance = new MeetingDataFactory();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>The instance.</value>
		public static MeetingDataFactory Instance
		{
            [DebuggerNonUserCode]
            get
            {
                return m_instance;
            }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Loads the meeting data.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <returns></returns>
		public MeetingData LoadMeetingData(string path)
		{
			if (File.Exists(path) == false)
			{
				throw new FileNotFoundException("Meeting file could not be found in path: " + path);
			}

			byte[] fileData;

			try
			{
				using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				{
					fileData = new byte[fileStream.Length];
					// A single Read call is assumed to fill the buffer; the int cast limits files
					// to int.MaxValue bytes.
					fileStream.Read(fileData, 0, (int)fileStream.Length);
				}
			}
			catch (SecurityException ex)
			{
				throw new InvalidOperationException(
					"Could not access the path " + path, ex);
			}

			return LoadMeetingData(fileData);
		}

		/// <summary>
		/// Loads the meeting data.
		/// </summary>
		/// <param name="dataFile">The data file.</param>
		/// <returns></returns>
		public MeetingData LoadMeetingData(byte[] dataFile)
		{
			if (dataFile == null)
			{
				throw new ArgumentNullException("dataFile");
			}

			MeetingData meetingData = null;

			// Anything that the meeting compressor does not recognize as compressed is treated as
			// cached data.
			switch (GetStorageType(dataFile))
			{
				case MeetingDataStorageType.Cached:
                    try
                    {
                        meetingData = MeetingCachedDataHandler.Instance.Load(dataFile);
                    }
                    catch (FileNotFoundException ex)
                    {
                        //This is the only assembly that VSTO is dependent on, and is the one
                        //that usualy failes, therefore, the assembly name is mentiond, to know to catch the exception
                        if (ex.Message.Contains("Microsoft.VisualStudio.Tools.Applications.Runtime"))
                        {
                            throw new VSTORequiredException(Errors.VSTORequiredToOpenDocument, ex);
                        }
                        else
                        {
                            throw;
                        }
                    }
					break;
				case MeetingDataStorageType.Zipped:
					meetingData = MeetingZippedDataHandler.Instance.Load(dataFile);
					break;
			}

			return meetingData;
		}

		/// <summary>
		/// Gets the type of the storage that is used for the given data.
		/// </summary>
		/// <param name="dataFile">The data file.</param>
		/// <returns></returns>
		public MeetingDataStorageType GetStorageType(byte[] dataFile)
		{
			MeetingDataStorageType returnValue;

			if (ABMeetingCompressor.Instance.IsCompressed(dataFile))
			{
				returnValue = MeetingDataStorageType.Zipped;
			}
			else
			{
				returnValue = MeetingDataStorageType.Cached;
			}

			return returnValue;
		}
		#endregion
    }
}
