/*
 * Passes folder requests from the client process to the FolderAPI singleton and hands back its
 * results. Every server-backed method has the same shape: it sets a default result, calls the
 * matching FolderAPI member, and sends a SoapException or WebException to the BaseHandler
 * handlers. If those handlers return normally, the default comes back to the caller. The defaults
 * differ by method: an empty FolderDataSet, an empty list, the caller's own folderID, or false.
 * FolderJobsCount alone reads local state, the count of the FolderJobList singleton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SelraNia.Client.Common;
using SelraNia.Client.Process.Folders;
using SelraNia.Common;
using SelraNia.Common.DataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Logging;
using SelraNia.Common.Properties;
using SelraNia.Common.Types;
using SelraNia.Client.Logic;
using SelraNia.Client.UI;
using SelraNia.Client.Web;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.JobScheduler;
using SelraNia.Common.ReportService;
using SelraNia.Client.Logic.Controllers.Report;
using SelraNia.Client.Common.Interfaces.IpcProcess.Folders;

namespace SelraNia.Client.Process.RemoteObjects
{
  /// <summary>
  /// Holds no fields; all state lives in the FolderAPI and FolderJobList singletons.
  /// </summary>
  public class FoldersHandler : BaseHandler, IFoldersHandler
  {

      public FolderDataSet GetSubFolders(long accountID, long folderID)
      {
          // Starts as an empty data set rather than null, so a caller gets an empty set when a
          // failure is handled and the handler returns.
          FolderDataSet result = new FolderDataSet();
          try
          {
              result = FolderAPI.Instance.GetSubFolders(accountID, folderID);
          }
          catch (System.Web.Services.Protocols.SoapException ex)
          {
              HandleSoapException(ex);
          }
          catch (System.Net.WebException ex)
          {
              HandleWebException(ex);
          }
          return result;
      }

      public FolderDataSet GetFolders(long accountID, EntityIDDataSet idDS)
      {
          // Same empty default as GetSubFolders; idDS goes to the server unchanged.
          FolderDataSet result = new FolderDataSet();
          try
          {
              result = FolderAPI.Instance.GetFolders(accountID, idDS);
          }
          catch (System.Web.Services.Protocols.SoapException ex)
          {
              HandleSoapException(ex);
          }
          catch (System.Net.WebException ex)
          {
              HandleWebException(ex);
          }
          return result;
      }

      public List<FolderItem> GetUserFolders(long userID, bool filterEmpty)
      {
          Log.ClientLog.Debug("Entering GetUserFolders for user " + userID + ", filterEmpty: " + filterEmpty);
          List<FolderItem> result = new List<FolderItem>();
          try
          {
              Log.ClientLog.Debug("Trying to get user folders from server");
              result = FolderAPI.Instance.GetUserFolders(userID, filterEmpty);
              // Each folder is rendered in braces with its ID, name, parent ID and principal ID,
              // and the folders are joined by commas inside square brackets, e.g. [{ FolderID = 3,
              // Name = A, ParentFolderID = 1, PrincipalID = 9 }].
              Log.ClientLog.Debug("Server returned folders: [" +
                  String.Join(",", result.ConvertAll(f => "{ FolderID = " + f.FolderID + ", Name = " + f.Name + ", ParentFolderID = " +
                  f.ParentFolderID + ", PrincipalID = " + f.PrincipalID + " }").ToArray()) + "]");

          }
          catch (System.Web.Services.Protocols.SoapException ex)
          {
              HandleSoapException(ex);
          }
          catch (System.Net.WebException ex)
          {
              HandleWebException(ex);
          }
          Log.ClientLog.Debug("Exiting GetUserFolders");
          return result;
      }

      /// <summary>
      /// folderID is both input and fallback output: a successful call replaces it with the API's
      /// return value, while a handled failure returns what the caller passed, e.g. 0 stays 0.
      /// </summary>
      public long CreateFolder(long folderID, long userID, long parentFolderID, string folderName)
      {
          try
          {
              folderID = FolderAPI.Instance.CreateFolder(folderID, userID, parentFolderID, folderName);
          }
          catch (System.Web.Services.Protocols.SoapException ex)
          {
              HandleSoapException(ex);
          }
          catch (System.Net.WebException ex)
          {
              HandleWebException(ex);
          }
          return folderID;
      }

      public bool DeleteFolder(long userID, long folderID)
      {
          // False is the fallback, so a handled failure and a server reply of false look the same
          // to the caller.
          bool result = false;
          try
          {
              result = FolderAPI.Instance.DeleteFolder(userID, folderID);
          }
          catch (System.Web.Services.Protocols.SoapException ex)
          {
              HandleSoapException(ex);
          }
          catch (System.Net.WebException ex)
          {
              HandleWebException(ex);
          }
          return result;
      }

      public bool MoveToFolder(long userID, List<long> docIDs, long folderID, long oldFolderID)
      {
          // Same false fallback as DeleteFolder; docIDs, the target folderID and oldFolderID all
          // go to the server unchanged.
          bool result = false;
          try
          {
              result = FolderAPI.Instance.MoveToFolder(userID, docIDs, folderID, oldFolderID);
          }
          catch (System.Web.Services.Protocols.SoapException ex)
          {
              HandleSoapException(ex);
          }
          catch (System.Net.WebException ex)
          {
              HandleWebException(ex);
          }
          return result;
      }

      /// <summary>
      /// Reads a local count rather than calling the server, so it needs no exception handling; the
      /// attribute below makes the debugger step over the getter.
      /// </summary>
      public int FolderJobsCount
      {
          [System.Diagnostics.DebuggerNonUserCode]
          get { return FolderJobList.Instance.Count; }
      }
  }
}
