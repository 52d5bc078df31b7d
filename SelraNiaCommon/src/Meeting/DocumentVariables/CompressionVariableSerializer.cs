/*
 * Stores a whole DocumentData as compressed bytes split across numbered document variables, each
 * holding one Base64 chunk, and reads it back by rejoining and decompressing them. Only
 * whole-document reads and writes work; the item-level, common-data and listing members throw
 * NotSupportedException. SupportsSeperateItemSerialization reports false so that callers take the
 * whole-document path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using SelraNia.Common.Logging;
using SelraNia.Common.Streaming;

namespace SelraNia.Common.Meeting.DocumentVariables
{
	/// <summary>
	/// Serializes and de-serializes data to document variables with compression.
	/// </summary>
	/// <remarks>Version 6.1 compatibility.</remarks>
	internal class CompressionVariableSerializer : BaseVariableSerializer
	{
		#region Constants

		private const string VARIABLE_NAME_PREFIX = "ABMetaData";

		#endregion

		#region Properties

		public override bool SupportsSeperateItemSerialization
		{
			get { return false; }
		}

		public override string MetaDataVariableNamePrefix
		{
			get { return VARIABLE_NAME_PREFIX; }
		}

		public override string ItemVariableNamePrefix
		{
			get { throw new NotSupportedException(); }
		}

		public override string CommonDataVariableName
		{
			get { throw new NotSupportedException(); }
		}

		#endregion

		#region Constructors

		public CompressionVariableSerializer(IVariableReaderWriter dvrw)
			: base(dvrw)
		{ }

		#endregion

		#region Public methods

		public override void SerializeDocumentData(DocumentData data)
		{
			data.PrepareForBinarySerialization();

			using (Stream metaDataStream = MeetingHelper.CompressDocumentDataToStream(data))
			{
				// Each chunk of this many bytes is Base64-encoded on its own into a variable named
				// prefix plus a running index, such as ABMetaData0 and ABMetaData1. Every 3 bytes
				// become 4 characters, so a 3000-byte chunk gives a 4000-character value.
				int base64ConversionBufferSize = GetBase64ConversionBufferSize();

				int i = 0;
				// The delegate captures i, so the index keeps counting across all the chunks the
				// stream helper hands over.
				StreamReadingHandler bh = delegate(byte[] buffer, int bytesRead, ref bool cancel)
				{
					string varName = VARIABLE_NAME_PREFIX + i;
					string varValue = Convert.ToBase64String(buffer, 0, bytesRead);

					this._variableReaderWriter.AddVariable(varName, varValue);

					i++;
				};

				StreamingHelper.ReadStream(metaDataStream, base64ConversionBufferSize, bh);
			}
		}

		public override DocumentData DeserializeDocumentData()
		{
			Log log = Log.GetLog();
			LoggingTimer t = new LoggingTimer();

			log.Debug("GetCompressedMetaData - Start");
			List<string> metaDataStrings = GetMetaDataStrings();

			// Each page is Base64-decoded separately and the bytes are concatenated, which matches
			// encoding each chunk separately on write. With no pages the array is empty and the
			// method returns null.
			byte[] metaDataBytes = JoinStrings(metaDataStrings);

			if (metaDataBytes.Length > 0)
			{
				log.Debug("Decompressing meta data...");
				DocumentData d = MeetingHelper.DecompressDocumentData(metaDataBytes);
				log.Debug(t.Continue("Decompressed meta data"));

				if (d != null)
				{
					DocumentUpgradeHelper.UpgradeData(d);
				}

				log.Debug(t.End("GetCompressedMetaData - End"));
				return d;
			}
			else
			{
				return null;
			}
		}

		public override void SerializeItem(DocumentItem item)
		{
			throw new NotSupportedException("Compression variable serializer does not support serialization of DocumentItem instances.");
		}

		public override DocumentItem DeserializeItem(string guid)
		{
			throw new NotSupportedException("Compression variable serializer does not support de-serialization of DocumentItem instances.");
		}

		public override void SerializeCommonData(DocumentData data)
		{
			throw new NotSupportedException("Compression variable serializer does not support serialization of common data.");
		}

		public override DocumentData DeserializeCommonData()
		{
			throw new NotSupportedException("Compression variable serializer does not support de-serialization of common data.");
		}

		public override bool ClearItem(string guid)
		{
			throw new NotSupportedException("Compression variable serializer does not support clearing a single item.");
		}

		public override List<string> GetStoredItems()
		{
			throw new NotSupportedException("Compression variable serializer does not support getting a list of stored items.");
		}

		#endregion

		#region Private methods

		private List<string> GetMetaDataStrings()
		{
			// Keys are the integer suffixes, so pages sort numerically: ABMetaData2 comes before
			// ABMetaData10. A suffix that is not a decimal number makes Convert throw, and two
			// names with the same number, such as suffixes 1 and 01, make Add throw.
			SortedList docVarPageArray = new SortedList();

			foreach (IDocumentVariable variable in this._variableReaderWriter.Variables)
			{
				if (this.IsDataVariable(variable))
				{
					string varName = variable.Name.Substring(VARIABLE_NAME_PREFIX.Length);
					int index = Convert.ToInt32(varName, 10);
					docVarPageArray.Add(index, variable.Value);
				}
			}

			List<string> list = new List<string>(docVarPageArray.Count);
			// Values are looked up by key, from 0 up to Count minus 1, matching the indexes
			// SerializeDocumentData writes, which start at 0 and rise by one.
			for (int i = 0; i < docVarPageArray.Count; i++)
			{
				list.Add((string)docVarPageArray[i]);
			}

			return list;
		}

		private static byte[] JoinStrings(List<string> list)
		{
			List<byte[]> binaryList = new List<byte[]>(list.Count);

			foreach (string byte64String in list)
			{
				binaryList.Add(Convert.FromBase64String(byte64String));
			}

			return JoinBytes(binaryList);
		}

		private static byte[] JoinBytes(List<byte[]> byteList)
		{
			// Sums the lengths first so the result is allocated once, then copies each array at
			// its running offset. For example, parts of 4 and 2 bytes land at offsets 0 and 4 of a
			// 6-byte array.
			long length = 0;
			foreach (byte[] b in byteList)
			{
				length += b.Length;
			}

			byte[] joinedBytes = new byte[length];

			long startIndex = 0;
			foreach (byte[] b in byteList)
			{
				Array.Copy(b, 0, joinedBytes, startIndex, b.Length);
				startIndex += b.Length;
			}

			return joinedBytes;
		}
		#endregion
	}
}
