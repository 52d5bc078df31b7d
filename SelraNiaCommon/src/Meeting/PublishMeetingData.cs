using System;
using System.Collections.Generic;
using SelraNia.Common.ClientDataSets;
using System.Diagnostics;
using SelraNia.Common.Types;

namespace SelraNia.Common.Meeting
{
    /// <summary>
    /// A request object sent for publishing, built by one of the constructors for each publish
    /// type.
    /// </summary>
    [Serializable]
    public class PublishMeetingData
    {
		#region Fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long m_userID;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] m_documentFile;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DocumentPublishType m_publishType;
        
		private List<KeyValuePair<string, string>> m_deletedGUIDs;

        private List<CDocDataSet> m_itemsToUpdate;

        private string m_link;

        private List<string> m_currentItemsOnDocument;

        private string m_operationGuid;
        
        private DocSubTypeEnum m_docSubType;
        
        private DocSendActionEnum _docSendAction;


		#endregion
		
		#region Properties

        public long UserID
        {
            [DebuggerNonUserCode]
            get { return m_userID; }
            [DebuggerNonUserCode]
            set { m_userID = value; }
        }

		public byte[] DocumentFile
        {
            [DebuggerNonUserCode]
            get { return m_documentFile; }
            [DebuggerNonUserCode]
            set { m_documentFile = value; }
        }

        public DocumentPublishType PublishType
        {
            [DebuggerNonUserCode]
            get { return m_publishType; }
            [DebuggerNonUserCode]
            set { m_publishType = value; }
        }

        /// <summary>
        /// Gets or sets the GUIDs of the deleted item. With the doc type.
        /// </summary>
        /// <value>The GUID of the deleted items.</value>
        public List<KeyValuePair<string, string>> DeletedGUIDs
        {
            get { return m_deletedGUIDs; }
            set { m_deletedGUIDs = value; }
        }

        /// <summary>
        /// Gets or sets an existing datasource that references an existing item, from where a request was made.
        /// </summary>
        /// <value>The item to update.</value>
        public List<CDocDataSet> ItemsToUpdate
        {
            get { return m_itemsToUpdate; }
            set { m_itemsToUpdate = value; }
        }

        /// <summary>
        /// Gets or sets the publishing link.
        /// </summary>
        /// <value>The publishing link.</value>
        public string Link
        {
            get { return m_link; }
            set { m_link = value; }
        }
        /// <summary>
        /// List of the current items on the cached document.
        /// </summary>
        public List<string> CurrentItemsOnDocument
        {
            get { return m_currentItemsOnDocument; }
            set { m_currentItemsOnDocument = value; }
        }
        /// <summary>
        /// Used when updating items to be able to get item's status operation.
        /// </summary>
        public string OperationGuid
        {
            get { return m_operationGuid; }
            set { m_operationGuid = value; }
        }
        /// <summary>
        /// Contains the sub doc type from the doc's doc rec. Needed in case a server request is preformed.
        /// </summary>
        public DocSubTypeEnum DocSubType
        {
            get { return m_docSubType; }
            set { m_docSubType = value; }
        }
        /// <summary>
        /// The type of the action this request is doing on the meeting.
        /// </summary>
        public DocSendActionEnum DocSendAction
        {
            get { return _docSendAction; }
            set { _docSendAction = value; }
        }

		#endregion

		#region Constructors

        public PublishMeetingData()
		{
            // The default constructor marks the user as unset with -1 and defaults to a meeting
            // publish action.
            m_userID = -1;
            m_docSubType = DocSubTypeEnum.Meeting;
            _docSendAction = DocSendActionEnum.Publish;
		}

		/// <param name="docSubType">The doc sub type.</param>
		/// <param name="userID">The user ID.</param>
		/// <param name="currentItemsOnDocument">The current items on the document.</param>
		/// <param name="deletedGUIDs">The deleted GUIDs.</param>
        /// <param name="itemsToUpdate">The items to update on the server.</param>
        /// <param name="link">The link.</param>
		public PublishMeetingData(DocSubTypeEnum docSubType, long userID, List<string> currentItemsOnDocument, List<KeyValuePair<string, string>> deletedGUIDs, List<CDocDataSet> itemsToUpdate, string link)
            : this(docSubType, userID, null, DocumentPublishType.Link, deletedGUIDs, itemsToUpdate, link, currentItemsOnDocument, DocSendActionEnum.Publish)
		{
		}

		/// <param name="docSubType">The doc sub type.</param>
		/// <param name="userID">The user ID.</param>
		/// <param name="currentItemsOnDocument">The current items on the document.</param>
		/// <param name="documentFile">The document file.</param>
		public PublishMeetingData(DocSubTypeEnum docSubType, long userID, List<string> currentItemsOnDocument, byte[] documentFile)
            : this(docSubType, userID, documentFile, DocumentPublishType.Attachment, null, null, null, currentItemsOnDocument, DocSendActionEnum.Publish)
        {
        }
		/// <param name="docSubType">The doc sub type.</param>
		/// <param name="userID">The user ID.</param>
		/// <param name="itemToUpdate">The item to update.</param>
		public PublishMeetingData(DocSubTypeEnum docSubType, long userID, CDocDataSet itemToUpdate)
            : this(docSubType, userID, null, DocumentPublishType.SingleActionItem, null, new List<CDocDataSet>(new CDocDataSet[] { itemToUpdate }), null, null, DocSendActionEnum.Publish)
        {
        }

		/// <param name="docSubType">The doc sub type.</param>
		/// <param name="userID">The user ID.</param>
		/// <param name="documentFile">The document file.</param>
		/// <param name="publishType">Type of the publish.</param>
        /// <param name="deletedGUIDs">The deleted GUIDs.</param>
        /// <param name="itemsToUpdate">All items that need to be updated.</param>
        /// <param name="link">The link.</param>
		/// <param name="currentItemsOnDocument">The current items on the document.</param>
		/// <param name="docSendAction">The send action.</param>
        private PublishMeetingData(DocSubTypeEnum docSubType, long userID, byte[] documentFile,
            DocumentPublishType publishType, List<KeyValuePair<string, string>> deletedGUIDs, List<CDocDataSet> itemsToUpdate,
            string link, List<string> currentItemsOnDocument, DocSendActionEnum docSendAction)
		{
            m_userID = userID;
            m_documentFile = documentFile;
            m_publishType = publishType;
            m_deletedGUIDs = deletedGUIDs;
            m_itemsToUpdate = itemsToUpdate;
            m_link = link;
            m_currentItemsOnDocument = currentItemsOnDocument;
            m_docSubType = docSubType;
            _docSendAction = docSendAction;
		}

        /// <summary>
        /// Only user, file, link, current items, sub type and send action are passed on; publish
        /// type, deleted GUIDs, items to update and operation guid are not.
        /// </summary>
        public DocumentPublishData CreateDocumentPublishData()
        {
            return new DocumentPublishData(m_userID, m_documentFile, m_link, m_currentItemsOnDocument, m_docSubType, _docSendAction);
        }

		#endregion
	}
}
