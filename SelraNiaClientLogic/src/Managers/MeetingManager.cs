/*
 * Manages meeting documents on the client side. It creates meeting drafts through DocFactory,
 * using an optional template from the client cache, and only after the user confirms a Word
 * template in a selection dialog. It can launch Word, store a Word file as an attachment row, and
 * find template, sub-document and plugin files in the install folder and the per-user
 * ApplicationData folder; those lookups are cached in lazy static dictionaries. Pending meetings
 * are files with the configured Word extension. Each is hidden or shown by a "~name.del" marker
 * file written by SetDocumentForDeletion, and its details are read from the zipped meeting
 * metadata. One shared instance is built by the static constructor and exposed through Instance.
 */
namespace SelraNia.Client.Logic.Managers
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.IO;
	using System.Data;
	using System.Threading;
	using System.Text;
	using System.Windows.Forms;
	using System.Xml.Serialization;

	using SelraNia.Client.Common;
	using SelraNia.Client.Common.Interfaces;
	using SelraNia.Client.Common.Interfaces.Managers;
	using SelraNia.Client.Logic.Controllers;
	using SelraNia.Client.Logic.Controllers.Documents;
	using SelraNia.Client.Logic.Controllers.Documents.Dialogs;
	using SelraNia.Client.Logic.ExceptionManagement;
	using SelraNia.Client.Logic.Factories;
	using SelraNia.Client.Logic.Helpers;
	using SelraNia.Client.Logic.Properties;
	using SelraNia.Client.Logic.Utils;
	using SelraNia.Client.Process.Proxy;
	using SelraNia.Client.UI;
	using SelraNia.Client.UI.Documents.Dialogs;
	using SelraNia.Client.UI.Documents.Dialogs.PendingMeetings;
	using SelraNia.Client.UI.CommonControls;
	using SelraNia.Common;
	using SelraNia.Common.ClientDataSets;
	using SelraNia.Common.Logging;
	using SelraNia.Common.Meeting;
	using SelraNia.Common.Types;
	using SelraNia.Common.Utilities;
	using SelraNia.Shared.Resources;

	/// <summary>
	///     The implementation of the <see cref="IMeetingManager" />, used by Client in order to manage the actions that can be done with the document
	///     using a Word interface.<br /><br />
	///     Usage as specified by <see cref="IDocumentManager" /> interface<br />
	///     <br />
	/// </summary>
	/// <seealso cref="IManager" />
	/// <seealso cref="IDocumentManager" />
	/// <seealso cref="IMeetingManager" />
	internal class MeetingManager : BaseDocumentManager, IMeetingManager
	{
		/// <summary>
		/// Used both as the switch passed to Word on its command line and as the folder name under
		/// ApplicationData that holds per-user templates and plugins.
		/// </summary>
		private const string SELRANIA = "SelraNia";
		private const string DotFilesFilterString = "*.Dot";
		private const string DotPluginFilesFilterString = "*.Dll";
		private const string DotSubDocFilesFilterString = "*.Abt";
		/// <summary>
		/// The single shared instance; it is assigned once in the static constructor.
		/// </summary>
		private static readonly MeetingManager instance;
		/// <summary>
		/// GetDocFiles lists pending files through this helper, so replacing it through the static
		/// DirectoryHelper property changes how files are listed for every caller.
		/// </summary>
		private static IDirectoryHelper m_directoryHelper = new DirectoryHelper();

		/// <summary>
		/// Lazy caches that are filled on first access to their properties; nothing in this class
		/// resets them, so files added to disk afterwards do not appear. Keys are built from
		/// lower-cased file names and values are full paths.
		/// </summary>
		private static Dictionary<string, string> m_WordTemplatePlugins = null;

		private static Dictionary<string, string> m_WordTemplates = null;
		private static Dictionary<string, string> m_WordTemplateSubDocs = null;

		/// <summary>
		/// These signatures match CloseForm and SetLoadingFormMessage below.
		/// </summary>
		private delegate void CloseLoadingForm(Form loadingForm);
		private delegate void SetLoadingFormMessageDialog(LoadingDialog loadingForm, string message);

		internal enum MeetingCreationOptions
		{
			Regular,
			Report,
			Duplication,
			CarryForward,
		}

		/// <summary>
		/// Single bits 0 to 3 can be combined: DuplicateDocs is 3 (tasks and decisions) and
		/// DuplicateDraftDocs is 12, so DuplicateDocs | DuplicateDraftTasks gives 7.
		/// </summary>
		[FlagsAttribute]
		internal enum MeetingDuplicationOptions
		{
			None = 0,
			DuplicateTasks = 1 << 0,
			DuplicateDecisions = 1 << 1,
			DuplicateDocs = DuplicateTasks | DuplicateDecisions,
			DuplicateDraftTasks = 1 << 2,
			DuplicateDraftDecisions = 1 << 3,
			DuplicateDraftDocs = DuplicateDraftTasks | DuplicateDraftDecisions
		}

		public Dictionary<string, string> WordTemplates
		{
			// The first read scans both template folders through GetWordTemplates; every later
			// read returns the same dictionary.
			get { return m_WordTemplates ?? (m_WordTemplates = GetWordTemplates()); }
		}

		public static Dictionary<string, string> WordTemplateSubDocs
		{
			get { return m_WordTemplateSubDocs ?? (m_WordTemplateSubDocs = GetWordTemplateSubDocs()); }
		}

		public static Dictionary<string, string> WordTemplatePlugins
		{
			get { return m_WordTemplatePlugins ?? (m_WordTemplatePlugins = GetWordTemplatePlugins()); }
		}

		public string PendingMeetingsPath
		{
			get { return null; }
		}

		public string TempMeetingPath
		{
			get { return null; }
		}

		public static IDirectoryHelper DirectoryHelper
		{
			get { return m_directoryHelper; }
			set { m_directoryHelper = value; }
		}

        // Explicit static constructor to tell C# compiler not to mark type as beforefieldinit
        static MeetingManager()
		{
			// Runs once, when the type is first used, so Instance is set before any caller can
			// read it.
			instance = new MeetingManager();
		}

		private MeetingManager()
		{
		}

		public static MeetingManager Instance
		{
			[DebuggerNonUserCode]
			get { return instance; }
		}

		/// <summary>
		/// The `as` cast passes null to the controller when the DataSet is not a CDocDataSet,
		/// rather than throwing.
		/// </summary>
		internal override BaseController CreateController(long userID, DataSet dsMeeting)
		{
			return new MeetingFormController(userID, dsMeeting as CDocDataSet);
		}

		internal override BaseDocController CreateDocController(long userID, CDocDataSet dsMeeting)
		{
			return CreateController(userID, dsMeeting) as BaseDocController;
		}

		/// <summary>
		/// Calls CreateDocController, which calls CreateController; each layer narrows with `as`,
		/// so a type mismatch shows up as null rather than as an exception.
		/// </summary>
		internal MeetingFormController CreateMeetingController(long userID, CDocDataSet dsMeeting)
		{
			return CreateDocController(userID, dsMeeting) as MeetingFormController;
		}

		/// <summary>
		/// A templateId of zero or less means no template. A cache miss while the client is not
		/// connected ends the method silently, while a miss while connected goes on with a null
		/// template. The draft, with parentDoc as its parent, is created and opened only when the
		/// template selection dialog returns true.
		/// </summary>
		public void SelectAndCreateSubDocument(long userID, long templateId, CDocDataSet parentDoc)
		{
			CTemplateDataset dsTemplate = null;
			if (templateId > 0)
			{
				dsTemplate = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userID, templateId);
				if (dsTemplate == null)
				{
					if (ClientProxy.Instance.ServerAvailabilityStatusAndError.Status != ConnectionStatus.Connected)
						return;
				}
			}

			if (SelectDocumentTemplate(userID))
				Open(userID, Create(userID, dsTemplate, parentDoc));
		}

		/// <summary>
		/// Returns null in two cases: a cache miss while the client is not connected, or the user
		/// declining the template selection dialog. Otherwise it returns the new draft, which is
		/// not opened here.
		/// </summary>
		public CDocDataSet SelectAndCreateDocument(long userID, long templateId)
		{
			CTemplateDataset dsTemplate = null;
			if (templateId > 0)
			{
				dsTemplate = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userID, templateId);
				if (dsTemplate == null)
				{
					if (ClientProxy.Instance.ServerAvailabilityStatusAndError.Status != ConnectionStatus.Connected)
						return null;
				}
			}

			if (!SelectDocumentTemplate(userID))
			{
				return null;
			}

			return Create(userID, dsTemplate);
		}

		/// <summary>
		/// The connection check runs before the delete request, while the Create overloads check
		/// the connection only on a template cache miss.
		/// </summary>
		public override void DeleteDocument(long userID, CDocDataSet doc)
		{
			ConnectionHelper.EnsureClientConnected();
			BaseDocController.DocDelete(userID, doc, null);
		}

		/// <summary>
		/// With templateId 0 there is neither a cache lookup nor a connection check. With a
		/// positive id that is missing from the cache, EnsureClientConnected runs and the draft is
		/// still created from a null template if the call returns.
		/// </summary>
		public override CDocDataSet Create(long userID, long templateId)
		{
			CTemplateDataset dsTemplate = null;
			if (templateId > 0)
				dsTemplate = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userID, templateId);
			if (templateId > 0 && dsTemplate == null)
				ConnectionHelper.EnsureClientConnected();

			return Create(userID, dsTemplate);
		}

		public override CDocDataSet Create(long userID, long templateId, CDocDataSet parentDoc)
		{
			CTemplateDataset dsTemplate = null;
			if (templateId > 0)
				dsTemplate = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userID, templateId);
			if (templateId > 0 && dsTemplate == null)
				ConnectionHelper.EnsureClientConnected();

			return Create(userID, dsTemplate, parentDoc);
		}

		public override CDocDataSet Create(long userID, CTemplateDataset dsTemplate)
		{
			return Create(userID, dsTemplate, null);
		}

		/// <summary>
		/// parentDoc fills both of the last two CreateDraft arguments; it is null for top-level
		/// meetings created through the two-argument overload.
		/// </summary>
		public override CDocDataSet Create(long userID, CTemplateDataset templateDataSet, CDocDataSet parentDoc)
		{

			return DocFactory.Instance.CreateDraft(userID, DocTypeEnum.Meeting, templateDataSet, parentDoc, parentDoc);
		}

		public static void OpenWordDocument(string docPath, long userID)
		{
			Log.ClientLog.Info("Opening word...");
			// The document path is quoted to allow spaces; the "/SelraNia" switch is passed to
			// Word after it.
			Process.Start("winword", "\"" + docPath + "\" /" + SELRANIA);
		}

		/// <summary>
		/// Writes the object's XML into an in-memory writer and returns the text; serializer errors
		/// propagate to the caller.
		/// </summary>
		private static string SerializeToString(Type type, object ObjectToSerialize)
		{
			string returnValue = string.Empty;
			XmlSerializer serializer = SerializerFactory.Instance.CreateSerializer(type);
			using (StringWriter writer = new StringWriter())
			{
				serializer.Serialize(writer, ObjectToSerialize);
				returnValue = writer.ToString();
			}
			return returnValue;
		}

		private static void CloseForm(Form loadingForm)
		{
			loadingForm.Close();
		}

		private static void SetLoadingFormMessage(LoadingDialog loadingForm, string message)
		{
			loadingForm.DisplayedMessage = message;
		}

		/// <summary>
		/// Compares the DocID of the first Docs row in each dataset and returns the zero-based
		/// index of the first match, or -1. For example, a match in the third dataset returns 2.
		/// Each dataset needs at least one Docs row.
		/// </summary>
		private static int FindByDocID(List<CDocDataSet> sourceList, long docID)
		{
			int i = 0;
			foreach (CDocDataSet ds in sourceList)
			{
				if (ds.Docs[0].DocID == docID)
					return i;

				i++;
			}

			return -1;
		}

		public PublishMeetingReturnData PublishMeeting(PublishMeetingData publishMeetingData)
		{
			throw new Exception("OLD!");
		}

        /// <summary>
        /// An empty or null HTML string leaves the metadata untouched. The extractor is reset
        /// before extraction, and its results are keyed by document Reference. For each dataset the
        /// Subject is cleaned only when it is not null, and DescriptionText is always cleaned. Only
        /// non-meeting documents take their DescriptionHTML from the extracted map, and the
        /// Dictionary indexer throws if their Reference has no entry.
        /// </summary>
        private static void SetDescriptionHtml(MeetingMetaData meetingMetaData, string meetingHtml)
		{
			if (string.IsNullOrEmpty(meetingHtml))
                return;

			ContentExtractor.Reset();
			Dictionary<string, string> extractedContents = ContentExtractor.Extract(meetingHtml, ContentType.DescriptionHTML);
			foreach (CDocDataSet docDS in meetingMetaData.Docs)
			{
				if (!docDS.Docs[0].IsSubjectNull())
				{
					docDS.Docs[0].Subject = BaseDocumentManager.ClearInvalidCharacters(docDS.Docs[0].Subject);
				}
				docDS.Docs[0].DescriptionText = BaseDocumentManager.ClearInvalidCharacters(docDS.Docs[0].DescriptionText);

				if (docDS.Docs[0].DocType != (int)DocTypeEnum.Meeting)
					docDS.Docs[0].DescriptionHTML = BaseDocumentManager.ClearInvalidCharacters(extractedContents[docDS.Docs[0].Reference]);
			}
		}

		public void ClearWSList()
		{
			throw (new NotImplementedException());
		}

		/// <summary>
		/// Blocks the calling thread for the given number of milliseconds.
		/// </summary>
		public void Sleep(int millisecondsTimeout)
		{
			Thread.Sleep(millisecondsTimeout);
		}

		public string GetMeetingSubject(PublishMeetingData data)
		{
			return Captions.Untitled;
		}

		public string GetMeetingFolder(PublishMeetingData data)
		{
			return string.Empty;
		}


		public override void PublishDocument(long userID, CDocDataSet meetingDoc)
		{
		}

		public static void PublishDocument(long userID, string meetingPath, IWin32Window pendingWindow)
		{
		}

		/// <summary>
		/// Clears the Modified state of activity rows whose creator and whose delegate creator both
		/// differ from the current account, so only the current user's own edits stay pending as
		/// changes. Rows that are Added, Deleted or Unchanged are not touched.
		/// </summary>
		private static void AcceptChangesInActivitiesOfOtherUsers(MeetingMetaData metaData)
		{
			foreach (CDocDataSet docDS in metaData.Docs)
			{
				foreach (CDocDataSet.ActivitiesRow activityRow in docDS.Activities.Rows)
				{
					if (activityRow.RowState == DataRowState.Modified && activityRow.CreatedBy != ClientProxy.Instance.DelegateAgentAPI.UserAccountId
						&& activityRow.CreatedByDelegate != ClientProxy.Instance.DelegateAgentAPI.UserAccountId)
					{
						activityRow.AcceptChanges();
					}
				}
			}
		}

		/// <summary>
		/// When the file exists, its whole content is read into a new attachment row with
		/// AttachType -1, and the file is deleted from disk before the row is stored. A missing
		/// file does nothing. Any failure, including failures in reading, deleting or updating the
		/// row, is rethrown as one Exception that wraps the original.
		/// </summary>
		public void AttachMeetingFromWord(long userID, ref CDocDataSet cDocDataSet, string fileName, string description)
		{
			try
			{
				if (File.Exists(fileName))
				{
					CDocDataSet.AttachmentsRow attachmentRow = cDocDataSet.Attachments.NewAttachmentsRow();

					attachmentRow.AttachedBy = userID;
					attachmentRow.AttachType = -1;
					attachmentRow.AttachedByDelegate = userID;
					attachmentRow.Notes = description;
					attachmentRow.Name = Settings.Default.MeetingAttachmentName;

					using (FileStream fStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
					{
						attachmentRow.BinaryData = new byte[fStream.Length];
						fStream.Read(attachmentRow.BinaryData, 0, Convert.ToInt32(fStream.Length));
						fStream.Close();
					}

					File.Delete(fileName);

					// At most one AttachType -1 row is kept: a new row is added only when none
					// exists; otherwise the fields of the first match are overwritten.
					DataRow[] existingRows = cDocDataSet.Attachments.Select("AttachType = " + attachmentRow.AttachType);
					if (existingRows.Length == 0)
					{
						cDocDataSet.Attachments.AddAttachmentsRow(attachmentRow);
					}
					else
					{
						// Only reached when a row with AttachType -1 exists; it is updated in place.
						CDocDataSet.AttachmentsRow existingAttachmentRow = existingRows[0] as CDocDataSet.AttachmentsRow;
						existingAttachmentRow.BinaryData = attachmentRow.BinaryData;
						existingAttachmentRow.AttachType = attachmentRow.AttachType;
						existingAttachmentRow.AttachedBy = attachmentRow.AttachedBy;
						existingAttachmentRow.AttachedByDelegate = attachmentRow.AttachedByDelegate;
						existingAttachmentRow.Name = attachmentRow.Name;
						existingAttachmentRow.Notes = attachmentRow.Notes;
					}
				}
			}
			catch (Exception exception)
			{
				throw new Exception("Meeting can not be published - " +
									"Failed to create a new attachment row with the meeting's document data", exception);
			}
		}

		/// <summary>
		/// Scans the install template folder first and the per-user folder second. Keys are
		/// lower-cased file names, so a per-user file replaces an install file that differs only in
		/// case; for example, Board.dot in both folders maps "board.dot" to the per-user path. A
		/// folder that does not exist is skipped.
		/// </summary>
		private Dictionary<string, string> GetWordTemplates()
		{
			Dictionary<string, string> retVal = new Dictionary<string, string>();
			string installDir = Path.Combine(ClientProxy.Instance.ABSettings.FilesAndFolders.InstallDir,
											 ClientProxy.Instance.ABSettings.FilesAndFolders.MeetingTemplatesPath);

			if (Directory.Exists(installDir))
			{
				string[] installDirFiles = Directory.GetFiles(installDir, DotFilesFilterString);
				foreach (string filePath in installDirFiles)
				{
					FileInfo info = new FileInfo(filePath);
					retVal.Add(info.Name.ToLower(), info.FullName);
				}
			}

			// Templates under the per-user ApplicationData\SelraNia folder override
			// install-directory templates of the same file name.
			string appdataDir = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
												   SELRANIA), ClientProxy.Instance.ABSettings.FilesAndFolders.MeetingTemplatesPath);

			if (Directory.Exists(appdataDir))
			{
				string[] appdataDirFiles = Directory.GetFiles(appdataDir, DotFilesFilterString);
				foreach (string filePath in appdataDirFiles)
				{
					FileInfo info = new FileInfo(filePath);
					if (retVal.ContainsKey(info.Name.ToLower()))
						retVal[info.Name.ToLower()] = info.FullName;
					else
						retVal.Add(info.Name.ToLower(), info.FullName);
				}
			}
			return retVal;
		}

		/// <summary>
		/// Uses the same two-folder scheme and per-user override as GetWordTemplates, but for *.Abt
		/// sub-document files.
		/// </summary>
		private static Dictionary<string, string> GetWordTemplateSubDocs()
		{
			Dictionary<string, string> retVal = new Dictionary<string, string>();
			string installDir = Path.Combine(ClientProxy.Instance.ABSettings.FilesAndFolders.InstallDir,
											 ClientProxy.Instance.ABSettings.FilesAndFolders.MeetingTemplatesPath);

			if (Directory.Exists(installDir))
			{
				string[] installDirFiles = Directory.GetFiles(installDir, DotSubDocFilesFilterString);
				foreach (string filePath in installDirFiles)
				{
					FileInfo info = new FileInfo(filePath);
					retVal.Add(info.Name.ToLower(), info.FullName);
				}
			}

			string appdataDir = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
												   SELRANIA), ClientProxy.Instance.ABSettings.FilesAndFolders.MeetingTemplatesPath);

			if (Directory.Exists(appdataDir))
			{
				string[] appdataDirFiles = Directory.GetFiles(appdataDir, DotSubDocFilesFilterString);
				foreach (string filePath in appdataDirFiles)
				{
					FileInfo info = new FileInfo(filePath);
					if (retVal.ContainsKey(info.Name.ToLower()))
						retVal[info.Name.ToLower()] = info.FullName;
					else
						retVal.Add(info.Name.ToLower(), info.FullName);
				}
			}
			return retVal;
		}

		/// <summary>
		/// Searches both plugin folders recursively. Each key is the name of the file's immediate
		/// parent folder plus "//" plus the lower-cased file name, so Plugins\Agenda\Tool.dll
		/// becomes "Agenda//tool.dll". Per-user entries replace install entries with the same key.
		/// </summary>
		private static Dictionary<string, string> GetWordTemplatePlugins()
		{
			Dictionary<string, string> retVal = new Dictionary<string, string>();
			string installDir = Path.Combine(ClientProxy.Instance.ABSettings.FilesAndFolders.InstallDir,
											 ClientProxy.Instance.ABSettings.FilesAndFolders.MeetingPluginsPath);

			if (Directory.Exists(installDir))
			{
				string[] installSubDirFiles = Directory.GetFiles(installDir, DotPluginFilesFilterString, SearchOption.AllDirectories);
				foreach (string filePath in installSubDirFiles)
				{
					FileInfo info = new FileInfo(filePath);
					retVal.Add(info.Directory.Name + @"//" + info.Name.ToLower(), info.FullName);
				}
			}

			string appdataDir = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
												   SELRANIA), ClientProxy.Instance.ABSettings.FilesAndFolders.MeetingPluginsPath);

			if (Directory.Exists(appdataDir))
			{
				string[] appdataSubDirFiles = Directory.GetFiles(appdataDir, DotPluginFilesFilterString, SearchOption.AllDirectories);
				foreach (string filePath in appdataSubDirFiles)
				{
					FileInfo info = new FileInfo(filePath);
					if (retVal.ContainsKey(info.Directory.Name + @"//" + info.Name.ToLower()))
						retVal[info.Directory.Name + @"//" + info.Name.ToLower()] = info.FullName;
					else
						retVal.Add(info.Directory.Name + @"//" + info.Name.ToLower(), info.FullName);
				}
			}

			return retVal;
		}

		/// <summary>
		/// Writes a hidden marker "~fileName.del" next to the meeting; for example, folder P and
		/// name M1 give P\~M1.del. Appending means a repeated call adds text instead of failing.
		/// GetDocFiles uses the marker to leave the meeting out of normal listings. Errors are
		/// logged, not thrown.
		/// </summary>
		public static void SetDocumentForDeletion(string path, string fileName)
		{
			try
			{
				string delFile = Path.Combine(path, "~" + fileName + ".del");
				File.AppendAllText(delFile, "This file is automatically created by SelraNia.");
				File.SetAttributes(delFile, FileAttributes.Hidden);
			}
			catch (Exception x)
			{
				Log.ClientLog.Error("Could not write deletion file to disk", x);
			}
		}

		/// <summary>
		/// Decodes the meeting bytes, marks every unmarked pending file with the same DocID for
		/// deletion, and returns the Subject of the first document.
		/// </summary>
		public string MoveMeetingToPending(byte[] meetingData)
		{
			MeetingData data = MeetingDataFactory.Instance.LoadMeetingData(meetingData);
			ClearOldPendingMeetings(data.MeetingMetaData.Docs[0].Docs[0].DocID);
			return data.MeetingMetaData.Docs[0].Docs[0].Subject;
		}

		/// <summary>
		/// Lists only unmarked pending files and marks each file whose DocID matches, using the
		/// file name without its extension so that the marker name lines up with the one
		/// GetDocFiles expects.
		/// </summary>
		public void ClearOldPendingMeetings(long docID)
		{
			List<PendingMeetingDetails> pendingMeetings = GetMeetings(PendingMeetingsPath, false);
			foreach (PendingMeetingDetails pmd in pendingMeetings)
				if (pmd.DocID == docID)
					SetDocumentForDeletion(PendingMeetingsPath, Path.GetFileNameWithoutExtension(pmd.FileName));

		}

		public bool IsPendingMeetingExists(long docID, Int32 timeStamp)
		{
			List<PendingMeetingDetails> pendingMeetings = GetPendingMeetings();
			// Matches on both docID and timestamp.
			foreach (PendingMeetingDetails pmd in pendingMeetings)
				if (pmd.DocID == docID && pmd.DocumentTimeStamp == timeStamp)
					return true;
			return false;
		}

		/// <summary>
		/// Order matters: the file is moved to the temp folder, then flagged as pending and not
		/// recovery, and only then opened in Word. Any exception moves it back to the pending
		/// folder and is published instead of being rethrown.
		/// </summary>
		public void OpenPendingMeeting(long userID, long docID)
		{
			PendingMeetingDetails pmd = null;
			string tempPath = TempMeetingPath;
			try
			{
				pmd = GetMeetingDetails(GetPendingDocumentPath(docID));
				MoveMeetingToDirectory(pmd, tempPath);
				MarkMeetingAsPendingRecovery(pmd.FileName, true, false);
				OpenWordDocument(pmd.FileName, userID);
			}
			catch (Exception x)
			{
				MoveMeetingToDirectory(pmd, PendingMeetingsPath);
				ExceptionHandler.Instance.Publish(x);
			}

		}

		public static void MoveMeetingToDirectory(PendingMeetingDetails meeting, string targetDirectory)
		{
		}

		/// <summary>
		/// Returns the file of the first pending meeting with a matching DocID, or an empty string
		/// when none matches.
		/// </summary>
		public string GetPendingDocumentPath(long docID)
		{
			List<PendingMeetingDetails> pendingMeetings = GetPendingMeetings();
			foreach (PendingMeetingDetails pmd in pendingMeetings)
				if (pmd.DocID == docID)
					return pmd.FileName;
			return string.Empty;
		}

		public List<PendingMeetingDetails> GetPendingMeetings()
		{
			List<PendingMeetingDetails> pending = new List<PendingMeetingDetails>();
			pending.AddRange(GetMeetings(PendingMeetingsPath, false));
			return pending;
		}

		public List<PendingMeetingDetails> GetRecoveredMeetings()
		{
			return GetMeetings(TempMeetingPath, false);
		}

		/// <summary>
		/// A folder that does not exist yields an empty list. withDel chooses between files that
		/// have a deletion marker (true) and files that do not (false).
		/// </summary>
		private static List<PendingMeetingDetails> GetMeetings(string path, Boolean withDel)
		{
			List<PendingMeetingDetails> ret = new List<PendingMeetingDetails>();
			if (Directory.Exists(path))
			{
				List<string> docs = GetDocFiles(path, withDel);
				ret.AddRange(CreateDataList(docs));
			}
			return ret;
		}

		/// <summary>
		/// Orders newest first by creation time, with null entries placed first.
		/// </summary>
		public static void SortPendingMeetingDetailsList(List<PendingMeetingDetails> list)
		{
			PendingMeetingDetailsComparer mdc = new PendingMeetingDetailsComparer();
			list.Sort(mdc);
		}

		private class PendingMeetingDetailsComparer : IComparer<PendingMeetingDetails>
		{
			public int Compare(PendingMeetingDetails x, PendingMeetingDetails y)
			{
				if (x == null)
				{
					if (y == null)
						return 0;

					return -1;
				}

				if (y == null)
				{
					return 1;
				}

				// The arguments are swapped to give descending order: x created at 10:00 and y at
				// 11:00 compare as positive, so y comes before x.
				return DateTime.Compare(y.DateCreated, x.DateCreated);
			}
		}

		/// <summary>
		/// For each document the expected marker path is built from the document path, so
		/// C:\P\M1.doc maps to C:\P\~M1.del. Matching is an exact string comparison against the
		/// listed .del files. A null result from DirectoryHelper counts as no files.
		/// </summary>
		private static List<string> GetDocFiles(string path, Boolean withDel)
		{
			List<string> list = new List<string>();
            string[] docs = DirectoryHelper.GetFiles(path, "*" + Settings.Default.WordDocumentFileExtension);
            if (docs != null)
            {
                List<string> dels = new List<string>();
                string[] delfiles = DirectoryHelper.GetFiles(path, "*.del");
                if (delfiles != null)
                {
                    dels.AddRange(delfiles);
                }

                foreach (string doc in docs)
                {
                    string del = Path.Combine(Path.GetDirectoryName(doc), string.Format("~{0}", Path.GetFileName(Path.ChangeExtension(doc, ".del"))));
                    if ((withDel && dels.Contains(del)) || (!withDel && !dels.Contains(del)))
                        list.Add(doc);
                }
            }

			return list;
		}

		private static List<PendingMeetingDetails> CreateDataList(IEnumerable<string> docs)
		{
			List<PendingMeetingDetails> ret = new List<PendingMeetingDetails>();

			foreach (string doc in docs)
			{
				if (Path.GetFileName(doc).StartsWith("~")) //Ignore all hidden docs
					continue;

				PendingMeetingDetails pmd = GetMeetingDetails(doc);
				ret.Add(pmd);
			}
			return ret;
		}

		/// <summary>
		/// A failure while reading the metadata is swallowed, so the fields not yet set keep their
		/// defaults; FileName, Subject and DateCreated are always filled. SubDocsAmount treats the
		/// first dataset as the meeting itself, so 3 datasets give 2 sub-documents. Status turns
		/// the numeric status into its StatusEnum name and uses that name as the resource key for
		/// display text.
		/// </summary>
		private static PendingMeetingDetails GetMeetingDetails(string doc)
		{
			PendingMeetingDetails pmd = new PendingMeetingDetails();
			MeetingMetaData metadata = null;
			try
			{
				metadata = MeetingZippedDataHandler.Instance.LoadMetaData(doc);
				pmd.Status = Shared.Resources.Enums.StatusEnum.ResourceManager.GetString(((SelraNia.Common.Types.StatusEnum)metadata.Docs[0].Docs[0].Status).ToString());
				pmd.SubDocsAmount = metadata.Docs.Count - 1;
				pmd.UserID = metadata.Docs[0].Docs[0].CreatedBy;
				pmd.DocID = metadata.Docs[0].Docs[0].DocID;
				pmd.DocumentTimeStamp = metadata.Docs[0].Docs[0].TStamp;
			}
			catch
			{
			}

			pmd.FileName = doc;
			pmd.Subject = GetDocSubject(metadata);
			pmd.DateCreated = File.GetCreationTime(doc);
			return pmd;
		}

		/// <summary>
		/// Without metadata the result is Captions.Untitled. Otherwise it is the first document's
		/// subject when that subject is not empty, or Captions.Untitled followed by "(42)" when
		/// there are no datasets or the subject is empty and MeetingDocID is 42. A MeetingDocID of
		/// 0 keeps the plain caption.
		/// </summary>
		private static string GetDocSubject(MeetingMetaData metadata)
		{
			string retVal = Captions.Untitled;

			if (metadata != null)
			{
				if (metadata.Docs.Count > 0 && metadata.Docs[0].Docs[0].Subject != string.Empty)
				{
					retVal = metadata.Docs[0].Docs[0].Subject;
				}
				else if (metadata.MeetingDocID != 0)
				{
					retVal = Captions.Untitled + "(" + metadata.MeetingDocID.ToString() + ")";
				}
			}

			return retVal;
		}

		/// <summary>
		/// The controller is given the dialog it drives, and OpenDialog shows it.
		/// </summary>
		public void ShowOpenPendingRecoveryDialog(long userID)
		{
			PendingMeetingsDialog PendingMeetingsDialog = new PendingMeetingsDialog();
			PendingMeetingsDialogController pdc = new PendingMeetingsDialogController(userID, PendingMeetingsDialog);
			pdc.OpenDialog();
		}

		/// <summary>
		/// Loads the metadata, sets both flags and saves them back into the same file. Any failure
		/// is swallowed, so callers cannot tell whether the flags were written.
		/// </summary>
		public static void MarkMeetingAsPendingRecovery(string docPath, Boolean isPending, Boolean isRecovery)
		{
			try
			{
				MeetingMetaData metadata = MeetingZippedDataHandler.Instance.LoadMetaData(docPath);
				metadata.IsPending = isPending;
				metadata.IsRecovery = isRecovery;
				MeetingZippedDataHandler.Instance.SaveMetaData(docPath, metadata);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Builds the dialog from the cached WordTemplates, so the first call scans the template
		/// folders. Only the true or false result of Open is passed back; callers create a draft
		/// only on true.
		/// </summary>
		private bool SelectDocumentTemplate(long userID)
		{
			DocumentSelectionDialog docSelectionDialog = new DocumentSelectionDialog(Instance.WordTemplates);
			DocumentSelectionDialogController dsdc = new DocumentSelectionDialogController(userID, docSelectionDialog);
			return dsdc.Open();
		}
	}
}
