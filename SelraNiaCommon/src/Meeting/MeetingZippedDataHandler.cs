using System;
using System.Text;
using SelraNia.Common.Utilities;
using System.Xml.Serialization;
using SelraNia.Common.Logging;
using System.IO;
using SelraNia.Common.Utilities.Compressors;
using System.Diagnostics;
using System.Xml;
using System.Security;
using System.Runtime.Serialization;

namespace SelraNia.Common.Meeting
{
    public class MeetingZippedDataHandler : IMeetingDataHandler
    {
        #region Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly MeetingZippedDataHandler s_instance;
		/// <summary>
		/// The XML serializers are built once in the static constructor and shared by all calls.
		/// </summary>
		private static readonly XmlSerializer s_meetingMetaDataSerializer;
		private static readonly XmlSerializer s_meetingDataSerializer;

		private const string MeetingMetaDataFileExtension = "Xml";

		#endregion

		#region Constructors

		static MeetingZippedDataHandler()
		{
			s_instance = new MeetingZippedDataHandler();
			s_meetingMetaDataSerializer = SerializerFactory.Instance.CreateSerializer(typeof(MeetingMetaData));
			s_meetingDataSerializer = SerializerFactory.Instance.CreateSerializer(typeof(MeetingData));
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>The instance.</value>
		public static MeetingZippedDataHandler Instance
		{
            [DebuggerNonUserCode]
            get { return s_instance; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Loads the specified meeting.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <returns></returns>
		public MeetingData Load(string path)
		{
			MeetingData meetingData = new MeetingData();

			try
			{
				using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				{
					meetingData.MeetingFile = new byte[fileStream.Length];
					// A single Read call is assumed to fill the buffer; the int cast limits files
					// to int.MaxValue bytes.
					fileStream.Read(meetingData.MeetingFile, 0, (int)fileStream.Length);
				}
			}
			catch (SecurityException ex)
			{
				throw new InvalidOperationException(
					string.Format("Could not access the path '{0}", path), ex);
			}

			// The metadata file sits beside the meeting file with the same name and an Xml
			// extension, and must exist.
			meetingData.MeetingMetaData = LoadMetaData(path);

			return meetingData;
		}

		/// <summary>
		/// Loads the specified data file.
		/// </summary>
		/// <param name="dataFile">The data file.</param>
		/// <returns></returns>
		public MeetingData Load(byte[] dataFile)
		{
			if (ABMeetingCompressor.Instance.IsCompressed(dataFile) == false)
			{
				throw new InvalidOperationException("The given file is not compressed.");
			}

			MeetingData meetingData;

			byte[] decompressedFile = ABMeetingCompressor.Instance.Decompress(dataFile);

			using (MemoryStream stream = new MemoryStream(decompressedFile))
			{
				meetingData = (MeetingData)s_meetingDataSerializer.Deserialize(stream);
			}

			return meetingData;
		}

		/// <summary>
		/// Loads the meeting meta data file of the given path.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <returns></returns>
		public MeetingMetaData LoadMetaData(string path)
		{
			MeetingMetaData metaData;

			string metaDataPath = System.IO.Path.ChangeExtension(path, MeetingMetaDataFileExtension);

			if (File.Exists(metaDataPath) == false)
			{
				throw new FileNotFoundException(
					string.Format("Could not find meeting meta-data file: '{0}'", metaDataPath));
			}

			try
			{
				using (XmlTextReader xmlReader = new XmlTextReader(metaDataPath))
				{
                    // Leaving the resolver null stops the reader from loading external DTDs or
                    // entities while reading the metadata.
                    xmlReader.XmlResolver = null;
                    metaData = (MeetingMetaData)s_meetingMetaDataSerializer.Deserialize(xmlReader);
				}
			}
			catch (Exception ex)
			{
				// Any read or parse failure is reported as a SerializationException naming the
				// metadata path.
				throw new SerializationException(
					string.Format("Could not deserialize the meeting meta-data file: '{0}'", metaDataPath), ex);
			}

			return metaData;
		}

		/// <summary>
		/// Saves the specified meeting.
		/// </summary>
		/// <param name="meetingData">The meeting.</param>
		public byte[] Save(MeetingData meetingData)
		{
			MemoryStream dataStream = new MemoryStream();
			s_meetingDataSerializer.Serialize(dataStream, meetingData);

			// ToArray returns only the written bytes, so no trailing buffer space is compressed.
			return ABMeetingCompressor.Instance.Compress(dataStream.ToArray());
		}

		/// <summary>
		/// Saves the specified meeting.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="meetingData">The meeting.</param>
		public void Save(string path, MeetingData meetingData)
		{
            VerifyFolderTreeExists(path);

			using (FileStream fileStream = new FileStream(path, FileMode.Create))
			{
				fileStream.Write(meetingData.MeetingFile, 0, meetingData.MeetingFile.Length);
			}

			// The data file is written before its metadata; a failure here leaves a data file
			// without matching metadata.
			SaveMetaData(path, meetingData.MeetingMetaData);
		}

		/// <summary>
		/// Saves the specified data file.
		/// </summary>
		/// <param name="dataFile">The data file.</param>
		/// <param name="meetingData">The meeting data.</param>
		public void Save(ref byte[] dataFile, MeetingData meetingData)
		{
			dataFile = Save(meetingData);
		}

		/// <summary>
		/// Saves the meta data container file.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="meetingMetaData">The meeting meta data.</param>
		public void SaveMetaData(string path, MeetingMetaData meetingMetaData)
		{
            VerifyFolderTreeExists(path);

			string metaDataPath = System.IO.Path.ChangeExtension(path, MeetingMetaDataFileExtension);

			using (FileStream stream = new FileStream(metaDataPath, FileMode.Create))
			{
				using (XmlTextWriter xmlWriter = new XmlTextWriter(stream, Encoding.UTF8))
				{
					xmlWriter.Formatting = Formatting.Indented;
					s_meetingMetaDataSerializer.Serialize(xmlWriter, meetingMetaData);
				}
			}
		}

		/// <summary>
		/// Clears the specified path "Cache" and leaves the meta-data.
		/// </summary>
		/// <param name="path">The path.</param>
		public void Clear(string path)
		{
			MeetingData data = Load(path);
			
			// The cached meeting file is cleared in the loaded object before saving it again.
			data.MeetingFile = new byte[0];

			Save(path, data);
		}

		/// <summary>
		/// Clears the specified data file "Cache" and leaves the meta-data.
		/// </summary>
		/// <param name="dataFile">The data file.</param>
		public void Clear(ref byte[] dataFile)
		{
			MeetingData data = Load(dataFile);

			data.MeetingFile = new byte[0];

			dataFile = Save(data);
		}


        private void VerifyFolderTreeExists(string path)
        {
            // Keeps everything up to and including the last separator, e.g. "C:\a\b\m.zip" gives
            // "C:\a\b\"; with no separator it yields an empty string.
            string folderPath = path.Substring(0, (path.LastIndexOf(Path.DirectorySeparatorChar) + 1));
            Log.ClientLog.Debug("Verifying folder: " + folderPath);
            if (Directory.Exists(folderPath) == false)
            {
                Directory.CreateDirectory(folderPath);
            }
        }
		#endregion
    }
}
