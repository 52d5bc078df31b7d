using System;
using System.Collections.Generic;

using SelraNia.Common.Config;
using SelraNia.Common.API;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Common.Utilities.Threading;

namespace SelraNia.Common.Meeting.DocumentVariables
{
	/// <summary>
	/// Handles logic related to storing and retrieving meeting data in document variables.
	/// </summary>
	public class DocumentVariableManager
	{
		#region Private members

		/// <summary>
		/// Set nowhere in the shown code, so it stays false and item-level debug text in StoreItem
		/// and StoreChangedItems is never built.
		/// </summary>
		private readonly bool _loggingActive;
		private readonly IVariableReaderWriter _variableReaderWriter;
		private BaseVariableSerializer _serializer;
		private readonly Log _log;
		/// <summary>
		/// One lock guards every serializer call. Public methods here nest write locks
		/// (StoreDocumentData calls StoreCommonData, StoreChangedItems calls StoreItem), so the
		/// lock must allow the same thread to re-enter.
		/// </summary>
		private readonly ReadWriteLock _lock;

		#endregion

		#region Constructors

		public DocumentVariableManager(IVariableReaderWriter vrw)
		{
			if (vrw == null) throw new ArgumentNullException("vrw");

			_variableReaderWriter = vrw;
			_log = Log.GetLog();
			_lock = new ReadWriteLock(1000, 1000);
			// Picks the serializer that matches what is already in the document and may upgrade
			// the stored data. Because of this, creating a manager can rewrite document variables.
			InitSerialization();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Stores a <see cref="DocumentData"/> instance in document variables, replacing existing data. 
		/// </summary>
		/// <param name="data">The meeting data to store.</param>
		/// <remarks>This method ignores the status of the <see cref="DocumentItem.SerializationRequired"/> flag property.</remarks>
		public void StoreDocumentData(DocumentData data)
		{
			if (data == null) throw new ArgumentNullException("data");

			try
			{
				LoggingTimer t = new LoggingTimer();

				try
				{
					using (_lock.WriteLock())
					{
						// Item-level formats replace only common data and changed items.
						// Whole-blob formats must clear all old pages first so that no stale
						// higher-numbered pages survive.
						if (_serializer.SupportsSeperateItemSerialization)
						{
							StoreCommonData(data);
							// Only items with SerializationRequired set are written. This is why
							// the summary says the flag is ignored only for whole-blob formats.
							StoreChangedItems(data);
						}
						else
						{
							ClearDocumentData();
							_serializer.SerializeDocumentData(data);
						}
					}
				}
				finally
				{
					Debug(t.End("Stored Document Data"));
				}
			}
			catch (Exception exc)
			{
				// Any failure, including the lock timing out, comes to callers as
				// VariableStorageException with the cause as the inner exception.
				throw new VariableStorageException("Error while trying to store document data in document variables.", exc);
			}
		}

		/// <summary>
		/// Gets a <see cref="DocumentData"/> instance from document variables.
		/// </summary>
		/// <returns>a <see cref="DocumentData"/> instance built from document variables.</returns>
		/// <remarks>This method sets the <see cref="DocumentItem.SerializationRequired"/> flag property to <c>false</c> for all document items in the <see cref="DocumentData.DocumentItems"/> collection.</remarks>
		public DocumentData GetDocumentData()
		{
			try
			{
				LoggingTimer t = new LoggingTimer();

				try
				{
					using (_lock.ReadLock())
					{
						return _serializer.DeserializeDocumentData();
					}
				}
				finally
				{
					Debug(t.End("GetDocumentData - End"));
				}
			}
			catch (Exception exc)
			{
				throw new VariableStorageException("Error while trying to get document data from document variables.", exc);
			}
		}

		/// <summary>
		/// Removes all document variables used by this instance.
		/// </summary>
		public void ClearDocumentData()
		{
			try
			{
				using (_lock.WriteLock())
				{
					_serializer.ClearAllMetaData();
				}
			}
			catch (Exception exc)
			{
				throw new VariableStorageException("Error while trying to clear document variables.", exc);
			}
		}

		/// <summary>
		/// Stores the specified <see cref="DocumentItem"/> instance in document variables. This method replaces any item with the same guid.
		/// </summary>
		/// <param name="item">A <see cref="DocumentItem"/> instance wiht serialization required.</param>
		/// <returns><c>true</c> if the item was saved; <c>false</c> if the serializer does not support seperate item serialization.</returns>
		/// <remarks>This method does not maintain the <see cref="DocumentItem.SerializationRequired"/> flag property.</remarks>
		public bool StoreItem(DocumentItem item)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			// In compatibility mode the whole-blob format is used, so single items are never
			// written here. Serializers without item-level support never write single items either.
			if (Version6_1Compatibility || !_serializer.SupportsSeperateItemSerialization)
				return false;

			try
			{
				if (item.SerializationRequired)
				{
					if (_loggingActive)
					{
						string itemText = (item.ItemType == DocTypeEnum.Meeting) ? "header item" : "item";
						// Builds text such as "item 12 Budget review" for the log. GetShortSubject
						// adds the leading space, and PrimaryDoc must be non-null or the lookup
						// throws.
						string itemID = string.Format("{0} {1}{2}", itemText, item.ItemID, GetShortSubject(item.Datasource.PrimaryDoc.Subject, 20));
						Debug("Serializing " + itemID);
					}
					// The flag is cleared after the write. If SerializeItem throws, the item
					// stays marked as needing serialization.
					using (_lock.WriteLock())
					{
						_serializer.SerializeItem(item);
					}
					item.SerializationRequired = false;
					return true;
				}
				else
				{
					return false;
				}
			}
			catch (Exception exc)
			{
				throw new VariableStorageException("Error while trying to store item in document variables.", exc);
			}
		}

