/*
 * Context for commands that act on one CDocDataSet. It also carries a refresh flag, which only the
 * three-argument constructor can set and which stays read-only afterwards.
 */
using System;
using System.Data;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.Process.Command.Context
{
  [Serializable]
  public class CDocCommandContext : CommandContext
  {
    private CDocDataSet cDoc;
    private bool forceRefresh = false;

    public CDocDataSet CDoc
    {
      get { return cDoc; }
      set { cDoc = value; }
    }

    public Int64 DocID
    {
      // Reads through to the document's primary row, so CDoc has to be set first.
      get { return cDoc.PrimaryDoc.DocID; }
    }

    public bool ForceRefresh
    {
      get { return forceRefresh; }
    }

    public CDocCommandContext(Int64 userID, CDocDataSet cDoc)
      : base(userID)
    {
      this.cDoc = cDoc;
    }

    public CDocCommandContext(Int64 userID, CDocDataSet cDoc, bool forceRefresh)
      : base(userID)
    {
      this.forceRefresh = forceRefresh;
      this.cDoc = cDoc;
    }

    public override DataSet[] Data
    {
      get
      {
        // Builds a new one-element array on each call. Its runtime type is CDocDataSet[], which
        // lets BaseCommand<CDocDataSet>.Data cast it back.
        return new CDocDataSet[] { cDoc };
      }
    }
  }
}
