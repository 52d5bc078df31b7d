/*
 * Static facade that passes document, task, meeting, search, user and settings requests to the
 * singleton API proxies. For create, update, start, publish, task complete/reject/reopen and
 * e-mail sending, it first tries StreamingServices when streaming is enabled and the data
 * qualifies. If the streamed call throws, HandleStreamingException either logs the error so the
 * method falls through to the regular API call, or rethrows the server's logic message as a
 * LogicException, which ends the call. Overloads taking ProgressNotifierDetails register its guid
 * and handler on the DocumentAPI or TaskAPI singleton just before the non-streamed call. Overloads
 * without it pass null, so nothing is registered.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;
using System.Web.Services;
using System.Web.Services.Protocols;
using SelraNia.Client.Web;
using SelraNia.Common;
using SelraNia.Common.DataSets;
using SelraNia.Common.Excel;
using SelraNia.Common.Entities.Objects;
using SelraNia.Common.Entities.Objects.Appointment;
using SelraNia.Common.Logging;
using SelraNia.Common.Meeting;
using SelraNia.Common.Types;
using SelraNia.Common.SoapExtension;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.Process.Services
{
  /// <summary>
  /// Contains set of actions with Documents from web services
  /// </summary>
  public class ConsumingService
  {
    /// <summary>
    /// Reads the client network setting on every access rather than caching it, so a changed
    /// setting applies to the next call.
    /// </summary>
    public static bool StreamingEnabled
    {
      [DebuggerNonUserCode]
      get { return SelraNiaIpcProcess.ClientSettings.Network.EnableStreaming; }
    }

    /// <summary>
    /// Same as UpdateTimestamps(accountID, entities, true): it always requests the detail
    /// timestamps.
    /// </summary>
    public static EntityNameDataSet UpdateDetailsTimestamps(long accountID, EntityNameDataSet entities)
    {
      return DocumentAPI.Instance.UpdateTimestamps(accountID, entities, true);
    }

    /// <summary>
    /// The guid list is copied to an array for the proxy, so a null list throws
    /// NullReferenceException here before any request is sent.
    /// </summary>
    public static void DetachFromDocument(long accountID, string documentGuid, List<string> guids)
    {
      MeetingAPI.Instance.DetachFromDocument(accountID, documentGuid, guids.ToArray());
    }

    public static void AddDocumentAttachment(long accountID, string docGuid, string fullFileName, bool idDocumentEmbeddedAttachment, byte[] bytes)
    {
      MeetingAPI.Instance.AddDocumentAttachment(accountID, docGuid, fullFileName, idDocumentEmbeddedAttachment, bytes);
    }

    /// <summary>
    /// Checks if the current user has the permission to publish docGuid with the specifed type
    /// </summary>
    public static PublushPermissionsReturnData HasPermissionsToPublish(long accountID, string docGuid, long docType)
    {
      // Returns the proxy's result unchanged; this method does no local permission checks.
      return MeetingAPI.Instance.HasPermissionsToPublish(accountID, docGuid, docType);
    }

    /// <summary>
    /// Account-scoped publish overload that never streams; the item list is converted to an array,
    /// so it must not be null.
    /// </summary>
    public static CDocDataSet PublishDocument(long accountID, CDocDataSet doc, List<String> currentDocumentItems, string fullFileName, bool isDocumentEmbeddedAttachment, byte[] bytes, DocSubTypeEnum docSubType)
    {
      return MeetingAPI.Instance.PublishDocument(accountID, doc, currentDocumentItems.ToArray(), fullFileName, isDocumentEmbeddedAttachment, bytes, docSubType);
    }

    public static CDocDataSet PublishDocument(CDocDataSet doc, DocumentPublishData additionalPublishData)
    {
      // Streaming is tried if the dataset has embedded attachments or the publish data carries a
      // document file. Because of short-circuiting, additionalPublishData is only dereferenced
      // when streaming is enabled and the dataset has no embedded attachments.
      if (StreamingEnabled && (IsDataStreamable(doc) || (additionalPublishData.DocumentFile != null)))
      {
        try
        {
          // StreamMeeting returns an array, and only its first dataset is returned; an empty array
          // would throw, and that exception is handled like any other streaming failure.
          return StreamingServices.StreamMeeting(doc, null, additionalPublishData)[0];
        }
        catch (Exception error)
        {
          HandleStreamingException(doc.PrimaryDoc.DocID, error);
        }
      }
      
      // Reached when streaming is not used, or after a streaming failure that
      // HandleStreamingException logged rather than rethrew.
      return MeetingAPI.Instance.PublishDocument(doc, additionalPublishData);
    }

    public static CDocDataSet[] CreateDoc(long accountID, CDocDataSet dsDoc)
    {
      // Passing null progress details means no progress handler is registered for the fallback API
      // call.
      return CreateDoc(accountID, dsDoc, null);
    }

    public static CDocDataSet[] CreateDoc(long accountID, CDocDataSet dsDoc, ProgressNotifierDetails progressDetails)
    {
      // The UTC offset is set before choosing a path, so both the streamed and the API request
      // carry it, and a failed stream does not need to set it again.
      dsDoc.SetUtcOffset();
      if (StreamingEnabled && IsDataStreamable(dsDoc))
      {
        try
        {
          return StreamingServices.StreamDoc(accountID, dsDoc, progressDetails, DocStreamAction.Create);
        }
        catch (Exception error)
        {
          HandleStreamingException(dsDoc.PrimaryDoc.DocID, error);
        }
      }

      // Progress is registered only for the API path; the streaming path gets progressDetails
      // directly as an argument.
      DocumentApiProgressStart(progressDetails);
      return DocumentAPI.Instance.CreateDoc(accountID, dsDoc);
    }

    public static CDocDataSet[] CompleteTasks(long accountID, CDocDataSet[] tasks, TaskComplete[] completeParams)
    {
      return CompleteTasks(accountID, tasks, completeParams, null);
    }

    public static CDocDataSet[] CompleteTasks(long accountID, CDocDataSet[] tasks, TaskComplete[] completeParams, ProgressNotifierDetails progressDetails)
    {
      // Only a batch of exactly one task is streamed, and it uses completeParams[0], so the
      // parameters must line up by index with the tasks. Larger batches always go through TaskAPI
      // in a single call.
      if (tasks.Length == 1 && StreamingEnabled && IsDataStreamable(tasks[0]))
      {
        try
        {
          return StreamingServices.StreamTask(accountID, tasks[0], progressDetails, completeParams[0]);
        }
        catch (Exception error)
        {
          HandleStreamingException(tasks[0].PrimaryDoc.DocID, error);
        }
      }

      TaskApiProgressStart(progressDetails);
      return TaskAPI.Instance.CompleteTasks(accountID, tasks, completeParams);
    }

    public static CDocDataSet[] ForwardTasks(long accountID, CDocDataSet[] tasks, TaskForward[] forwardParams)
    {
      return ForwardTasks(accountID, tasks, forwardParams, null);
    }

    public static CDocDataSet[] ForwardTasks(long accountID, CDocDataSet[] tasks, TaskForward[] forwardParams,
                                                                            ProgressNotifierDetails progressDetails)
    {
      // Forwarding never streams, even when the task has embedded attachments.
      TaskApiProgressStart(progressDetails);
      return TaskAPI.Instance.ForwardTasks(accountID, tasks, forwardParams);
    }

    public static CDocDataSet[] RejectTasks(long accountID, CDocDataSet[] tasks, TaskReject[] rejectParams)
    {
      return RejectTasks(accountID, tasks, rejectParams, null);
    }

    public static CDocDataSet[] RejectTasks(long accountID, CDocDataSet[] tasks, TaskReject[] rejectParams,
                                                                          ProgressNotifierDetails progressDetails)
    {
      if (tasks.Length == 1 && StreamingEnabled && IsDataStreamable(tasks[0]))
      {
        try
        {
          return StreamingServices.StreamTask(accountID, tasks[0], progressDetails, rejectParams[0]);
        }
        catch (Exception error)
        {
          HandleStreamingException(tasks[0].PrimaryDoc.DocID, error);
        }
      }

      TaskApiProgressStart(progressDetails);
      return TaskAPI.Instance.RejectTasks(accountID, tasks, rejectParams);
    }

    public static CDocDataSet[] ReopenTasks(long accountID, CDocDataSet[] docs, TaskReopen[] reopenParams)
    {
      return ReopenTasks(accountID, docs, reopenParams, null);
    }

    public static CDocDataSet[] ReopenTasks(long accountID, CDocDataSet[] docs, TaskReopen[] reopenParams, 
                                         ProgressNotifierDetails progressDetails)
    {
      CDocDataSet[] result = null;

      // docs may be null; the null check comes first so the length and index accesses are skipped.
      // reopenParams[0] is paired with the single document.
      if (docs != null && docs.Length == 1 && StreamingEnabled && IsDataStreamable(docs[0]))
      {
        try
        {
          result = StreamingServices.StreamTask(accountID, docs[0], progressDetails, reopenParams[0]);
          return result;
        }
        catch (Exception error)
        {
          HandleStreamingException(docs[0].PrimaryDoc.DocID, error);
        }
      }

      TaskApiProgressStart(progressDetails);
      // With no datasets, the tasks are reopened from the parameters alone through the other
      // TaskAPI overload.
      if (docs == null)
      {
        result = TaskAPI.Instance.ReopenTasks(accountID, reopenParams);
      }
      else
      {
        result = TaskAPI.Instance.ReopenTasks(accountID, docs, reopenParams);
      }
      return result;
    }

    public static void MoveToRecycle(long accountID, long[] docIDs)
    {
      DocumentAPI.Instance.MoveToRecycle(accountID, docIDs);
    }

    public static void RestoreFromRecycle(long accountID, long[] docIDs)
    {
      DocumentAPI.Instance.RestoreFromRecycle(accountID, docIDs);
    }

    public static byte[] GetAttachmentData(long accountID, long attachID)
    {
      return GetAttachmentData(accountID, attachID, null);
    }

    public static byte[] GetAttachmentData(long accountID, long attachID, ProgressNotifierDetails progressDetails)
    {
      DocumentApiProgressStart(progressDetails);
      return DocumentAPI.Instance.GetAttachmentData(accountID, attachID);
    }

    public static CDocDataSet[] GetClientDocs(long accountID, long[] docIDs)
    {
      return DocumentAPI.Instance.GetClientDocs(accountID, docIDs);
    }

    public static CDocDataSet[] GetClientDocsEx(long accountID, string[] references, long[] docIDs)
    {
      return DocumentAPI.Instance.GetClientDocsEx(accountID, references, docIDs);
    }

    public static CDocDataSet[] UpdateDocs(long accountID, CDocDataSet[] cds)
    {
      return UpdateDocs(accountID, cds, null);
    }

    public static CDocDataSet[] UpdateDocs(long accountID, CDocDataSet[] cds, ProgressNotifierDetails progressDetails)
    {
      // Constraint checking is switched off only on the first dataset, not on the others. An empty
      // cds array throws IndexOutOfRangeException here.
      cds[0].EnforceConstraints = false;
      // result refers to the caller's own array, so the loop below changes the caller's datasets
      // in place before anything is sent.
      CDocDataSet[] result = cds;
      foreach (CDocDataSet ds in result)
      {
        ds.SetUtcOffset();
        // The reminder flag uses the logged-in process account, SelraNiaIpcProcess.UserAccountID,
        // not the accountID argument.
        ds.SetInitiatorReminderUpdateFlag(SelraNiaIpcProcess.UserAccountID);
      }

      // As with tasks, only a single-dataset update is streamed; the UTC offset and reminder flag
      // have already been applied on either path.
      if (cds.Length == 1 && StreamingEnabled && IsDataStreamable(cds[0]))
      {
        try
        {
          result = StreamingServices.StreamDoc(accountID, cds[0], progressDetails, DocStreamAction.Update);
          return result;
        }
        catch (Exception error)
        {
          HandleStreamingException(cds[0].PrimaryDoc.DocID, error);
        }
      }

      DocumentApiProgressStart(progressDetails);
      return DocumentAPI.Instance.UpdateDocs(accountID, cds);
    }
    
    public static CDocDataSet[] UpdateDocsScheduling(long accountID, CalendarReferenceItem[] data)
    {
      return DocumentAPI.Instance.UpdateDocsScheduling(accountID, data);
    }

    public static CDocDataSet[] PublishDocs(long accountID, CDocDataSet[] cds)
    {
      return PublishDocs(accountID, cds, null);
    }

    public static CDocDataSet[] PublishDocs(long accountID, CDocDataSet[] cds, ProgressNotifierDetails progressDetails)
    {
      // Bulk publishing never streams, even when the datasets have embedded attachments.
      DocumentApiProgressStart(progressDetails);
      return DocumentAPI.Instance.PublishDocs(accountID, cds);
    }

    public static InfluencingField GetInfluencingValues(long accountID, InfluencingField values)
    {
      return GetInfluencingValues(accountID, values, null);
    }

    public static InfluencingField GetInfluencingValues(long accountID, InfluencingField values, ProgressNotifierDetails progressDetails)
    {
      DocumentApiProgressStart(progressDetails);
      return DocumentAPI.Instance.GetInfluencingValues(accountID, values);
    }

    public static EntityIDDataSet GetNewestVersionsMTDs(long accountID, EntityIDDataSet exisitingItemsAndTimeStamps)
    {
      return DocumentAPI.Instance.GetNewestVersionsMTDs(accountID, exisitingItemsAndTimeStamps);
    }

    public static CDocDataSet[] GetNewestMTDs(long accountID, long searchID, EntityIDDataSet results)
    {
      // The newest versions are not read from DocumentAPI but produced by SearchAPI, which turns
      // the given search's results into datasets.
      return SearchAPI.Instance.SearchResultsToArray(accountID, searchID, results);
    }

    public static EntityIDDataSet UpdateTimestamps(long accountID, EntityIDDataSet entities)
    {
      return DocumentAPI.Instance.UpdateTimestamps(accountID, entities);
    }

    public static EntityNameDataSet UpdateTimestamps(long accountID, EntityNameDataSet entities, bool details)
    {
      return DocumentAPI.Instance.UpdateTimestamps(accountID, entities, details);
    }

    public static CDocDataSet[] ImOnIt(long accountID, CDocDataSet data)
    {
      return ImOnIt(accountID, data, null);
    }

    public static CDocDataSet[] ImOnIt(long accountID, CDocDataSet data, ProgressNotifierDetails progressDetails)
    {
      if (StreamingEnabled && IsDataStreamable(data))
      {
        try
        {
          // Starting an item streams with the Start action; the fallback is DocumentAPI.StartItem.
          return StreamingServices.StreamDoc(accountID, data, progressDetails, DocStreamAction.Start);
        }
        catch (Exception error)
        {
          HandleStreamingException(data.PrimaryDoc.DocID, error);
        }
      }

      DocumentApiProgressStart(progressDetails);
      return DocumentAPI.Instance.StartItem(accountID, data);
    }

    public static EntityIDDataSet GetDelegates(long accountID, long principalID)
    {
      return UserAPI.Instance.GetDelegates(accountID, principalID);
    }

    public static void UpdateUserReminders(long accountID, UserReminderDetails[] userReminders)
    {
      DocumentAPI.Instance.UpdateReminders(accountID, userReminders);
    }

    public static bool GetIsUserAdmin(long accountID, long docID)
    {
      return DocumentAPI.Instance.GetIsUserAdmin(accountID, docID);
    }

    public static ClientSettingsDetails GetClientSettings(long accountID, string settingsHash)
    {
      return GeneralAPI.Instance.GetClientSettings(accountID, settingsHash);
    }

    public static CDocDataSet GetItemActivities(long accoungID, long docID)
    {
      return DocumentAPI.Instance.GetItemActivities(accoungID, docID);
    }

    public static CDocDataSet GetUserActivities(long accoungID, long docID)
    {
      return DocumentAPI.Instance.GetUserActivities(accoungID, docID);
    }

    public static CDocDataSet[] SendItemByEmail(long accountID, CDocDataSet[] items, SendEmailOptions[] options,
                                              ProgressNotifierDetails callback)
    {
      // options is read by item index, so it must hold at least as many entries as items.
      List<CDocDataSet> result = new List<CDocDataSet>(items.Length);
      var overalItems = new List<CDocDataSet>(items);
      // streamed[i] marks which items went out by streaming, so the matching options can be
      // filtered out for the fallback call.
      var streamed = new bool[items.Length];

      if (StreamingEnabled)
      {
        for (int i = 0; i < items.Length; i++)
        {
          // Each item is streamed on its own; a failure that is only logged leaves that item in
          // overalItems, so it is retried in the batch call. Example: items A, B, C with only B
          // streamed gives overalItems [A, C] and options [o0, o2].
          if (IsDataStreamable(items[i]))
          {
            try
            {
              CDocDataSet[] received = StreamingServices.SendItemByEmail(accountID, items[i], options[i], callback);
              result.AddRange(received);
              overalItems.Remove(items[i]);
              streamed[i] = true;
            }
            catch (Exception error)
            {
              // A logic error rethrown here ends the whole call, and the results already collected
              // from earlier streamed items are not returned.
              HandleStreamingException(items[i].PrimaryDoc.DocID, error);
            }
          }
        }
      }

      // If every item was streamed, no batch request is made and no progress handler is
      // registered.
      if (overalItems.Count > 0)
      {
        DocumentApiProgressStart(callback);
        // Only the entries of options for items that are still left are passed here, so they line
        // up one-to-one with the reduced item array. Results are appended after any streamed
        // results, so the output order can differ from the input order.
        SendEmailOptions[] overalOptions = options.Where((o, index) => !streamed[index]).ToArray();
        CDocDataSet[] received = DocumentAPI.Instance.SendItemByEmail(accountID, overalItems.ToArray(), overalOptions);
        result.AddRange(received);
      }
      
      return result.ToArray();
    }

    public static CDocDataSet[] UpdateItemsFolder(long accountID, long[] itemIDs, string[] fullPaths,
                                     UpdateFolderOptions options)
    {
      return DocumentAPI.Instance.UpdateItemsFolder(accountID, itemIDs, fullPaths, options);
    }

    public static CDocDataSet[] MoveFolderItems(long accountID, string sourcePath, string targetPath,
                                               UpdateFolderOptions options)
    {
      return DocumentAPI.Instance.MoveFolderItems(accountID, sourcePath, targetPath, options);
    }

    public static List<LimitedDoc> GetDocsByKeyField(long accountID, long docID, long typeID, long fieldID, string value, long lastXDays)
    {
      Log.ClientLog.Debug("GetDocsByKeyField started");
      // Debug log entries bracket the server call; the second one includes no count.
      var limitedDocs = DocumentAPI.Instance.GetDocsByKeyField(accountID, docID, typeID, fieldID, value, lastXDays);
      Log.ClientLog.Debug("GetDocsByKeyField found ");

      // The returned collection is copied into a new List one element at a time, so callers get a
      // mutable list that does not share the returned collection.
      List<LimitedDoc> result = new List<LimitedDoc>();
      foreach (LimitedDoc doc in limitedDocs)
      {
        result.Add(doc);
      }

      return result;
    }

    
    public static List<CalendarReferenceItem> GetDocsByCalendarReference(long accountID, string calendarReference)
    {
      Log.ClientLog.Debug("GetDocsByCalendarReference started");
      var calendarReferenceItems = DocumentAPI.Instance.GetDocsByCalendarReference(accountID, calendarReference);
      Log.ClientLog.Debug("GetDocsByCalendarReference found ");

      // Copies the items into a new list, as GetDocsByKeyField does.
      List<CalendarReferenceItem> result = new List<CalendarReferenceItem>();
      foreach (CalendarReferenceItem item in calendarReferenceItems)
      {
        result.Add(item);
      }

      return result;
    }

    public static List<CalendarReferenceItem> GetDocsCalendarReferenceByUserID(long accountID)
    {
      var calendarReferenceItems = DocumentAPI.Instance.GetDocsCalendarReferenceByUserID(accountID);

      List<CalendarReferenceItem> result = new List<CalendarReferenceItem>();
      foreach (CalendarReferenceItem item in calendarReferenceItems)
      {
        result.Add(item);
      }
      return result;
    }

    public static DocumentTemplateInfo[] SynchronizeTemplates(long accountID, DocumentTemplateInfo[] info)
    {
      // Always asks for templates at the Data level, so callers cannot choose a level.
      return MeetingAPI.Instance.SynchronizeTemplates(accountID, info, DocumentTemplateInfoLevel.Data);
    }

    public static long AddUserActivity(long accountID, long entityID, string description, string richDescription, object[] parameters)
    {
      // The activity is always recorded with the User activity type.
      var data = DocumentAPI.Instance.AddDocActivity(accountID, entityID, ActivityTypeEnum.User, description, richDescription, parameters);
      if (data != null && data.ABActivities.Count > 0)
      {
        // The new activity's ID is taken as the last row of ABActivities in the returned dataset;
        // 0 is returned when the dataset is null or has no activity rows.
        return data.ABActivities[data.ABActivities.Count - 1].ActivityID;
      }
      else
      {
        return 0;
      }
    }

    /// <summary>
    /// Decides whether a failed stream may fall back to the regular API. With no logic message it
    /// only logs and returns, so the caller continues with the API call. With a logic message it
    /// throws a LogicException with code UNEXPECTED, because repeating the request through the API
    /// would meet the same server-side rule.
    /// </summary>
    private static void HandleStreamingException(long itemID, Exception error)
    {
      var errorMessage = ReadLogicExceptionMessage(error);
      if (string.IsNullOrEmpty(errorMessage))
      {
        Log.ClientLog.Error(string.Format("Streaming of item #{0} failed.", itemID), error);
      }
      else
      {
        throw new LogicException(errorMessage, ServerErrorCodes.UNEXPECTED);
      }
    }

    /// <summary>
    /// The full type names are cached so they can be compared with the type strings carried in a
    /// WCF ExceptionDetail.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly string soapExceptionName = typeof(SoapException).FullName;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly string logicExceptionName = typeof(LogicException).FullName;

    private static string ReadLogicExceptionMessage(Exception error)
    {
      try
      {
        // A server logic error reaches the client as a FaultException<ExceptionDetail> whose
        // detail type is SoapException and whose inner detail type is LogicException. Only that
        // exact shape returns the fault message.
        var wcfError = error as FaultException<ExceptionDetail>;
        if (wcfError != null && wcfError.Detail.Type.Equals(soapExceptionName)
         && wcfError.Detail.InnerException != null && wcfError.Detail.InnerException.Type.Equals(logicExceptionName))
        {
          return error.Message;
        }
      }
      catch (Exception fail)
      {
        // Any exception raised while inspecting the fault, for example a null Detail or Type, is
        // logged as a warning and treated as no logic message.
        Log.ClientLog.Warn("Failed to read logic exception message.", fail);
      }

      // null tells HandleStreamingException to log the error and allow the fallback.
      return null;
    }

    private static bool IsDataStreamable(CDocDataSet ds)
    {
      // A dataset counts as streamable only when it has embedded attachments, so data without them
      // always uses the regular API.
      return ds.HasEmbeddedAttachments(false);
    }

    private static void DocumentApiProgressStart(ProgressNotifierDetails progressDetails)
    {
      if (progressDetails != null)
      {
        // Sets the caller guid and adds the handler on the shared DocumentAPI singleton. With null
        // details, any guid and handlers already registered there stay as they are.
        DocumentAPI.Instance.CallerGuid = progressDetails.Guid;
        DocumentAPI.Instance.m_progressDelegate += progressDetails.ProgressNotifierHandler;
      }
    }

    private static void TaskApiProgressStart(ProgressNotifierDetails progressDetails)
    {
      if (progressDetails != null)
      {
        // Same registration as DocumentApiProgressStart, but on the TaskAPI singleton used by the
        // task operations.
        TaskAPI.Instance.CallerGuid = progressDetails.Guid;
        TaskAPI.Instance.m_progressDelegate += progressDetails.ProgressNotifierHandler;
      }
    }
  }
}
