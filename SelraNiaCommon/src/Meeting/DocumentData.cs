using System;
using System.Collections.Generic;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using System.Diagnostics;

namespace SelraNia.Common.Meeting
{
	/// <summary>
	/// The data type that is serialized to create a meeting document.
	/// </summary>
	[Serializable]
	public class DocumentData
	{
		#region Fields
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		long m_userID;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string m_link;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		List<DocumentItem> m_documentItems = new List<DocumentItem>();

		/// <summary>
		/// Determines if items should be validate on save. 
		/// False in the case of a task minutes meeting.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _validateItemsOnSave;
		
		#endregion

		#region Properties

		public long UserID
        {
            [DebuggerNonUserCode]
            get { return m_userID; }
            [DebuggerNonUserCode]
            set { m_userID = value; }
        }

		/// <summary>
		/// Gets or sets the publishing link.
		/// </summary>
		/// <value>The publishing link.</value>
		public string Link
        {
            [DebuggerNonUserCode]
            get { return m_link; }
            set { m_link = value; }
        }

		[System.Xml.Serialization.XmlIgnore]
		public List<DocumentItem> DocumentItems
		{
			[DebuggerNonUserCode]
			get
			{
				return m_documentItems;
			}
			[DebuggerNonUserCode]
			set
			{
				m_documentItems = value;
			}
		}

		/// <summary>
		/// Determines if items should be validate on save. 
		/// False in the case of a task minutes meeting.
		/// </summary>
		public bool ValidateItemsOnSave
		{
			get
			{
				return _validateItemsOnSave;
			}
			set
			{
				_validateItemsOnSave = value;
			}
		}

		#endregion

		#region Methods

		#region Constructor 
		/// <summary>
		/// Initializes a new instance of the <see cref="DocumentData"/> class.
		/// </summary>
		public DocumentData()
		{
			// Validation is on by default; callers turn it off explicitly for a task minutes
			// meeting.
			_validateItemsOnSave = true;
		} 
		#endregion

		/// <summary>
		/// Gets the main item.
		/// </summary>
		/// <returns>Document item that represents the main meeting</returns>
		public DocumentItem GetMainItem()
		{
			return GetMainItem(false);
		}

		/// <summary>
		/// Gets the main item.
		/// </summary>
		/// <param name="throwIfNotFound">if set to <c>true</c> [throw if not found].</param>
		/// <returns>Document item that represents the main meeting</returns>
		public DocumentItem GetMainItem(bool throwIfNotFound)
		{
			// Several items can carry the meeting doc type; when more than one does, the first
			// with a positive DocID wins, otherwise the first in list order. Deleted items are not
			// skipped here.
			List<DocumentItem> candidates = new List<DocumentItem>();
 
			foreach (DocumentItem item in DocumentItems)
			{
				if (item.Datasource.PrimaryDoc.DocType == (int)DocTypeEnum.Meeting)
				{
					candidates.Add(item);
				}
			}

			if (candidates.Count == 1)
			{
				return candidates[0];
			}
			else if (candidates.Count > 1)
			{
				foreach (DocumentItem candidate in candidates)
				{
					if (candidate.Datasource.PrimaryDoc.DocID > 0)
					{
						return candidate;
					}
				}

				return candidates[0];
			}
			else
			{
				if (throwIfNotFound)
				{
					string message = "The main item was not found.";
					// The extra text only distinguishes an empty document from one holding items
					// of other doc types.
					if(DocumentItems.Count == 0)
					{
						message += " There are no items in the document.";
					}
					throw new Exception(message);
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Gets the under the lying data sets.
		/// </summary>
		/// <returns></returns>
		public CDocDataSet[] getUnderlyingDataSets()
		{
			// Deleted items are left out, non-meeting datasets keep list order, and at most one
			// meeting dataset is appended last, picked by the same rule as GetMainItem.
			List<CDocDataSet> returnValue = new List<CDocDataSet>();
			List<CDocDataSet> mainDatasets = new List<CDocDataSet>();

			for (int i = 0; i < DocumentItems.Count; i++)
			{
				if (DocumentItems[i].Status != DocumentItemStatus.Deleted)
				{
					if (DocumentItems[i].Datasource.PrimaryDoc.DocType == (int)DocTypeEnum.Meeting)
					{
						mainDatasets.Add(DocumentItems[i].Datasource);
					}
					else
					{
						returnValue.Add(DocumentItems[i].Datasource);
					}
				}
			}

			// When no active item has the meeting doc type, the result holds no main dataset at
			// all.
			if (mainDatasets.Count == 1)
			{
				returnValue.Add(mainDatasets[0]);
			}
			else if (mainDatasets.Count > 1)
			{
				bool mainAdded = false;

				foreach (CDocDataSet doc in mainDatasets)
				{
					if (doc.PrimaryDoc.DocID > 0)
					{
						returnValue.Add(doc);
						mainAdded = true;
						break;
					}
				}

				if (!mainAdded)
				{
					returnValue.Add(mainDatasets[0]);
				}
			}

			return returnValue.ToArray();
		}

		/// <summary>
		/// Gets the total size of the attachment.
		/// </summary>
		/// <returns>Size of the attachment in bytes.</returns>
		public int GetAttachmentSize()
		{
			// Sums only non-deleted items; int arithmetic wraps without a check if the total
			// exceeds int.MaxValue.
			int totalSize = 0;

			foreach (DocumentItem docItem in DocumentItems)
			{
				if (docItem.Status != DocumentItemStatus.Deleted)
				{
					totalSize += docItem.GetAttachmentSize();
				}
			}

			return totalSize;
		}

		/// <summary>
		/// Creates a copy of this instace minus the document items.
		/// </summary>
		/// <returns></returns>
		public DocumentData CreateCopyWithoutItems()
		{
			// Items are not copied; the new instance starts with its own empty item list.
			DocumentData returnValue = new DocumentData();
			returnValue.m_link = this.m_link;
			returnValue.m_userID = this.m_userID;
			returnValue._validateItemsOnSave = this._validateItemsOnSave;

			return returnValue;
		}

		/// <summary>
		/// Each item gets its own chance to prepare before the whole object is binary serialized.
		/// </summary>
		public void PrepareForBinarySerialization()
		{
			foreach (DocumentItem item in DocumentItems)
			{
				item.PrepareForBinarySerialization();
			}
		}

        public DocumentItem GetItemByRef(string refNum)
        {
            DocumentItem returnValue = null;

            foreach (DocumentItem item in DocumentItems)
			{
				// Matching ignores case and returns the first hit; a null Reference on any item
				// visited first throws.
				if (item.Datasource.PrimaryDoc.Reference.Equals(refNum, StringComparison.InvariantCultureIgnoreCase))
				{
                    returnValue = item;
                    break;
				}
			}

            return returnValue;
        }

		#endregion
    
    }
}
