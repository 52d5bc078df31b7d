using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using SelraNia.Client.Common;
using SelraNia.Client.Common.Cache;
using SelraNia.Client.Common.ExitPoints;
using SelraNia.Client.Common.Interfaces;
using SelraNia.Client.Common.Interfaces.Managers;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Common.View;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.DocPreview;
using SelraNia.Common.Excel;
using SelraNia.Common.ExitPoints;
using SelraNia.Common.JobScheduler;
using SelraNia.Common.Logging;
using SelraNia.Common.SoapExtension;
using SelraNia.Common.Types;
using SelraNia.Common.Validation;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;

namespace SelraNia.Client.Logic.Helpers
{
  public class EntityFormActionsHelper
  {
    #region Properties

    /// <summary>
    /// The single shared instance, created once by the static constructor; the private constructor
    /// stops any other instance from being made.
    /// </summary>
    private static EntityFormActionsHelper m_Instance;
    public static EntityFormActionsHelper Instance
    {
      get
      {
        return m_Instance;
      }
    }

    #endregion

    #region Constructor

    // Explicit static constructor to tell c# compiler
    // not to mark type as beforefieldinit
    static EntityFormActionsHelper()
    {
      m_Instance = new EntityFormActionsHelper();
    }

    private EntityFormActionsHelper()
    {
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Decides which of three server calls to make. A draft is first switched to Published and
    /// remembered as a publish action. A negative DocID marks an item the server has not created
    /// yet, so it goes to CreateDoc. A positive DocID on a former draft goes to PublishDocs.
    /// Everything else, including an existing non-draft item or a DocID of 0, goes to UpdateDocs.
    /// For example, a draft with DocID 42 is published, and a draft with DocID -3 is created with
    /// status already set to Published.
    /// </summary>
    public void Publish(long userID, ref CDocDataSet data, ProgressNotifierDetails progressDetails)
    {
      ExceptionHelper.ThrowIfArgumentZeroOrNegative(userID, "userID");
      ExceptionHelper.ThrowIfArgumentNull(data, "data");

      bool isPublishAction = false;

      // The dataset is traced as XML before any change. The AfterSave snapshot is written twice:
      // once before the server call and again after any server result has replaced data.
      TraceHelper.SaveDataSetToXML(data, TracingDirection.BeforeSave);

      if (data.IsDraft)
      {
        data.PrimaryDoc.Status = (int)StatusEnum.Published;
				isPublishAction = true;
      }

			// Deleted attachment rows have their binary payload stripped before the dataset is
			// sent, so a deletion does not upload file bytes.
			RemoveDeletedAttachmentsData(ref data);
      TraceHelper.SaveDataSetToXML(data, TracingDirection.AfterSave);


			if (data.PrimaryDoc.DocID < 0)
			{
				// On the async path data is left as it was. The server's copy reaches the caller
				// only through progressDetails, so data is not reassigned afterwards.
				if (progressDetails != null && progressDetails.RequestCompletedExist)
				{
					ClientProxy.Instance.EntityAPI.ActionItem.CreateDocAsync(userID, data, progressDetails);
				}
				else
				{
					var results = ClientProxy.Instance.EntityAPI.ActionItem.CreateDoc(userID, data);
					// If the server returns null or an empty array, the caller keeps its local
					// dataset unchanged.
					if (results != null && results.Length > 0)
						data = results[0];
				}
			}
      else if (data.PrimaryDoc.DocID > 0 && isPublishAction)
      {
        if (progressDetails != null && progressDetails.RequestCompletedExist)
        {
        	ClientProxy.Instance.EntityAPI.PublishDocsAsync(userID, new[] {data}, progressDetails);
        }
        else
        {
        	var results = ClientProxy.Instance.EntityAPI.PublishDocs(userID, new[] { data });
					if (results != null && results.Length > 0)
						data = results[0];
        }
      }
      else
      {
				if (progressDetails != null && progressDetails.RequestCompletedExist)
				{
        	ClientProxy.Instance.EntityAPI.UpdateDocsAsync(userID, new[] { data }, progressDetails);
				}
				else
				{
					var results = ClientProxy.Instance.EntityAPI.UpdateDocs(userID, new[] { data });
					if (results != null && results.Length > 0)
						data = results[0];
				}
      }

			TraceHelper.SaveDataSetToXML(data, TracingDirection.AfterSave);
    }

    /// <summary>
    /// The ref form exists to match the other action signatures, but data is never reassigned, so
    /// the caller's reference is left as it was.
    /// </summary>
    public void Complete(long userID, ref CDocDataSet data, ProgressNotifierDetails progressDetails)
    {
      Complete(userID, data, progressDetails);
    }

    public void Complete(long userID, CDocDataSet data, ProgressNotifierDetails progressDetails)
    {
      TaskComplete[] completeParams = CreateCompleteParams();
      PerformComplete(userID, data, completeParams, progressDetails);
    }

    /// <summary>
    /// The four parameter builders differ only in two values: Complete uses COMPLETE without
    /// recycle, CompleteAndArchive uses COMPLETE with MoveToRecycle set, Freeze uses FREEZE, and
    /// Cancel uses CANCEL. DateComplete is the client's local time at the moment the array is
    /// built.
    /// </summary>
    TaskComplete[] CreateCompleteParams()
    {
    	TaskComplete[] completeParams = new TaskComplete[1];
    	completeParams[0].CompleteAction = CompleteActionEnum.COMPLETE;
    	completeParams[0].CompleteParam = 0;
    	completeParams[0].DateComplete = DateTime.Now;
    	completeParams[0].MoveToRecycle = false;

    	return completeParams;
    }

    /// <summary>
    /// Shared by complete, complete-and-archive, freeze and cancel. The single dataset is wrapped
    /// in a one-element array to match the batch API. Neither path writes a server result back, so
    /// the caller's dataset is not refreshed by these actions.
    /// </summary>
    static void PerformComplete(long userID, CDocDataSet data, TaskComplete[] completeParams,
                                ProgressNotifierDetails progressDetails)
    {
      CDocDataSet[] itemsToComplete = new [] { data };

      if (progressDetails != null && progressDetails.RequestCompletedExist)
      {
        ClientProxy.Instance.EntityAPI.ActionItem.CompleteTasksAsync(userID, itemsToComplete, completeParams,
                                                                     progressDetails);
      }
      else
      {
        ClientProxy.Instance.EntityAPI.ActionItem.CompleteTasks(userID, itemsToComplete, completeParams);
      }
    }

    internal void CompleteAndArchive(long userID, CDocDataSet data, ProgressNotifierDetails progressDetails)
    {
    	TaskComplete[] completeParams = CreateCompleteAndArchiveParams();
    	PerformComplete(userID, data, completeParams, progressDetails);
    }

		TaskComplete[] CreateCompleteAndArchiveParams()
		{
			TaskComplete[] completeAndArchiveParams = new TaskComplete[1];
			completeAndArchiveParams[0].CompleteAction = CompleteActionEnum.COMPLETE;
			completeAndArchiveParams[0].CompleteParam = 0;
			completeAndArchiveParams[0].DateComplete = DateTime.Now;
			completeAndArchiveParams[0].MoveToRecycle = true;

			return completeAndArchiveParams;
		}

    public void Freeze(long userID, ref CDocDataSet data, ProgressNotifierDetails progressDetails)
    {
      Freeze(userID, data, progressDetails);
    }

    internal void Freeze(long userID, CDocDataSet data, ProgressNotifierDetails progressDetails)
    {
      TaskComplete[] completeParams = CreateFreezeParams();
      PerformComplete(userID, data, completeParams, progressDetails);
    }

    TaskComplete[] CreateFreezeParams()
    {
    	TaskComplete[] completeParams = new TaskComplete[1];
    	completeParams[0].CompleteAction = CompleteActionEnum.FREEZE;
    	completeParams[0].CompleteParam = 0;
    	completeParams[0].DateComplete = DateTime.Now;
    	completeParams[0].MoveToRecycle = false;

    	return completeParams;
    }

    public void Cancel(long userID, ref CDocDataSet data, ProgressNotifierDetails progressDetails)
    {
      Cancel(userID, data, progressDetails);
    }

    internal void Cancel(long userID, CDocDataSet data, ProgressNotifierDetails progressDetails)
    {
      TaskComplete[] completeParams = CreateCancelParams();
      PerformComplete(userID, data, completeParams, progressDetails);
    }

    TaskComplete[] CreateCancelParams()
    {
    	TaskComplete[] completeParams = new TaskComplete[1];
    	completeParams[0].CompleteAction = CompleteActionEnum.CANCEL;
    	completeParams[0].CompleteParam = 0;
    	completeParams[0].DateComplete = DateTime.Now;
    	completeParams[0].MoveToRecycle = false;

    	return completeParams;
    }

    /// <summary>
    /// Only removes the item, keyed by its DocID, from the client cache through CacheAPI; no
    /// EntityAPI call is made here.
    /// </summary>
    public void Delete(long userID, CDocDataSet data)
    {
      ExceptionHelper.ThrowIfArgumentZeroOrNegative(userID, "userID");
      ExceptionHelper.ThrowIfArgumentNull(data, "data");

      ClientProxy.Instance.CacheAPI.RemoveObject<CDocDataSet>(userID, data.PrimaryDoc.DocID);
    }

    /// <summary>
    /// Sends the item's DocID to the server's recycle operation as a one-element batch.
    /// </summary>
    public void Archive(long userID, CDocDataSet data)
    {
      ExceptionHelper.ThrowIfArgumentZeroOrNegative(userID, "userID");
      ExceptionHelper.ThrowIfArgumentNull(data, "data");

      ClientProxy.Instance.EntityAPI.MoveToRecycle(userID, new long[] { data.PrimaryDoc.DocID });
    }

		/// <summary>
		/// When the current user acts as a delegate, the activity records the delegate agent's own
		/// account id alongside userID; otherwise only userID is recorded.
		/// </summary>
		public void AddActivity(long userID, CDocDataSet data, String activityText, String richActivityText)
		{
			ExceptionHelper.ThrowIfArgumentZeroOrNegative(userID, "userID");
			ExceptionHelper.ThrowIfArgumentNull(data, "data");

			if (ClientProxy.Instance.DelegateAgentAPI.IsDelegate(userID))
			{
        data.AddActivity(userID, ClientProxy.Instance.DelegateAgentAPI.UserAccountId, activityText, richActivityText);
			}
			else
			{
        data.AddActivity(userID, activityText, richActivityText);			  
			}
		}

		/// <summary>
		/// New items, with a negative DocID, are created; all others are updated. Before a create,
		/// numerator bookmarks are filled from the item, its first parent and its template. A
		/// failure in that step is logged and the save still goes on with whatever text remains.
		/// </summary>
		public void Save(long userID, ref CDocDataSet data, ProgressNotifierDetails progressDetails)
    {      
      if (data.PrimaryDoc.DocID < 0)
      {
				// The temporary negative id is kept so that, once the server assigns a real id,
				// any open Outlook view keyed by the old id can be remapped to the new one.
				Int64 prevDocId = data.PrimaryDoc.DocID;
	      try
	      {
					CDocDataSet parent = null;
					// Only the first DocParents row is used, and only when its ParentID is
					// positive, meaning the parent already exists on the server.
					if ((data != null) && (data.DocParents != null) && (data.DocParents.Count > 0) && (data.DocParents[0].ParentID > 0))
					{
						parent = ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(userID, data.DocParents[0].ParentID);
					}

					Int64 templateID = data.PrimaryDoc.CustomTemplateID;
					CTemplateDataset currentTemplateDS = null;
					if (templateID > 0)
					{
						currentTemplateDS = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userID, templateID);
					}

					BookmarkHelper.Instance.ReplaceDocNumeratorBookmarks(ref data, parent, currentTemplateDS);
	      }
	      catch (Exception ex)
	      {
		      Log.ClientLog.Error(String.Format("Error in Replacing Numerator bookmarks for Doc {0}", data.PrimaryDoc.Subject), ex);
	      }

      	// Unlike Publish, this method chooses the async path when RequestCompleted is set rather
      	// than checking RequestCompletedExist.
      	if (progressDetails != null && progressDetails.RequestCompleted != null)
      	{
      		ClientProxy.Instance.EntityAPI.ActionItem.CreateDocAsync(userID, data, progressDetails);
      	}
      	else
      	{
					var newData = ClientProxy.Instance.EntityAPI.ActionItem.CreateDoc(userID, data);
					if (newData[0] != null)
					{
						data = newData[0];
						// Runs only on the blocking path, where the new server DocID is known
						// right away.
						GenericViewManager<IEntityView>.ChangeViewDocIDIfRequired(userID, prevDocId, data.PrimaryDoc.DocID, ViewType.Outlook);
					}
      	}
      }
      else
      {
      	if (progressDetails != null && progressDetails.RequestCompleted != null)
      	{
      		ClientProxy.Instance.EntityAPI.UpdateDocsAsync(userID, new[] { data }, progressDetails);
      	}
      	else
      	{
      		var newData = ClientProxy.Instance.EntityAPI.UpdateDocs(userID, new[] {data});
					if (newData[0] != null)
						data = newData[0];
      	}
      }
    }

