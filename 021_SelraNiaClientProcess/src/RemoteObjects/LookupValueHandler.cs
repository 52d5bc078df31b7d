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
using SelraNia.Client.Common.Interfaces.IpcProcess.LookupValue;

namespace SelraNia.Client.Process.RemoteObjects
{
  /// <summary>
  /// Forwards lookup-value requests to LookupValueAPI. Only GetLookupValuesByParent returns what
  /// the server sends back.
  /// </summary>
  public class LookupValueHandler : BaseHandler, ILookupValueHandler
  {
    #region ILookupValueHandler Members

    public LookupValueDataSet GetLookupValuesByParent(long accountID, long fieldID, long parentLookupID)
    {
      try
      {
        // This is the only method in this class that returns the API result directly. After a
        // handled failure it returns null.
        return LookupValueAPI.Instance.GetLookupValuesByParent(accountID, fieldID, parentLookupID);
      }
      catch (System.Web.Services.Protocols.SoapException ex)
      {
        HandleSoapException(ex);
      }
      catch (System.Net.WebException ex)
      {
        HandleWebException(ex);
      }

      return null;
    }

    public LookupValueDataSet GetLookupValuesByString(long accountID, long fieldID, long parentLookupID, string like, LookupValueSearchEnum searchType)
    {
      try
      {
        // The server's result is not kept, so this method always returns null, even when the call
        // succeeds.
        LookupValueAPI.Instance.GetLookupValuesByString(accountID, fieldID, parentLookupID, like, searchType);
      }
      catch (System.Web.Services.Protocols.SoapException ex)
      {
        HandleSoapException(ex);
      }
      catch (System.Net.WebException ex)
      {
        HandleWebException(ex);
      }

      return null;
    }

    public int CountLookupValues(long accountID, long fieldID, long parentLookupID)
    {
      try
      {
        // The server's count is discarded, so this method always returns 0.
        LookupValueAPI.Instance.CountLookupValues(accountID, fieldID, parentLookupID);
      }
      catch (System.Web.Services.Protocols.SoapException ex)
      {
        HandleSoapException(ex);
      }
      catch (System.Net.WebException ex)
      {
        HandleWebException(ex);
      }

      return 0;
    }

    public LookupValueDataSet AddLookupValue(long accountID, long fieldID, long parentLookupID, string lookupValue)
    {
      try
      {
        // The server's result is discarded, so this method always returns null.
        LookupValueAPI.Instance.AddLookupValue(accountID, fieldID, parentLookupID, lookupValue);
      }
      catch (System.Web.Services.Protocols.SoapException ex)
      {
        HandleSoapException(ex);
      }
      catch (System.Net.WebException ex)
      {
        HandleWebException(ex);
      }

      return null;
    }

    public LookupValueDataSet AddLookupValueMulti(long accountID, long fieldID, long parentLookupID, string[] lookupValues)
    {
      try
      {
        // The server's result is discarded, so this method always returns null, whether or not the
        // call succeeds.
        LookupValueAPI.Instance.AddLookupValueMulti(accountID, fieldID, parentLookupID, lookupValues);
      }
      catch (System.Web.Services.Protocols.SoapException ex)
      {
        HandleSoapException(ex);
      }
      catch (System.Net.WebException ex)
      {
        HandleWebException(ex);
      }

      return null;
    }

    public LookupValueDataSet SetEnabledState(long accountID, long lookupID, bool on)
    {
      try
      {
        // The server's result is discarded, so this method always returns null.
        LookupValueAPI.Instance.SetEnabledState(accountID, lookupID, on);
      }
      catch (System.Web.Services.Protocols.SoapException ex)
      {
        HandleSoapException(ex);
      }
      catch (System.Net.WebException ex)
      {
        HandleWebException(ex);
      }

      return null;
    }

    public LookupValueDataSet SetEnabledStateMulti(long accountID, long[] lookupIDs, bool on)
    {
      try
      {
        // The server's result is discarded, so this method always returns null.
        LookupValueAPI.Instance.SetEnabledStateMulti(accountID, lookupIDs, on);
      }
      catch (System.Web.Services.Protocols.SoapException ex)
      {
        HandleSoapException(ex);
      }
      catch (System.Net.WebException ex)
      {
        HandleWebException(ex);
      }

      return null;
    }

    public LookupValueDataSet GetLookupValue(long accountID, long lookupID)
    {
      try
      {
        // The server's result is discarded, so this method always returns null.
        LookupValueAPI.Instance.GetLookupValue(accountID, lookupID);
      }
      catch (System.Web.Services.Protocols.SoapException ex)
      {
        HandleSoapException(ex);
      }
      catch (System.Net.WebException ex)
      {
        HandleWebException(ex);
      }

      return null;    
    }

    public LookupValueDataSet GetLookupValuesByIDs(long accountID, long[] lookupIDs)
    {
      try
      {
        // The server's result is discarded, so this method always returns null.
        LookupValueAPI.Instance.GetLookupValuesByIDs(accountID, lookupIDs);
      }
      catch (System.Web.Services.Protocols.SoapException ex)
      {
        HandleSoapException(ex);
      }
      catch (System.Net.WebException ex)
      {
        HandleWebException(ex);
      }

      return null;
    }

    public LookupValueDataSet GetLookupValues(long accountID, EntityIDDataSet idDS)
    {
      try
      {
        // The server's result is discarded, so this method always returns null.
        LookupValueAPI.Instance.GetLookupValues(accountID, idDS);
      }
      catch (System.Web.Services.Protocols.SoapException ex)
      {
        HandleSoapException(ex);
      }
      catch (System.Net.WebException ex)
      {
        HandleWebException(ex);
      }

      return null;
    }
        
    #endregion
  }
}
