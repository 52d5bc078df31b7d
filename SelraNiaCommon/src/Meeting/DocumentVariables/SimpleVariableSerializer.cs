/*
 * Reads meeting data stored as plain XML split across document variables named SelraNiaMetaData
 * plus an index, and supports reading only. SerializeDocumentData throws NotImplementedException,
 * and the item, common-data and listing members throw NotSupportedException.
 * DeserializeDocumentData joins the pages into one XML string, deserializes it through
 * MeetingHelper and passes the result to the upgrade helper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace SelraNia.Common.Meeting.DocumentVariables
{
	/// <summary>
	/// Serializes and de-serializes data to document variables with simple XML.
	/// </summary>
	internal class SimpleVariableSerializer : BaseVariableSerializer
	{
		#region Constants

		private const string VARIABLE_NAME_PREFIX = "SelraNiaMetaData";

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

		public SimpleVariableSerializer(IVariableReaderWriter dvrw)
			: base(dvrw)
		{ }

		#endregion

		#region Public methods

		public override void SerializeDocumentData(DocumentData data)
		{
			throw new NotImplementedException();
		}

		public override DocumentData DeserializeDocumentData()
		{
			string xml = GetDocumentMetaDataString();

			// An empty string, meaning there are no page variables or only empty ones, yields null
			// instead of an attempt to parse nothing.
			if (!string.IsNullOrEmpty(xml))
			{
				DocumentData d = MeetingHelper.DeserializeDocumentData(xml);

				if (d != null)
				{
					// The upgrade runs only on an object that was built; a null result from
					// MeetingHelper is returned as is.
					DocumentUpgradeHelper.UpgradeData(d);
				}

				return d;
			}
			else
			{
				return null;
			}
		}

		public override void SerializeItem(DocumentItem item)
		{
			throw new NotSupportedException("Simple variable serializer does not support serialization of DocumentItem instances.");
		}

		public override DocumentItem DeserializeItem(string guid)
		{
			throw new NotSupportedException("Simple variable serializer does not support de-serialization of DocumentItem instances.");
		}

		public override void SerializeCommonData(DocumentData data)
		{
			throw new NotSupportedException("Simple variable serializer does not support serialization of common data.");
		}

		public override DocumentData DeserializeCommonData()
		{
			throw new NotSupportedException("Simple variable serializer does not support de-serialization of common data.");
		}

		public override bool ClearItem(string guid)
		{
			throw new NotSupportedException("Simple variable serializer does not support clearing a single item.");
		}

		public override List<string> GetStoredItems()
		{
			throw new NotSupportedException("Compression variable serializer does not support getting a list of stored items.");
		}

		#endregion

		#region Private methods

		private string GetDocumentMetaDataString()
		{
			StringBuilder xmlData = new StringBuilder();
			// Keyed by the integer index, so pages are joined in numeric order: index 2 comes
			// before 10, whereas sorting the names as text would put 10 first. A repeated index
			// makes Add throw.
			SortedList docVarPageArray = new SortedList();

			foreach (IDocumentVariable variable in this._variableReaderWriter.Variables)
			{
				if (this.IsDataVariable(variable))
				{
					// Page variables are named prefix plus a decimal index, such as
					// SelraNiaMetaData0. A suffix that is not a number makes Convert throw.
					string varName = variable.Name.Substring(MetaDataVariableNamePrefix.Length);
					int index = Convert.ToInt32(varName, 10);
					docVarPageArray.Add(index, variable.Value);
				}
			}

			for (int i = 0; i < docVarPageArray.Count; i++)
			{
				// GetByIndex walks the sorted positions, so gaps in the numbering are skipped
				// instead of looked up; pages 0, 1 and 3 are joined in that order.
				xmlData.Append((string)docVarPageArray.GetByIndex(i));
			}

			string s = xmlData.ToString();

			return s;
		}
		#endregion
	}
}