    /// <summary>
    /// Opens a prefilled mail window for the user to edit and send rather than sending mail
    /// directly. A null dataset or one with no Docs rows throws ArgumentException. The HTML body
    /// comes from the quick-doc email preview for quick docs and from the Outlook host preview for
    /// everything else. A null subject becomes an empty string.
    /// </summary>
    public void SendMail(long userID, CDocDataSet data, MailDistribution mailDistribution)
    {
      ExceptionHelper.ThrowIfArgumentNull(data, "data");

      if (data.Docs.Count == 0)
        throw new ArgumentException("data does not have any docs rows", "data");

      MailItemDetails mailItemDetails = new MailItemDetails();
      mailItemDetails.UseHtmlBodyFormat = true;

			if (data.IsQuickDoc())
				mailItemDetails.HTMLBody = CDocPreview.QuickDocEmailPreview(data);
			else
				mailItemDetails.HTMLBody = CDocPreview.HostPreview(data, PreviewHost.Outlook);

      mailItemDetails.Subject = (data.PrimaryDoc.Subject ?? String.Empty);

      switch (mailDistribution)
      {
        case MailDistribution.Everyone:
          List<String> emailToList;
          List<String> emailCCList;
          // Everyone: holders of administrator or recipient rights go to To, and viewers of any
          // kind go to Cc.
          CreateEmailDistributionListForEveryone(data, out emailToList, out emailCCList);
          mailItemDetails.To = emailToList;
          mailItemDetails.Cc = emailCCList;
          OutlookHelper.ShowMailItemInspector(mailItemDetails);
          break;

        case MailDistribution.Initiator:
          // Initiator: the mail is addressed to the owner row's email only. If there is no owner
          // row, the error is logged and no mail window opens.
          CDocDataSet.UsersRow owner = data.GetOwnerRow();

          if (owner == null)
          {
            Log.ClientLog.Error("Error occure on 'SendMail'. Owner row does not exist");
            return;
          }

          List<String> emailAddress = new List<String>();
          emailAddress.Add(owner.Email);

          mailItemDetails.To = emailAddress;

          OutlookHelper.ShowMailItemInspector(mailItemDetails);
          break;

        // Any other distribution value is logged and no mail window is shown.
        default:
          Log.ClientLog.Error("Error occure on 'SendMail'. Error mail distribution type");
          return;
      }
    }

