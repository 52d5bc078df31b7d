/*
 * Plain property bag describing a pending meeting document, its status and its sub-document count,
 * with no logic or checks.
 */
using System;

namespace SelraNia.Common.Types
{
	public class PendingMeetingDetails
	{
		private long m_docID;
		private int m_timeStamp;
		private string m_fileName;
		private string m_subject;
		private string m_status;
		private int m_subDocsAmount;
		private DateTime m_dateCreated;

		public long DocID
		{
			get { return m_docID; }
			set { m_docID = value; }
		}

		public int DocumentTimeStamp
		{
			get {return m_timeStamp;}
			set{ m_timeStamp = value;}
		}

		public string FileName
		{
			get { return m_fileName; }
			set { m_fileName = value; }
		}

		public string Subject
		{
            get { return m_subject; }
            set { m_subject = value; }
		}

		public string Status 
		{
			get { return m_status; }
			set { m_status = value; }
		}

		public int SubDocsAmount
		{
			get { return m_subDocsAmount; }
			set { m_subDocsAmount = value; }
		}

		public DateTime DateCreated
		{
			get { return m_dateCreated; }
			set { m_dateCreated = value; }
		}

		/// <summary>
		/// Starts at -1, while every other field starts at its type's default, so an instance whose
		/// UserID was never set reads -1, not 0.
		/// </summary>
		private long m_userID = -1;
		public long UserID
		{
			get { return m_userID; }
			set { m_userID = value; }
			}
	}
}
