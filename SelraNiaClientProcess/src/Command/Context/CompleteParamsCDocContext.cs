/*
 * Context that holds an array of CDocDataSet next to an array of TaskComplete parameters.
 * FreezeCompleteCommand hands both arrays on together.
 */
using System;
using System.Data;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

namespace SelraNia.Client.Process.Command.Context
{
  [Serializable]
  public class CompleteParamsCDocContext : CommandContext
  {
    private CDocDataSet[] cDocs;
    private TaskComplete[] completeParams;

    public CDocDataSet[] CDocs
    {
      get { return cDocs; }
      set { cDocs = value; }
    }

    public TaskComplete[] CompleteParams
    {
      get { return completeParams; }
    }

    public CompleteParamsCDocContext(Int64 userID, CDocDataSet[] cdocs, TaskComplete[] completeParams)
      : base(userID)
    {
      this.cDocs = cdocs;
      this.completeParams = completeParams;
    }


    public override DataSet[] Data
    {
      get
      {
        // Returns the stored array itself, not a copy. A CDocDataSet[] passes as DataSet[] through
        // array covariance, so BaseCommand<CDocDataSet>.Data can cast it back.
        return cDocs;
      }
    }
  }
}