    /// <summary>
    /// Walks every Rights row and finds its user through the UsersRights relation; rights rows with
    /// no matching user are skipped. Each list is de-duplicated by PrincipalID through its
    /// dictionary. The two lists are independent, so a user holding both a recipient right and a
    /// viewer right appears in both To and Cc. Rights of any other kind are ignored.
    /// </summary>
    static void CreateEmailDistributionListForEveryone(CDocDataSet data, out List<String> emailToList, out List<String> emailCCList)
    {
      Dictionary<Int64, String> emailToDictionary = new Dictionary<Int64, String>(); // key is PrincipalID, value is Email
      Dictionary<Int64, String> emailCCDictionary = new Dictionary<Int64, String>(); // key is PrincipalID, value is EmaiL

      foreach (CDocDataSet.RightsRow currentRightRow in data.Rights)
      {
        DataRow parentRow = ((DataRow)currentRightRow).GetParentRow("UsersRights");

        if (parentRow == null)
          continue;

        CDocDataSet.UsersRow userRow = (CDocDataSet.UsersRow)parentRow;

        switch ((DocRightsEnum)currentRightRow.Right)
        {
        case DocRightsEnum.ADMINISTRATOR:
        case DocRightsEnum.RECIPIENT:

          // The continue statement moves to the next rights row, so the user already in the list
          // is not added again.
          if (emailToDictionary.ContainsKey(userRow.PrincipalID))
            continue;

          emailToDictionary.Add(userRow.PrincipalID, userRow.Email);
          break;

        case DocRightsEnum.VIEWER:
        case DocRightsEnum.EXPLICIT_VIEWER:
        case DocRightsEnum.IMPLICIT_VIEWER:
          if (emailCCDictionary.ContainsKey(userRow.PrincipalID))
            continue;

          emailCCDictionary.Add(userRow.PrincipalID, userRow.Email);
          break;
        }
      }

      emailToList = new List<String>(emailToDictionary.Values);
      emailCCList = new List<String>(emailCCDictionary.Values);
    }

    /// <summary>
    /// Builds a single reopen request for the item's own DocID, reopened only for the calling user,
    /// with mail going to everyone, then hands it to the general overload.
    /// </summary>
    public void ReopenTasks(long userID, ref CDocDataSet data, ProgressNotifierDetails progressDetails)
    {
      TaskReopen[] reopenParams = new TaskReopen[1];
      reopenParams[0].TaskID = data.PrimaryDoc.DocID;
      reopenParams[0].ReopenForUsers = new Int64[] { userID };
      reopenParams[0].MailOptionsKeys = SendMailEnum.EVERYONE;
      ReopenTasks(userID, ref data, new[] { data }, reopenParams, progressDetails);
    }

    public void ReopenTasks(long userID, ref CDocDataSet data, CDocDataSet[] docs, TaskReopen[] reopenParams, ProgressNotifierDetails progressDetails)
    {
      PerformReopen(userID, ref data, docs, reopenParams, progressDetails);
    }

    /// <summary>
    /// The async path leaves data alone. The blocking path replaces data with the first returned
    /// dataset when any is returned.
    /// </summary>
    void PerformReopen(long userID, ref CDocDataSet data, CDocDataSet[] docs, TaskReopen[] reopenParams, ProgressNotifierDetails progressDetails)
    {
      if (progressDetails != null && progressDetails.RequestCompleted != null)
      {
        ClientProxy.Instance.EntityAPI.ActionItem.ReopenTasksAsync(userID, docs, reopenParams, progressDetails);
      }
      else
      {
        CDocDataSet[] results = ClientProxy.Instance.EntityAPI.ActionItem.ReopenTasks(userID, docs, reopenParams);
        if (results != null && results.Length > 0)
          data = results[0];
      }
    }