		/// <summary>
		/// Determines the number of items that were serialized.
		/// </summary>
		/// <param name="data">the items to check.</param>
		/// <returns>a positive integer is returned if an item was serialized. Otherwise 0 is returned.</returns>
		public int StoreChangedItems(DocumentData data)
		{
			if (Version6_1Compatibility)
				return 0;

			if (data == null) throw new ArgumentNullException("data");

			LoggingTimer t = new LoggingTimer();
			int itemsUpdated = 0;

			try
			{
				using (_lock.WriteLock())
				{
					foreach (DocumentItem item in data.DocumentItems)
					{
						// Each StoreItem call takes the write lock again inside this one, which is
						// re-entry on the same thread.
						if (StoreItem(item))
						{
							itemsUpdated++;
						}
					}
				}
			}
			finally
			{
				if (_loggingActive)
				{
					string message = "Stored changed items - ";
					if (itemsUpdated == 0)
					{
						message += "No items updated.";
					}
					else
					{
						// Example: 3 of 10 items updated when three items had the flag set.
						message += string.Format("{0} of {1} items updated", itemsUpdated, data.DocumentItems.Count);
					}
					Debug(t.End(message));
				}
			}

			return itemsUpdated;
		}

		/// <summary>
		/// Gets a <see cref="DocumentItem" /> from document variables.
		/// </summary>
		/// <param name="guid">The guid of the item to get.</param>
		/// <returns>The <see cref="DocumentItem" /> with the specified guid.</returns>
		/// <remarks>This method sets the <see cref="DocumentItem.SerializationRequired"/> flag property to <c>false</c>.</remarks>
		public DocumentItem GetItem(string guid)
		{
			if (string.IsNullOrEmpty(guid))
				throw new ArgumentNullException("guid");

			try
			{
				using (_lock.ReadLock())
				{
					return _serializer.DeserializeItem(guid);
				}
			}
			catch (Exception exc)
			{
				throw new VariableStorageException("Error while trying to get an item from document variables.", exc);
			}
		}

		/// <summary>
		/// Clears all variables for the item with the specified guid.
		/// </summary>
		/// <param name="guid">The guid of the item to clear. </param>
		/// <returns><c>true</c> if variables existed and were removed. Otherwise <c>false</c> is returned.</returns>
		public bool ClearItem(string guid)
		{
			if (string.IsNullOrEmpty(guid))
				throw new ArgumentNullException("guid");

			try
			{
				if (_serializer.SupportsSeperateItemSerialization)
				{
					using (_lock.WriteLock())
					{
						// For the XML format this returns false when no variable carried that
						// guid.
						return _serializer.ClearItem(guid);
					}
				}
				else
				{
					// do nothing. We just let the whole set of data items be overwritten
					// as part of caller's logic.
					return false;
				}
			}
			catch (Exception exc)
			{
				throw new VariableStorageException("Error while trying to clear item variables.", exc);
			}
		}

		/// <summary>
		/// Gets a collection of <see cref="DocumentItem"/> instances from document variables that match the specified guids.
		/// </summary>
		/// <param name="guids">The guids of the items to retrieve.</param>
		/// <returns>An array of <see cref="DocumentItem"/> instances.</returns>
		/// <remarks>When an item is not found, <c>null</c> is returned as an element of the resulting array.</remarks>
		public DocumentItem[] GetItems(string[] guids)
		{
			throw new NotImplementedException("Not implemented. For future use.");
		}

		public List<string> GetStoredItemGuids()
		{
			// Runs without the lock. Whole-blob serializers throw NotSupportedException here, and
			// it is not wrapped in VariableStorageException.
			return _serializer.GetStoredItems();
		}

		/// <summary>
		/// Removes all document item variables from the active document.
		/// </summary>
		public void ClearItems()
		{
			throw new NotImplementedException("Not implemented. For future use.");
		}

