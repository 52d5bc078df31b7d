using System;
using System.Data;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Office.OutlookAddIn.ABObjects {
	/// <summary>
	/// This class is responsible for holding details about a user's mailbox on outlook
	/// </summary>
	class MailBoxDetails {
		#region fields
		// User ID of the user to whom the mailbox belongs
		private long m_userID;
		// User name of the user to whom the mailbox belongs
		private string m_userName;
		// Address of the user to whom the mailbox belongs
		private string m_userEmail;
		// MAPIFolder that represents the user's mailbox.
		private Microsoft.Office.Interop.Outlook.MAPIFolder m_mailBoxFolder;
		#endregion fields

		#region properties
		/// <summary>
		/// Gets or sets the m_userID field.
		/// </summary>
		public long UserID {
			get { return m_userID; }
			set { m_userID = value; }
		}

		/// <summary>
		/// Get or set the m_userName field.
		/// </summary>
		public string UserName {
			get { return m_userName; }
			set { m_userName = value; }
		}

		/// <summary>
		/// Set the m_userEmail field.
		/// </summary>
		public string UserEmail {
			// Write-only: the email is kept for this object, but no getter exposes it.
			set { m_userEmail = value; }
		}

		/// <summary>
		/// Get or set the m_mailBoxFolder field.
		/// </summary>
		public Microsoft.Office.Interop.Outlook.MAPIFolder MailBoxFolder {
			get { return m_mailBoxFolder; }
			set { m_mailBoxFolder = value; }
		}
		#endregion properties

		#region ctors
		/// <summary>
		/// Intializes an empty MailBoxDetails object.
		/// </summary>
		internal MailBoxDetails()
			: this(0, string.Empty, string.Empty, null) { }

		/// <summary>
		/// Creates new instance of the MailBoxDetails class.
		/// </summary>
		/// <param name="userID">User ID of the user to whom the mailbox belongs</param>
		/// <param name="userName">User name of the user to whom the mailbox belongs</param>
		/// <param name="userEmail">Address of the user to whom the mailbox belongs</param>
		/// <param name="mailBoxFolder">MAPIFolder that represents the user's mailbox</param>
		internal MailBoxDetails(long userID, string userName, string userEmail, Microsoft.Office.Interop.Outlook.MAPIFolder mailBoxFolder)
		{
			m_userID = userID;
			m_userName = userName;
			m_userEmail = userEmail;
			m_mailBoxFolder = mailBoxFolder;
		}
		#endregion ctors
	}

	/// <summary>
	/// This class is responsible for holding details about a user's mail folder on outlook
	/// </summary>
	class MailFolderDetails {
		#region fields
		// User ID of the user to whom the mail folder belongs
		private long m_userID;
		// Full Name of the user to whom the mail folder belongs
		private string m_userFullName;
		// Email of the user to whom the mail folder belongs
		private string m_userEmail;
		// mail folder's entry id
		private string m_folderEntryID;
		// mail folder's store id
		private string m_folderStoreID;
		#endregion fields

		#region properties
		/// <summary>
		/// Gets or sets the m_userID field.
		/// </summary>
		public long UserID {
			get { return m_userID; }
			set { m_userID = value; }
		}

		/// <summary>
		/// Get or set the m_userFullName field.
		/// </summary>
		public string UserFullName {
			get { return m_userFullName; }
			// A null full name is stored as an empty string, but the constructor assigns its
			// argument directly, so a null passed there stays null.
			set { m_userFullName = (value ?? ""); }
		}

		/// <summary>
		/// Get or set the m_userEmail field.
		/// </summary>
		public string UserEmail {
			get { return m_userEmail; }
			// Same null-to-empty rule as UserFullName; it applies only when the setter is used,
			// not through the constructor.
			set { m_userEmail = (value ?? ""); }
		}

		/// <summary>
		/// Get the m_folderEntryID field.
		/// </summary>
		public string FolderEntryID {
			get { return m_folderEntryID; }
		}

		/// <summary>
		/// Get the m_FolderStoreID field.
		/// </summary>
		public string FolderStoreID {
			get { return m_folderStoreID; }
		}


		#endregion properties

		#region ctors

		/// <summary>
		/// Creates new instance of the MailFolderDetails class.
		/// </summary>
		/// <param name="userID">User ID of the user to whom the mailfolder belongs</param>
		/// <param name="userFullName">user's full name</param>
		/// <param name="folderEntryID">Mail folder's ID</param>
		/// <param name="folderStoreID">Mail folder's Store ID</param>
		internal MailFolderDetails(long userID, string userFullName, string folderEntryID, string folderStoreID)
			: this(userID, userFullName, string.Empty, folderEntryID, folderStoreID) { }

		/// <summary>
		/// Creates new instance of the MailFolderDetails class.
		/// </summary>
		/// <param name="userID">User ID of the user to whom the mailfolder belongs</param>
		/// <param name="userEmail">Address of the user to whom the mailfolder belongs</param>
		/// <param name="userFullName">user's full name</param>
		/// <param name="folderEntryID">Mail folder's ID</param>
		/// <param name="folderStoreID">Mail folder's Store ID</param>
		internal MailFolderDetails(long userID, string userFullName, string userEmail, string folderEntryID, string folderStoreID)
		{
			m_userID = userID;
			m_userFullName = userFullName;
			m_userEmail = userEmail;
			m_folderStoreID = folderStoreID;
			m_folderEntryID = folderEntryID;
		}

		#endregion ctors
	}


	/// <summary>
	/// Each empty data set is built once per type and cached; callers always get a Copy, so changes
	/// they make never reach the cached template. The dictionary has no lock, so concurrent first
	/// calls for the same type could both try to Add.
	/// </summary>
	internal static class TypedDataSets {
		private static readonly System.Collections.Generic.Dictionary<Type, System.Data.DataSet> _emptyDataSets =
			new System.Collections.Generic.Dictionary<Type, System.Data.DataSet>();

		internal static CDocDataSet GetEmptyCDocDataSet() {
			if (!_emptyDataSets.ContainsKey(typeof(CDocDataSet)))
			{
				_emptyDataSets.Add(typeof(CDocDataSet), new CDocDataSet());
			}
			// Copy returns a DataSet, so the cast relies on the typed data set overriding Copy to
			// return its own type.
			return (CDocDataSet)_emptyDataSets[typeof(CDocDataSet)].Copy();
		}
		internal static CTemplateDataset GetEmptyCTemplateDataset()
		{
			if (!_emptyDataSets.ContainsKey(typeof(CTemplateDataset)))
			{
				_emptyDataSets.Add(typeof(CTemplateDataset), new CTemplateDataset());
			}
			return (CTemplateDataset)_emptyDataSets[typeof(CTemplateDataset)].Copy();
		}

		internal static DataSet GetEmptyDataSet() {
			if (!_emptyDataSets.ContainsKey(typeof(DataSet))) {
				_emptyDataSets.Add(typeof(DataSet), new DataSet());
			}
			return _emptyDataSets[typeof(DataSet)].Copy();
		}

	}
}