    /// <summary>
    /// Delegates the copy to DocDuplicationHelper. A copy whose folder is the recycle folder is
    /// moved to the root folder, so the new item does not start out archived. If the source's
    /// template or item type is gone, the user is told using the original's template name, and the
    /// copy is still returned. The result may be null.
    /// </summary>
    public CDocDataSet Duplicate(long userID, CDocDataSet data)
    {
	    CDocDataSet duplicatedCDoc = null;
			bool templateOrEntityTypeNoLongerExist;

			duplicatedCDoc = DocDuplicationHelper.Instance.Duplicate(userID, data, true, false, false, false, out templateOrEntityTypeNoLongerExist);

			if ((duplicatedCDoc != null) && (duplicatedCDoc.PrimaryDoc.FolderID == (long)SystemFolders.Recycle))
			{
				duplicatedCDoc.PrimaryDoc.FolderID = (long)SystemFolders.Root;
			}

			if (templateOrEntityTypeNoLongerExist)
			{
			  LocalizedMessageBox.Show(String.Format(Messages.Information.DuplicateItemTypeConverted, data.PrimaryDoc.CustomTemplateName), 
					Captions.SelraNia, MessageBoxExButtons.OK, MessageBoxIcon.Information);
			}

			return duplicatedCDoc;
    }

    /// <summary>
    /// The template is force-reloaded first so the cache holds a current template when the item is
    /// reloaded. Any failure there is ignored. The item itself is then force-reloaded, and data is
    /// replaced only when a dataset comes back.
    /// </summary>
    public void Refresh(long userID, ref CDocDataSet data)
    {
      try
      {
        Int64 templateID = data.PrimaryDoc.CustomTemplateID;
        if (templateID > 0)
        {
          ClientProxy.Instance.CacheAPI.GetObjectForcefully<CTemplateDataset>(userID, templateID);
        }
      }
      catch
      {
      }

      CDocDataSet refreshedDS = ClientProxy.Instance.CacheAPI.GetObjectForcefully<CDocDataSet>(userID, data.PrimaryDoc.DocID);

      if (refreshedDS != null)
      {
        data = refreshedDS;
      }
    }

    #region Collaboration

    /// <summary>
    /// Fills an item's description from its template's default "description" value, after the user
    /// answers Yes. Nothing happens when the item or template is missing or empty, or when no
    /// non-empty default is found. The parent is read from the cache only when the first parent id
    /// is positive; it is passed both as the custom-field source and as the parent.
    /// </summary>
    public void RefreshDescription(long userID, CTemplateDataset template, CDocDataSet docDS)
    {
      if (docDS == null || template == null || template.Template == null || template.Template.Rows.Count <= 0)
      {
        Log.ClientLog.Debug("Refresh Description has not started due to invalid data!");
        return;
      }

      Log.ClientLog.Debug("Refresh Description has started");

      string descHtml = string.Empty;
      // Only the first Template row's TemplateID is used to filter the defaults.
      string templateId = template.Template.Rows[0]["TemplateID"].ToString();
      // The -1 is reused for FieldID, LookupID and CustomFieldID through the repeated {1}. For
      // TemplateID 12 the filter is "TemplateID = 12 AND FieldID = -1 AND LookupID = -1 AND
      // CustomFieldID = -1".
      string filter = string.Format("TemplateID = {0} AND FieldID = {1} AND LookupID = {1} AND CustomFieldID = {1}",
                                    templateId, -1);
      DataRow[] descRows = template.FieldsDefaults.Select(filter);
      if (descRows.Length > 0)
      {
        Log.ClientLog.Debug("Refresh Description found " + descRows.Length +" default values for template " + templateId);
        foreach (DataRow row in descRows)
        {
          // The default's name is compared case-insensitively, and the first match wins.
          if (((CTemplateDataset.FieldsDefaultsRow) row).Name.ToLower() == "description")
          {
            Log.ClientLog.Debug("Refresh Description found default description!!!");
            descHtml = ((CTemplateDataset.FieldsDefaultsRow)row).Value;
            break;
          }
        }
      }

      if (!string.IsNullOrEmpty(descHtml) && LocalizedMessageBox.Show(Messages.Information.RefreshDescription,
                                             Captions.SelraNia, MessageBoxExButtons.YesNo) == DialogResultEx.Yes)
      {
        CDocDataSet parentDS = null;
        if (docDS.DocParents != null && docDS.DocParents.Count > 0)
        {
          if (docDS.DocParents[0].ParentID <= 0)
          {
            Log.ClientLog.Error("Can't refresh description from parent item with negetive id");
          }
          else
          {
            parentDS = CacheAccessor.GetEntity<CDocDataSet>(userID, docDS.DocParents[0].ParentID, false);  
          }          
        }
        RefreshDescription(descHtml, docDS, parentDS, parentDS);
      }
    }
    
    public void RefreshDescription(string descriptionHTML, CDocDataSet docDS, CDocDataSet customFieldsValuesDS,
                                   CDocDataSet parentDS)
    {
      if (docDS == null)
      {
        return;
      }

      // Bookmarks are replaced in the given description, which then becomes the item's
      // description. The customFieldsValuesDS argument is not read here.
      docDS.PrimaryDoc.DescriptionHTML = BookmarkHelper.Instance.ReplaceBookmarkValues(descriptionHTML, docDS, parentDS, true);
  	}

