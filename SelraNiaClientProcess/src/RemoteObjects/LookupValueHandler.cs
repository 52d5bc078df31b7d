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
  /// Forwards lookup-value requests to LookupValueAPI and returns what
  /// the server sends back.
  /// </summary>
  public class LookupValueHandler : BaseHandler, ILookupValueHandler
  {
    #region ILookupValueHandler Members

    public LookupValueDataSet GetLookupValuesByParent(long accountID, long fieldID, long parentLookupID)
    {
      try
      {
        // Returns the API result directly. After a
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
        // Returns the server's result. After a handled failure it returns null.
        return LookupValueAPI.Instance.GetLookupValuesByString(accountID, fieldID, parentLookupID, like, searchType);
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
        // Returns the server's count. After a handled failure it returns 0.
        return LookupValueAPI.Instance.CountLookupValues(accountID, fieldID, parentLookupID);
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
        // Returns the server's result. After a handled failure it returns null.
        return LookupValueAPI.Instance.AddLookupValue(accountID, fieldID, parentLookupID, lookupValue);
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
        // Returns the server's result. After a handled failure it returns null.
        return LookupValueAPI.Instance.AddLookupValueMulti(accountID, fieldID, parentLookupID, lookupValues);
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
        // Returns the server's result. After a handled failure it returns null.
        return LookupValueAPI.Instance.SetEnabledState(accountID, lookupID, on);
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
        // Returns the server's result. After a handled failure it returns null.
        return LookupValueAPI.Instance.SetEnabledStateMulti(accountID, lookupIDs, on);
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
        // Returns the server's result. After a handled failure it returns null.
        return LookupValueAPI.Instance.GetLookupValue(accountID, lookupID);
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
        // Returns the server's result. After a handled failure it returns null.
        return LookupValueAPI.Instance.GetLookupValuesByIDs(accountID, lookupIDs);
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
        // Returns the server's result. After a handled failure it returns null.
        return LookupValueAPI.Instance.GetLookupValues(accountID, idDS);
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