		/// <summary>
		/// Stores the common document data in document variables, replacing existing data.
		/// </summary>
		/// <param name="data">The <see cref="DocumentData"/> instance to serialize.</param>
		/// <remarks>Property value <see cref="DocumentData.DocumentItems"/> is not serialized</remarks>
		public void StoreCommonData(DocumentData data)
		{
			// Returns silently in compatibility mode, and this check comes before the null check
			// on data.
			if (Version6_1Compatibility)
				return;

			if (data == null) throw new ArgumentNullException("data");

			try
			{
				using (_lock.WriteLock())
				{
					_serializer.SerializeCommonData(data);
				}
			}
			catch (Exception exc)
			{
				throw new VariableStorageException("Error while trying to store common data in document variables.", exc);
			}
			finally
			{
				// Runs even when storing failed, because it is in the finally block.
				Debug("Stored common data");
			}
		}

		/// <summary>
		/// Reads common document data from document variables.
		/// </summary>
		/// <returns>A <see cref="DocumentData"/> instance with its <see cref="DocumentData.DocumentItems"/> empty.</returns>
		public DocumentData GetCommonData()
		{
			try
			{
				using (_lock.ReadLock())
				{
					return _serializer.DeserializeCommonData();
				}
			}
			catch (Exception exc)
			{
				throw new VariableStorageException("Error while trying to get common data from document variables.", exc);
			}
		}

		/// <summary>
		/// Removes common data from document variables.
		/// </summary>
		public void ClearCommonData()
		{
			throw new NotImplementedException("Not implemented. For future use.");
		}

		/// <summary>
		/// Determines if document data variables exist.
		/// </summary>
		/// <returns><c>true</c> if variables exist; otherwise <c>false</c></returns>
		public bool VariablesExist()
		{
			try
			{
				using (_lock.ReadLock())
				{
					return _serializer.VariablesExist();
				}
			}
			catch (Exception exc)
			{
				throw new VariableStorageException("Error while trying to find document variables.", exc);
			}
		}

		#endregion

		#region Internal properties

		internal static bool Version6_1Compatibility
		{
			get
			{
				// Standalone servers read the flag from server settings. Clients and web servers
				// read it from the user settings logic.
				if (GlobalSettings.IsServer && !GlobalSettings.IsWebServer)
				{
					return GlobalSettings.ServerSettings["SelraNia.Logic.Meeting"].AsBool("Version6_1Compatibility", false);
				}
				else
				{
					return GlobalSettings.Logic.SettingsLogic.Read<bool>(SettingsKey.Version6_1Compatibility);
				}
			}
		}

		#endregion

		#region Serialization upgrade support

		private void InitSerialization()
		{
			_serializer = VariableSerializerFactory.CreateBackwardCompatibleSerializer(_variableReaderWriter);

			// Only clients rewrite documents into the desired format. Server code reads any format
			// in place.
			if (GlobalSettings.IsServer == false)	// don't upgrade serialization if we're on the server
			{
				BaseVariableSerializer desiredSerializer = VariableSerializerFactory.CreateSerializer(_variableReaderWriter);

				// Types are compared, not instances, so a document already in the desired format
				// is never rewritten.
				if (desiredSerializer.GetType() != _serializer.GetType())
				{
					UpgradeSerializationScheme(desiredSerializer);
				}
			}
		}

		private void UpgradeSerializationScheme(BaseVariableSerializer targetSerializer)
		{
			string text = string.Format("Upgrading Serialization Scheme from {0} to {1}.", 
				_serializer.GetType().Name, targetSerializer.GetType().Name);
			Debug(text);
			// Reading must happen before clearing, because the old serializer finds its data by
			// its own variable names.
			DocumentData data = GetDocumentData();
			ClearDocumentData();
			// The serializer is swapped before storing so the data is written in the new format.
			_serializer = targetSerializer;
			// Every item is marked dirty so that the item-level store writes all of them, not only
			// changed ones. If data is null because nothing was stored, this throws.
			SetSerializationRequiredFlag(data, true);
			StoreDocumentData(data);
		}

		private void SetSerializationRequiredFlag(DocumentData data, bool value)
		{
			foreach (DocumentItem item in data.DocumentItems)
			{
				item.SerializationRequired = value;
			}
		}

		#endregion

		#region Private methods

		/// <summary>
		/// An empty body on purpose: the debug messages built throughout this class are discarded.
		/// </summary>
		private void Debug(string text)
		{
		}

		/// <summary>
		/// Gets a subject string used to output item identification in the logs.
		/// </summary>
		/// <param name="s">The string to shorten.</param>
		/// <returns>A short string.</returns>
		private string GetShortSubject(string s, int length)
		{
			if (length < 4)
			{
				throw new ArgumentOutOfRangeException("length", "Length must be 4 or greater.");
			}

			if (string.IsNullOrEmpty(s))
			{
				return string.Empty;
			}
			else
			{
				// Example with length 20: a 30-character subject becomes " " plus 16 characters
				// plus "...", which is 20 characters in total.
				s = " " + s;

				if (s.Length > length)
				{
					return s.Substring(0, length - 3) + "...";
				}
				else
				{
					return s;
				}
			}
		}
		#endregion
	}
}