  	/// <summary>
  	/// Replaces [AB_x] tokens with values from the item, [ABP_x] tokens with values from the
  	/// parent, and [ABSIGN] with the user's signature. The field lists are expected to come from
  	/// GetDescriptionBookmarks. A name found in a list is substituted back into the same token
  	/// text, so casing in the token must match the list entry.
  	/// </summary>
  	private string UpdateDescriptionByBookmarks(string descriptionHTML, CDocDataSet docDS, List<String> itemSystemFields, List<Int64> itemCustomFields, List<String> parentSystemFields, List<Int64> parentCustomFields, bool includeSignuture, CDocDataSet parentDS)
    {
			// Whether dates include a time starts from the user's settings. A template on the
			// item, when found, overrides it: hour-based duration means yes. A failure reading the
			// template is logged and the user setting is kept.
			bool useDateTime = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(ClientProxy.Instance.DelegateAgentAPI.UserAccountId, false).UseDateTime;

			CTemplateDataset activeTemplate;
	    try
	    {
				activeTemplate = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(ClientProxy.Instance.DelegateAgentAPI.UserAccountId, docDS.PrimaryDoc.CustomTemplateID);
				if (docDS.PrimaryDoc.CustomTemplateID > 0 && activeTemplate != null)
				{
					useDateTime = activeTemplate.Template[0].Duration == (int)DurationType.HoursDuration;
				}
	    }
	    catch (Exception ex)
	    {
		    Log.GetLog().Error("Failed to get UseDateTime", ex);
	    }

			string replacedValue;

	    if (itemSystemFields.Count > 0)
      {
	      String[] splittedDateFormat = ClientProxy.Instance.DelegateAgentAPI.DateFormat.Split(new string[] { " " }, StringSplitOptions.None);
        Dictionary<string, string> bookmarkSystemValues = new Dictionary<string, string>();

        bookmarkSystemValues.Add("subject", docDS.PrimaryDoc.Subject);
        bookmarkSystemValues.Add("to", GetRecipientNames(docDS, "to"));
        bookmarkSystemValues.Add("cc", GetRecipientNames(docDS, "cc"));
        bookmarkSystemValues.Add("docid", docDS.PrimaryDoc.DocID.ToString());

        // DateFormat is split on spaces. With times on and at least two parts, the second part is
        // placed before the first, so "dd/MM/yyyy HH:mm" becomes "HH:mm dd/MM/yyyy". Otherwise
        // only the first part is used, giving "dd/MM/yyyy".
        bookmarkSystemValues.Add("startdate", docDS.PrimaryDoc.StartDate.ToString(useDateTime && splittedDateFormat.Length > 1 ? splittedDateFormat[1] + " " + splittedDateFormat[0] : splittedDateFormat[0]));
        bookmarkSystemValues.Add("duedate", docDS.PrimaryDoc.DueDate.ToString(useDateTime && splittedDateFormat.Length > 1 ? splittedDateFormat[1] + " " + splittedDateFormat[0] : splittedDateFormat[0]));
        bookmarkSystemValues.Add("creationdate", docDS.PrimaryDoc.CreatedOn.ToString(useDateTime && splittedDateFormat.Length > 1 ? splittedDateFormat[1] + " " + splittedDateFormat[0] : splittedDateFormat[0]));

        foreach (string currentSystemField in itemSystemFields)
        {
          // Keys are looked up in lower case, so any casing of a known name matches, but an
          // unknown system name leaves its token in the text. Item bookmarks have no "description"
          // entry; the parent set below does.
          if (bookmarkSystemValues.ContainsKey(currentSystemField.ToLower()))
            descriptionHTML = descriptionHTML.Replace(
              string.Format("[AB_{0}]", currentSystemField), bookmarkSystemValues[currentSystemField.ToLower()]);
        }
      }

      if (itemCustomFields.Count > 0)
      {
        foreach (long currentCustomField in itemCustomFields)
        {
          String filter = docDS.CustomFields.FieldIDColumn.ColumnName + " = " + currentCustomField;
          // The first CustomFields row whose FieldID equals the bookmark's number supplies the
          // display text. A custom field with no row leaves its token untouched.
          CDocDataSet.CustomFieldsRow[] customRows = (CDocDataSet.CustomFieldsRow[])docDS.CustomFields.Select(filter);
          if (customRows != null && customRows.Length > 0)
          {
						replacedValue = customRows[0].FieldDisplayString;
	          // For date fields when times are off, only the text before the first space of the
	          // display string is kept, dropping the time part.
	          if (customRows[0].FieldDataType == (int)FieldDataTypeEnum.DATE && useDateTime == false)
	          {
							replacedValue = customRows[0].FieldDisplayString.Split(' ')[0];
	          }

            descriptionHTML = descriptionHTML.Replace(string.Format("[AB_{0}]", currentCustomField), replacedValue);
          }
        }
      }

      if (parentSystemFields.Count > 0)
      {
        if (parentDS != null)
        {
          String[] splittedDateFormat = ClientProxy.Instance.DelegateAgentAPI.DateFormat.Split(new string[] { " " }, StringSplitOptions.None);
          Dictionary<string, string> bookmarkSystemValues = new Dictionary<string, string>();

          bookmarkSystemValues.Add("subject", parentDS.PrimaryDoc.Subject);
          bookmarkSystemValues.Add("description", parentDS.PrimaryDoc.DescriptionHTML);
          bookmarkSystemValues.Add("to", GetRecipientNames(parentDS, "to"));
          bookmarkSystemValues.Add("cc", GetRecipientNames(parentDS, "cc"));
          bookmarkSystemValues.Add("docid", parentDS.PrimaryDoc.DocID.ToString());

          bookmarkSystemValues.Add("startdate", parentDS.PrimaryDoc.StartDate.ToString(useDateTime && splittedDateFormat.Length > 1 ? splittedDateFormat[1] + " " + splittedDateFormat[0] : splittedDateFormat[0]));
          bookmarkSystemValues.Add("duedate", parentDS.PrimaryDoc.DueDate.ToString(useDateTime && splittedDateFormat.Length > 1 ? splittedDateFormat[1] + " " + splittedDateFormat[0] : splittedDateFormat[0]));
          bookmarkSystemValues.Add("creationdate", parentDS.PrimaryDoc.CreatedOn.ToString(useDateTime && splittedDateFormat.Length > 1 ? splittedDateFormat[1] + " " + splittedDateFormat[0] : splittedDateFormat[0]));

          foreach (string currentSystemField in parentSystemFields)
          {
            if (bookmarkSystemValues.ContainsKey(currentSystemField.ToLower()))
              descriptionHTML = descriptionHTML.Replace(
                string.Format("[ABP_{0}]", currentSystemField), bookmarkSystemValues[currentSystemField.ToLower()]);
          }
        }
        else
        {
          foreach (string currentSystemField in parentSystemFields)
          {
            descriptionHTML = descriptionHTML.Replace(
              string.Format("[ABP_{0}]", currentSystemField), string.Empty);
          }
        }
      }

      if (parentCustomFields.Count > 0)
      {
        if (parentDS != null)
        {
          foreach (long currentCustomField in parentCustomFields)
          {
			String filter = parentDS.CustomFields.FieldIDColumn.ColumnName + " = " + currentCustomField;
            CDocDataSet.CustomFieldsRow[] customRows = (CDocDataSet.CustomFieldsRow[])parentDS.CustomFields.Select(filter);
            if (customRows != null && customRows.Length > 0)
            {
				replacedValue = customRows[0].FieldDisplayString;
				if (customRows[0].FieldDataType == (int)FieldDataTypeEnum.DATE && useDateTime == false)
				{
					replacedValue = customRows[0].FieldDisplayString.Split(' ')[0];
				}

              descriptionHTML = descriptionHTML.Replace(string.Format("[ABP_{0}]", currentCustomField), replacedValue);
            }
          }
        }
        else
        {
          foreach (long currentCustomField in parentCustomFields)
          {
            descriptionHTML = descriptionHTML.Replace(string.Format("[ABP_{0}]", currentCustomField), string.Empty);
          }
        }
      }

      if (includeSignuture)
      {
        string signature = ClientProxy.Instance.DelegateAgentAPI.GetSettingsByUser(ClientProxy.Instance.DelegateAgentAPI.UserAccountId).UserDetails[0].Signature;
        descriptionHTML = descriptionHTML.Replace("[ABSIGN]", signature);
      }

      return descriptionHTML;
    }

