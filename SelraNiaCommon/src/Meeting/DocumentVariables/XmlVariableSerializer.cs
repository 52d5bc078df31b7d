/*
 * Stores meeting data as UTF-8 XML in document variables. The common data goes in one variable and
 * each DocumentItem in its own numbered chunks, so single items can be rewritten, read or cleared
 * without touching the rest. Writes go through SerializeCommonData and SerializeItem;
 * SerializeDocumentData throws, while DeserializeDocumentData reassembles the common data and
 * every stored item. Item variable names carry the item guid and the chunk index, which
 * GetItemDictionary uses to group and order the chunks before each item is parsed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using SelraNia.Common.Logging;
using SelraNia.Common.Streaming;
using SelraNia.Common.Utilities;
using SelraNia.Common.Utilities.Xml;

namespace SelraNia.Common.Meeting.DocumentVariables
{
	/// <summary>
	/// Serializes meeting data to document variables with XML methods.
	/// </summary>
	internal class XmlVariableSerializer : BaseVariableSerializer
	{
		#region Constants

		/// <summary>
		/// Item chunks are named prefix, guid, underscore, index, such as ABMD_abc_0 and
		/// ABMD_abc_1. ParseItemVariableName relies on there being exactly two underscores in the
		/// name.
		/// </summary>
		private const string ITEM_VARIABLE_NAME_PREFIX = "ABMD_";
		private const string COMMON_DATA_VAR_NAME = "ABDocData";
		#endregion

		#region Members

		private readonly XmlSerializer _xsDocItem;
		private readonly XmlSerializer _xsDocData;
		private readonly Encoding _encoding;

		#endregion

		#region Properties

		public override bool SupportsSeperateItemSerialization
		{
			get { return true; }
		}

		public override string MetaDataVariableNamePrefix
		{
			get { throw new NotSupportedException(); }
		}

		public override string ItemVariableNamePrefix
		{
			get { return ITEM_VARIABLE_NAME_PREFIX; }
		}

		public override string CommonDataVariableName
		{
			get { return COMMON_DATA_VAR_NAME; }
		}

		#endregion

		#region Constructors

		public XmlVariableSerializer(IVariableReaderWriter dvrw)
			: base(dvrw)
		{
			this._xsDocItem = SerializerFactory.Instance.CreateSerializer(typeof(DocumentItem));
			this._xsDocData = SerializerFactory.Instance.CreateSerializer(typeof(DocumentData));
			// One UTF-8 encoding is used to write the XML, to decode item chunks into variable
			// text, and to turn stored text back into bytes for reading.
			this._encoding = new UTF8Encoding();
		}

		#endregion

		#region Public methods

		public override void SerializeDocumentData(DocumentData data)
		{
			throw new NotSupportedException("XmlVariableSerializer does not support serialization of the entire document data. Use the 'SerializeCommonData' and 'SerializeItem' methods instead.");
		}

		public override DocumentData DeserializeDocumentData()
		{
			DocumentData d = DeserializeCommonData();

			// Without the common-data variable nothing is returned, even if item variables exist.
			if (d == null)
			{
				return null;
			}

			// A null guid means no filter, so every stored item is read.
			List<DocumentItem> items = DeserializeDocumentItems(null);

			d.DocumentItems = items;
			DocumentUpgradeHelper.UpgradeData(d);

			return d;
		}

		public override void SerializeItem(DocumentItem item)
		{
			if (item == null) 
				throw new ArgumentNullException("item");

			// Old chunks are removed first. Otherwise, if the item once took three chunks and now
			// takes two, the stale ABMD_guid_2 would be appended to the new XML on the next read.
			ClearItem(item.ItemGuid);

			int varIndex = 0;
			using (MemoryStream st = new MemoryStream())
			{
				SerializeItemToStream(item, st);

				Decoder decoder = this._encoding.GetDecoder();
				StreamReadingHandler bh = delegate(byte[] buffer, int bytesRead, ref bool cancel)
				{
					string varName = string.Format("{0}{1}_{2}", this.ItemVariableNamePrefix, item.ItemGuid, varIndex);
					// One decoder is shared by all chunks, so a multi-byte character split at a
					// chunk boundary is carried over to the next chunk.
					char[] chars = new char[decoder.GetCharCount(buffer, 0, bytesRead)];
					decoder.GetChars(buffer, 0, bytesRead, chars, 0);
					string varValue = new string(chars);

					this._variableReaderWriter.AddVariable(varName, varValue);

					varIndex++;
				};

				// The XML writer leaves the stream at its end, so the stream is rewound before it
				// is read in chunks of VARIABLE_MAX_SIZE bytes.
				st.Position = 0;
				StreamingHelper.ReadStream(st, VARIABLE_MAX_SIZE, bh);
			}
		}

		public override DocumentItem DeserializeItem(string guid)
		{
			if (string.IsNullOrEmpty(guid))
				throw new ArgumentNullException("guid");

			List<DocumentItem> c = DeserializeDocumentItems(guid);

			// The lookup is filtered to this guid, so a missing item shows up as an empty list and
			// is reported by throwing.
			if (c.Count == 1)
			{
				return c[0];
			}
			else if (c.Count == 0)
			{
				throw new Exception(string.Format("Item with guid {0} was not found.", guid));
			}
			else
			{
				throw new Exception(string.Format("{0} items found for guid {1} when only one was expected.", c.Count, guid));
			}
		}

		public override void SerializeCommonData(DocumentData data)
		{
			if (data == null) 
				throw new ArgumentNullException("data");

			// The existing common data is cleared before the new value is added, since
			// DeserializeCommonData reads only the first matching variable.
			ClearCommonData();

			// Items are left out because SerializeItem stores each one in its own variables.
			DocumentData dataCopy = data.CreateCopyWithoutItems();

			string metaDataXMLStr;
			using (MemoryStream ms = new MemoryStream())
			{
				using (XmlWriter xmlWriter = CreateXmlWriter(ms))
				{
					_xsDocData.Serialize(xmlWriter, dataCopy);
				}

				using (StreamReader sr = new StreamReader(ms))
				{
					// The writer is disposed first so its output is flushed into the stream, which
					// is then rewound and read back as text.
					ms.Position = 0;

					metaDataXMLStr = sr.ReadToEnd();
				}
			}

			this._variableReaderWriter.AddVariable(this.CommonDataVariableName, metaDataXMLStr);
		}

		public override DocumentData DeserializeCommonData()
		{
			string xml = null;

			foreach (IDocumentVariable variable in this._variableReaderWriter.Variables)
			{
				if (IsCommonDataVariable(variable))
				{
					xml = variable.Value;
					break;
				}
			}

			if (xml == null)
			{
				return null;
			}

			byte[] array = this._encoding.GetBytes(xml);
			using (MemoryStream mis = new MemoryStream(array))
			{
				XmlReader xmlReader = CreateXmlReader(mis);
				DocumentData doc = (DocumentData)_xsDocData.Deserialize(xmlReader);
				return doc;
			}
		}

		public override bool ClearItem(string guid)
		{
			bool found = false;
			foreach (IDocumentVariable variable in this._variableReaderWriter.Variables)
			{
				if (IsDocumentItemVariable(variable))
				{
					string itemGuid;
					int varIndex;
					ParseItemVariableName(variable.Name, out itemGuid, out varIndex);

					// Every chunk of the guid is deleted, and the result is true when at least one
					// existed.
					if (itemGuid == guid)
					{
						variable.Delete();
						found = true;
					}
				}
			}

			return found;
		}

		public override List<string> GetStoredItems()
		{
			List<string> guids = new List<string>();

			foreach (IDocumentVariable variable in this._variableReaderWriter.Variables)
			{
				if (IsDocumentItemVariable(variable))
				{
					string itemGuid;
					int varIndex;
					ParseItemVariableName(variable.Name, out itemGuid, out varIndex);

					// An item usually has several chunks, so each guid is added only the first
					// time it is seen, in the order the variables are enumerated.
					if (!guids.Contains(itemGuid))
					{
						guids.Add(itemGuid);
					}
				}
			}

			return guids;
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Returns a list of items in a serialization stream ordered by item guid and variable index.
		/// </summary>
		private Dictionary<string, SortedList<int, string>> GetItemDictionary(string requestedGuid)
		{
			Dictionary<string, SortedList<int, string>> dic = new Dictionary<string, SortedList<int, string>>();

			foreach (IDocumentVariable variable in this._variableReaderWriter.Variables)
			{
				if (IsDocumentItemVariable(variable))
				{
					string itemGuid;
					int varIndex;
					ParseItemVariableName(variable.Name, out itemGuid, out varIndex);

					// A null requestedGuid collects every item. Within an item, the SortedList
					// orders chunks by numeric index, and a repeated index for the same guid makes
					// Add throw.
					if (requestedGuid == null || itemGuid == requestedGuid)
					{
						if (!dic.ContainsKey(itemGuid))
						{
							dic.Add(itemGuid, new SortedList<int, string>());
						}

						dic[itemGuid].Add(varIndex, variable.Value);
					}
				}
			}

			return dic;
		}

		private List<DocumentItem> DeserializeDocumentItems(string guid)
		{
			Dictionary<string, SortedList<int, string>> dic = GetItemDictionary(guid);

			// Add items to the collection
			List<DocumentItem> items = new List<DocumentItem>();

			foreach (KeyValuePair<string, SortedList<int, string>> item in dic)
			{
				// Items are written with character checking turned off, so stored XML can hold
				// characters the reader rejects. A failed parse is retried once with those
				// characters stripped; a second failure is logged and thrown wrapped, which stops
				// the whole read.
				for (int i = 0; i <= 1; i++)
				{
					// First iteration: read the item as-is
					// Second iteration:  remove bad characters if necessary.
					using (SmartStream st = new SmartStream())
					{
						foreach (KeyValuePair<int, string> value in item.Value)
						{
							string s = (i == 0) ? value.Value : XmlUtil.RemoveInvalidCharacters(value.Value);
							byte[] b = this._encoding.GetBytes(s);
							st.Write(b, 0, b.Length);
						}

						st.Position = 0;
						try
						{
							DocumentItem d = DeserializeItemFromStream(st);
							if (i == 1)
							{
								Log.GetLog().Info(string.Format("Item {0} was successfully deserialized after removing invalid characters.", item.Key));
							}
							items.Add(d);
							break;
						}
						catch (Exception exc)
						{
							string text = string.Format("Error while deserializing item {0}.", item.Key);
							if (i == 0)
							{
								Log.GetLog().Warn(text + " Trying to remove invalid characters...");
							}
							else
							{
								Exception wrapperException = new Exception(text, exc);
								Log.GetLog().Error(wrapperException.Message, wrapperException);
								throw wrapperException;
							}
						}
					}
				}
			}

			return items;
		}

		private void ParseItemVariableName(string name, out string itemGuid, out int varIndex)
		{
			if (string.IsNullOrEmpty(name))
				throw new ArgumentNullException("name");

			// For example, ABMD_abc_2 splits into ABMD, abc and 2, giving guid abc and index 2.
			// Any other number of underscores throws, and a non-numeric index makes int.Parse
			// throw.
			string[] parts = name.Split(new char[] { '_' });
			if (parts.Length != 3)
				throw new Exception("Invalid var name " + name);
			itemGuid = parts[1];
			varIndex = int.Parse(parts[2]);
		}

		private void SerializeItemToStream(DocumentItem item, Stream stream)
		{
			using (XmlWriter xml = CreateXmlWriter(stream))
			{
				this._xsDocItem.Serialize(xml, item);
			}
		}

		private DocumentItem DeserializeItemFromStream(Stream st)
		{
			XmlReader xr = CreateXmlReader(st);
			DocumentItem d = (DocumentItem)this._xsDocItem.Deserialize(xr);
			// A freshly read item matches what is stored, so it is marked as not needing to be
			// written again.
			d.SerializationRequired = false;
			return d;
		}

		private XmlWriter CreateXmlWriter(Stream st)
		{
			XmlWriterSettings xws = new XmlWriterSettings();
			xws.Encoding = this._encoding;
			xws.CheckCharacters = false;

			XmlWriter wr = XmlWriter.Create(st, xws);
			return wr;
		}

		private XmlReader CreateXmlReader(Stream st)
		{
			XmlTextReader xr = new XmlTextReader(st);
			// With no resolver, the reader does not fetch external DTDs or entities that the
			// stored XML references.
			xr.XmlResolver = null;
			return xr;
		}


		#endregion
	}
}
