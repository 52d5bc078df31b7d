/*
 * Passes job scheduler commands from the client process to the SchedulerAPI singleton. Each method
 * wraps one SchedulerAPI call in the same two catch clauses, handing SoapException and
 * WebException to the BaseHandler handlers. After a handled failure, void methods just return and
 * LoadRecurrentItemJobs returns null. The class keeps no state and checks no call order, so
 * Initialize, Start and Stop reach the scheduler in whatever order callers use.
 */
using System.Collections.Generic;
using System.Windows.Forms;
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
using SelraNia.Client.Process.Folders;
using SelraNia.Client.Common.Interfaces.IpcProcess.Scheduling;

namespace SelraNia.Client.Process.RemoteObjects
{
  /// <summary>
  /// Stateless wrapper; every call goes to SchedulerAPI.Instance.
  /// </summary>
  public class SchedulingHandler : BaseHandler, ISchedulingHandler
  {
    #region ISchedulingHandler Members

    /// <summary>
    /// If a failure is handled and the handler returns, the caller sees a normal return.
    /// </summary>
    public void Initialize()
    {
      try
      {
        SchedulerAPI.Instance.Initialize();
      }
      catch (System.Web.Services.Protocols.SoapException ex)
      {
        HandleSoapException(ex);
      }
      catch (System.Net.WebException ex)
      {
        HandleWebException(ex);
      }
    }

    public void Start()
    {
      try
      {
        SchedulerAPI.Instance.Start();
      }
      catch (System.Web.Services.Protocols.SoapException ex)
      {
        HandleSoapException(ex);
      }
      catch (System.Net.WebException ex)
      {
        HandleWebException(ex);
      }
    }

    public void Stop()
    {
      try
      {
        SchedulerAPI.Instance.Stop();
      }
      catch (System.Web.Services.Protocols.SoapException ex)
      {
        HandleSoapException(ex);
      }
      catch (System.Net.WebException ex)
      {
        HandleWebException(ex);
      }
    }

    /// <summary>
    /// Add and Update take the same user, document data and recurrence, and differ only in which
    /// SchedulerAPI member they call.
    /// </summary>
    public void Add(long userId, CDocDataSet data, CRecurrence recurrence)
    {
      try
      {
        SchedulerAPI.Instance.Add(userId, data, recurrence);
      }
      catch (System.Web.Services.Protocols.SoapException ex)
      {
        HandleSoapException(ex);
      }
      catch (System.Net.WebException ex)
      {
        HandleWebException(ex);
      }
    }
    
    public void Update(long userId, CDocDataSet data, CRecurrence recurrence)
    {
      try
      {
        SchedulerAPI.Instance.Update(userId, data, recurrence);
      }
      catch (System.Web.Services.Protocols.SoapException ex)
      {
        HandleSoapException(ex);
      }
      catch (System.Net.WebException ex)
      {
        HandleWebException(ex);
      }
    }

    /// <summary>
    /// Jobs are addressed per user: Remove, Enable and Disable all pass userId together with
    /// jobName.
    /// </summary>
    public void Remove(long userId, string jobName)
    {
      try
      {
        SchedulerAPI.Instance.Remove(userId, jobName);
      }
      catch (System.Web.Services.Protocols.SoapException ex)
      {
        HandleSoapException(ex);
      }
      catch (System.Net.WebException ex)
      {
        HandleWebException(ex);
      }
    }

    /// <summary>
    /// Returns the server's array directly from inside the try.
    /// </summary>
    public ScheduledItem[] LoadRecurrentItemJobs (long userId)
    {
      try
      {
        return SchedulerAPI.Instance.LoadRecurrentItemJobs(userId);
      }
      catch (System.Web.Services.Protocols.SoapException ex)
      {
        HandleSoapException(ex);
      }
      catch (System.Net.WebException ex)
      {
        HandleWebException(ex);
      }
      
      // Null after a handled failure; callers must check for null before iterating.
      return null;
    }

    public void RemoveRecurrentItemJobs(long userId)
    {
      try
      {
        // Removes the recurrent item jobs for one userId at once, with no job name.
        SchedulerAPI.Instance.RemoveRecurrentItemJobs(userId);
      }
      catch (System.Web.Services.Protocols.SoapException ex)
      {
        HandleSoapException(ex);
      }
      catch (System.Net.WebException ex)
      {
        HandleWebException(ex);
      }
    }

    public void Enable(long userId, string jobName)
    {
      try
      {
        SchedulerAPI.Instance.Enable(userId, jobName);
      }
      catch (System.Web.Services.Protocols.SoapException ex)
      {
        HandleSoapException(ex);
      }
      catch (System.Net.WebException ex)
      {
        HandleWebException(ex);
      }
    }

    public void Disable(long userId, string jobName)
    {
      try
      {
        // Same shape as Enable; a handled failure returns with no sign to the caller.
        SchedulerAPI.Instance.Disable(userId, jobName);
      }
      catch (System.Web.Services.Protocols.SoapException ex)
      {
        HandleSoapException(ex);
      }
      catch (System.Net.WebException ex)
      {
        HandleWebException(ex);
      }
    }        
    #endregion
  }
}