    /// <summary>
    /// A role of "to" selects the TO users; any other string selects the CC users. Principal names
    /// are joined with ", ", so two users give "NameA, NameB". No users gives an empty string.
    /// </summary>
    private string GetRecipientNames(CDocDataSet cdoc, string role)
    {
      StringBuilder recipients = new StringBuilder();
      CDocDataSet.UsersRow[] users = role == "to" ? cdoc.GetTOUsersRows() : cdoc.GetCCUsersRows();

      if (users == null || users.Length==0)
        return string.Empty;

      bool first = true;
      foreach (CDocDataSet.UsersRow currentRow in users)
      {
        if (!first)
        {
          recipients.Append(", ");
        }
        recipients.Append(currentRow.PrincipalName);
        first = false;
      }

      return recipients.ToString();
    }

		/// <summary>
		/// Same join as the role-based overload, but always over the CC users.
		/// </summary>
		private string GetRecipientNames(CDocDataSet cdoc)
		{
			StringBuilder recipients = new StringBuilder();
			CDocDataSet.UsersRow[] users = cdoc.GetCCUsersRows();

			if (users == null || users.Length == 0)
				return string.Empty;

			bool first = true;
			foreach (CDocDataSet.UsersRow currentRow in users)
			{
				if (!first)
				{
					recipients.Append(", ");
				}
				recipients.Append(currentRow.PrincipalName);
				first = false;
			}

			return recipients.ToString();
		}

    /// <summary>
    /// Splitting on '[' makes each piece begin right after an opening bracket, and the prefix is
    /// tested case-insensitively. The text up to the first ']' is trimmed and read as a custom
    /// field id if it parses as a number, and as a system field name otherwise. For example, "Hi
    /// [AB_Subject] and [ABP_15]" gives item system field "Subject" and parent custom field 15. A
    /// name that appears twice is listed twice.
    /// </summary>
    private void GetDescriptionBookmarks(string descriptionHTML, out List<String> itemSystemFields, out List<Int64> itemCustomFields,
                                         out List<String> parentSystemFields, out List<Int64> parentCustomFields, out bool includeSignuture)
    {
      itemSystemFields = new List<String>();
      itemCustomFields = new List<Int64>();
      parentSystemFields = new List<String>();
      parentCustomFields = new List<Int64>();
      includeSignuture = false;

      string[] words = descriptionHTML.Split('[');

      string currentField;

      foreach (string currentWord in words)
      {
        if (currentWord.ToLower().StartsWith("ab_"))
        {
          // A piece that starts with the prefix but has no ']' yields a negative length here, and
          // Substring throws ArgumentOutOfRangeException.
          currentField = currentWord.Substring(3, currentWord.IndexOf(']') - 3).TrimEnd(']').Trim();
          Int64 customFieldId;
          if (Int64.TryParse(currentField, out customFieldId))
          {
            itemCustomFields.Add(customFieldId);
          }
          else
          {
            itemSystemFields.Add(currentField);
          }
        }
        else if (currentWord.ToLower().StartsWith("abp_"))
        {
          currentField = currentWord.Substring(4, currentWord.IndexOf(']') - 4).TrimEnd(']').Trim();
          Int64 customFieldId;
          if (Int64.TryParse(currentField, out customFieldId))
          {
            parentCustomFields.Add(customFieldId);
          }
          else
          {
            parentSystemFields.Add(currentField);
          }
        }
        else if (currentWord.ToLower().StartsWith("absign]"))
        {
          includeSignuture = true;
        }
      }


    }

    #endregion

		/// <summary>
		/// Declines with one default reject entry whose mail option is everyone; the ref dataset is
		/// not reassigned.
		/// </summary>
		public void Decline(long userID, ref CDocDataSet data, ProgressNotifierDetails progressDetails)
    {
			TaskReject[] rejectParams = new TaskReject[1] {new TaskReject() {MailOptionsKeys = SendMailEnum.EVERYONE}};
			
			Decline(userID, data, rejectParams, progressDetails);
    }

		/// <summary>
		/// The item goes as a one-element batch. Neither path writes a server result back into
		/// data.
		/// </summary>
		public void Decline(long userID, CDocDataSet data, TaskReject[] taskRejectParams, ProgressNotifierDetails progressDetails)
    {
			if (progressDetails != null && progressDetails.RequestCompleted != null)
      {
        ClientProxy.Instance.EntityAPI.ActionItem.RejectTasksAsync(userID, new[] { data }, taskRejectParams, progressDetails);
      }
      else
      {
        ClientProxy.Instance.EntityAPI.ActionItem.RejectTasks(userID, new[] { data }, taskRejectParams);
      }
    }

    /// <summary>
    /// The item goes as a one-element batch with the caller's forward entries. No result is written
    /// back.
    /// </summary>
    public void Forward(long userID, CDocDataSet data, TaskForward[] taskForward, ProgressNotifierDetails progressDetails)
    {
      if (progressDetails != null && progressDetails.RequestCompleted != null)
      {
        ClientProxy.Instance.EntityAPI.ActionItem.ForwardTasksAsync(userID, new[] { data }, taskForward, progressDetails);
      }
      else
      {
        ClientProxy.Instance.EntityAPI.ActionItem.ForwardTasks(userID, new[] { data }, taskForward);
      }
    }

    /// <summary>
    /// The blocking path replaces data with the first returned dataset when there is one; the async
    /// path leaves data unchanged.
    /// </summary>
    public void ImOnIt(long userID, ref CDocDataSet data, ProgressNotifierDetails progressDetails)
    {
      if (progressDetails != null && progressDetails.RequestCompleted != null)
      {
        ClientProxy.Instance.EntityAPI.ActionItem.ImOnItAsync(userID, data, progressDetails);
      }
      else
      {
        CDocDataSet[] results = ClientProxy.Instance.EntityAPI.ActionItem.ImOnIt(userID, data);
        if (results != null && results.Length > 0)
          data = results[0];
      }
    }

    /// <summary>
    /// On the async path this returns null, and the server's answer arrives through progressDetails
    /// instead.
    /// </summary>
    public InfluencingField GetInfluencingValues(Int64 accountID, InfluencingField values, ProgressNotifierDetails progressDetails)
    {
      InfluencingField result = null;

      ExceptionHelper.ThrowIfArgumentZeroOrNegative(accountID, "accountID");
      ExceptionHelper.ThrowIfArgumentNull(values, "values");

      if (progressDetails != null && progressDetails.RequestCompletedExist)
      {
        ClientProxy.Instance.EntityAPI.GetInfluencingValuesAsync(accountID, values, progressDetails);
      }
      else
      {
        result = ClientProxy.Instance.EntityAPI.GetInfluencingValues(accountID, values);
      }

      return result;
    }

		internal void Validate(long userID, CDocDataSet data, ValidatorType validatorType, CTemplateDataset template)
		{
			Validate(userID, data, validatorType, template, false);
		}

		/// <summary>
		/// Returns normally only when the validator passes, or when it raises warnings only and the
		/// user answers Yes. Otherwise the ValidationException is logged and shown, and
		/// DisplayValidationExceptionWarnings throws CDocValidationFailureException. Exceptions of
		/// other types are not caught here.
		/// </summary>
		public void Validate(long userID, CDocDataSet data, ValidatorType validatorType, CTemplateDataset template, bool partOfDocument)
    {
      try
      {
        ValidatorFactory.GetValidator(userID, data, template, partOfDocument, validatorType).Validate();
      }
      catch (ValidationException ex)
      {
        Log.ClientLog.Error(ex.Message, ex);

        DisplayValidationExceptionWarnings(data.PrimaryDoc.Subject ,ex);
      }
    }

    public void DisplayValidationExceptionWarnings(string itemsSubject, ValidationException validationException)
    {
      DisplayValidationExceptionWarnings(itemsSubject, validationException, null);
    }

    /// <summary>
    /// Errors take precedence over warnings. An error dialog has only OK, so result stays No and
    /// the method always throws. A warning dialog offers Yes or No, and only Yes lets the caller
    /// proceed. An exception with neither errors nor warnings also ends in a throw. An empty
    /// subject is shown as the Untitled caption, placed into the {0} slot of the message.
    /// </summary>
    public void DisplayValidationExceptionWarnings(string itemsSubject ,ValidationException validationException, IWin32Window owner)
    {
      DialogResultEx result = DialogResultEx.No;

      string docSubject = Captions.Untitled;
      if (!String.IsNullOrEmpty(itemsSubject))
      {
        docSubject = itemsSubject;
      }

      if (validationException.ValidationErrors.Count > 0)
      {
        string errorMessage = String.Format(validationException.GetErrorsStringWithItemSubject(), docSubject);
        if (owner == null)
        {
          LocalizedMessageBox.Show(errorMessage,
                                   Captions.SelraNia, MessageBoxExButtons.OK, MessageBoxIcon.Error);
        }
        else
        {
          LocalizedMessageBox.Show(owner, errorMessage,
                                   Captions.SelraNia, MessageBoxExButtons.OK, MessageBoxIcon.Error);          
        }
      }
      else if (validationException.ValidationWarnings.Count > 0)
      {
        string warningMessage = String.Format(validationException.GetWarningsStringWithItemSubject(), docSubject);
        if (owner == null)
        {
          result = LocalizedMessageBox.Show(warningMessage,
                                          Captions.SelraNia, MessageBoxExButtons.YesNo, MessageBoxIcon.Warning, true,
                                          "SelraNia.Client.View.Forms.Validate.PastDate");          
        }
        else
        {
          result = LocalizedMessageBox.Show(owner, warningMessage,
                                          Captions.SelraNia, MessageBoxExButtons.YesNo, MessageBoxIcon.Warning, true,
                                          "SelraNia.Client.View.Forms.Validate.PastDate");          
        }
      }


      if (result == DialogResultEx.No)
      {
        throw new CDocValidationFailureException();
      }
    }
	  
    #region OpenInOutlook
    
		 /// <summary>
		 /// The server call returns a window handle when the item is already open. A non-zero
		 /// handle is brought to the top and given focus; a zero handle leads to no window action.
		 /// </summary>
		 internal void OpenInOutlook(long userID, Int64 docId)
		 {
			 IntPtr existingInstance = ClientProxy.Instance.EntityAPI.Open(userID, docId);

			 if (existingInstance != IntPtr.Zero)
			 {
				 Win32ApiHelper.BringWindowToTop(existingInstance);
				 Win32ApiHelper.SetForegroundWindow(existingInstance);
			 }
		 }

		#endregion

		/// <summary>
		/// A deleted row keeps its original values, binary payload included. Each deleted row is
		/// restored with RejectChanges, its binary data is nulled and committed with AcceptChanges,
		/// and it is deleted again. The row stays deleted, but its original version no longer holds
		/// the bytes. A failure is logged for that row and the loop moves on.
		/// </summary>
		public void RemoveDeletedAttachmentsData(ref CDocDataSet data)
		{
			for (int i = data.Attachments.Count - 1; i >= 0; i--)
			{
				CDocDataSet.AttachmentsRow row = data.Attachments[i];
				if (row.RowState == DataRowState.Deleted)
				{
					try
					{
						row.RejectChanges();
						if (!row.IsBinaryDataNull())
						{
							row.SetBinaryDataNull();
							row.AcceptChanges();
						}
						row.Delete();
					}
					catch (Exception ex)
					{
						Log.ClientLog.Error("Couldn't modify attachment row", ex);
					}
				}
			}
		}

		/// <summary>
		/// A user row is kept while any rights row, item creator, delegate creator, sender,
		/// modifier, minute taker, activity author or attachment author refers to its PrincipalID.
		/// Ids are gathered first and removed afterwards, because removing rows while enumerating
		/// Users would break the foreach.
		/// </summary>
		public void RemoveUnRelatedUsers(CDocDataSet docDS)
		{
			ExceptionHelper.ThrowIfArgumentNull(docDS, "docDS");

			List<Int64> removed = new List<long>();
			foreach (CDocDataSet.UsersRow row in docDS.Users)
			{
				if (docDS.Rights.Select(docDS.Rights.PrincipalIDColumn.ColumnName + " = " + row.PrincipalID).Length == 0 &&
					docDS.Docs.Select(docDS.Docs.CreatedByColumn.ColumnName + " = " + row.PrincipalID).Length == 0 &&
					docDS.Docs.Select(docDS.Docs.CreateByDelegateColumn.ColumnName + " = " + row.PrincipalID).Length == 0 &&
					docDS.Docs.Select(docDS.Docs.FromUserColumn.ColumnName + " = " + row.PrincipalID).Length == 0 &&
					docDS.Docs.Select(docDS.Docs.ModifiedByColumn.ColumnName + " = " + row.PrincipalID).Length == 0 &&
					docDS.Docs.Select(docDS.Docs.MinutedByColumn.ColumnName + " = " + row.PrincipalID).Length == 0 &&
					!(
						docDS.Activities.Select(docDS.Activities.CreatedByColumn.ColumnName + " = " + row.PrincipalID).Length != 0 ||
						docDS.Activities.Select(docDS.Activities.CreatedByDelegateColumn.ColumnName + " = " + row.PrincipalID).Length != 0
						) &&
					!(
						docDS.Attachments.Select(docDS.Attachments.AttachedByColumn.ColumnName + " = " + row.PrincipalID).Length != 0 ||
						docDS.Attachments.Select(docDS.Attachments.AttachedByDelegateColumn.ColumnName + " = " + row.PrincipalID).Length != 0
						)
					)
				{
					removed.Add(row.PrincipalID);
				}
			}

			foreach (Int64 princID in removed)
			{
				docDS.Users.RemoveUsersRow(docDS.Users.FindByPrincipalID(princID));
			}
		}

		/// <summary>
		/// Only attachments with AttachType -1 need migration. For them, permission goes first to
		/// the item's owner, then to a delegate of the item's sender, and lastly to whoever the
		/// server reports as admin. Any exception makes migration not allowed. All other
		/// attachments report no migration needed and allowed.
		/// </summary>
		public void CheckMigration(CDocDataSet.AttachmentsRow row, CDocDataSet data, Int64 userID, out Boolean migrationRequired, out Boolean migrationAllowed)
		{
			ExceptionHelper.ThrowIfArgumentNull(row, "row");
			ExceptionHelper.ThrowIfArgumentNull(data, "data");
			ExceptionHelper.ThrowIfArgumentZeroOrNegative(userID, "userID");

			migrationRequired = false;
			migrationAllowed = true;

			try
			{
				if (row.AttachType == -1)
				{
					migrationRequired = true;
					migrationAllowed = data.IsItemsOwner(userID);
					if (!migrationAllowed)
					{
						EntityIDDataSet delegateAs = ClientProxy.Instance.DelegateAgentAPI.GetDelegates(userID,
						                                                                                data.PrimaryDoc.FromUser);

						// The delegate list is filtered for a row whose EntityID equals userID;
						// any match grants permission.
						String filter = String.Format("{0}={1}", delegateAs.IDS.EntityIDColumn.ColumnName, userID);
						if (((EntityIDDataSet.IDSRow[])delegateAs.IDS.Select(filter)).Length != 0)
						{
							migrationAllowed = true;
						}
						else
						{
							//last hope: user isn't delegate, but may be owner of document
							migrationAllowed = CheckOwnershipOnServer(userID, data.PrimaryDoc.DocID);
						}
					}
				}
			}
			catch (Exception)
			{
				Log.ClientLog.Error("Failed to check user rights for migrated document");
				migrationAllowed = false;
			}
		}

	  /// <summary>
	  /// Returns false without calling the server when the server connection status is anything but
	  /// Connected.
	  /// </summary>
	  private bool CheckOwnershipOnServer(long userID, long docID)
	  {
		  // check if AppServer available - check same way elsewhere in the application
			if (ClientProxy.Instance.ServerAvailabilityStatusAndError.Status != ConnectionStatus.Connected)
		  {
			  return false;
		  }
		  return ClientProxy.Instance.EntityAPI.Document.GetIsUserAdmin(userID, docID);
	  }

	  /// <summary>
	  /// Loads every item-validator exit-point module and runs them in order with one shared
	  /// context, built with userID for both of its ids. Each module receives data by ref, so a
	  /// later module sees changes made by an earlier one and the caller sees the final dataset.
	  /// The total time across all modules is traced once at the end.
	  /// </summary>
	  public IExitPointResult<DataSet> CallValidationExitPoint(IntPtr handle, long userID, ref CDocDataSet data)
		{
			Stopwatch watch = new Stopwatch();
            IList<IExitPointModule<IItemValidatorEvents>> modules = ExitPointsManager.Instance.LoadModules<IItemValidatorEvents>();
			ExitPointContext ctx = ExitPointsAssistant.CreateContext(userID, userID);
			watch.Start();
			IExitPointResult<DataSet> result = null;
			foreach (IExitPointModule<IItemValidatorEvents> module in modules)
			{
				IExitPointResult<DataSet> moduleResult;
				try
				{
					moduleResult = module.Instance.Validate(handle, ctx, ref data);
				}
				catch (Exception ex)
				{
					ExitPointsAssistant.HadleExitPointError<IItemValidatorEvents>(module, ex);
					continue;
				}
				ExitPointsAssistant.TraceExitPointResult<IItemValidatorEvents, DataSet>(module, moduleResult);

				// The first non-null module result is kept until one reports Accepted; after an
				// Accepted result, later module results are traced but never replace it. A module
				// that throws is logged and skipped, and if every module throws or returns null
				// the method returns null.
				if (result == null || result.Status != ExitPointStatus.Accepted)
				{
					if (moduleResult != null)
					{
						result = moduleResult;
					}
				}
			}
			watch.Stop();

			ExitPointsAssistant.TraceExitPointTiming<IItemValidatorEvents>(modules, watch.ElapsedMilliseconds);
			return result;
		}

		/// <summary>
		/// Always uses the async server call and passes details through as given, without the null
		/// checks the other actions make.
		/// </summary>
		public void SaveRecurrentTask(long id, bool isNew, CDocDataSet data, CRecurrence recurrence, ProgressNotifierDetails details)
		{
			ClientProxy.Instance.EntityAPI.SaveRecurrentTaskAsync(id, isNew, data, recurrence, details);
		}

	  /// <summary>
	  /// Only the first DocParents row decides the answer, because the loop returns on its first
	  /// pass. An item with no parents, or whose parent is not found in the cache, gives false.
	  /// </summary>
	  public static bool IsFlowSubItem(CDocDataSet cdoc, FlowType flowType, Int64 userId)
	  {
          foreach (CDocDataSet.DocParentsRow parentRow in cdoc.DocParents)
          {
              CDocDataSet parent = ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(userId, parentRow.ParentID);
              return parent != null && parent.FlowType == flowType;
          }
          return false;
	  }

    #endregion

  }
}
