/*
 * Context that wraps one PollingDataSet. Data hands it out as a fresh one-element
 * PollingDataSet[], so a BaseCommand<CDocDataSet> reading it would fail the cast with
 * InvalidCastException.
 */
using System;
using System.Data;
using SelraNia.Common.DataSets;

namespace SelraNia.Client.Process.Command.Context
{
  [Serializable]
  public class PollingCommandContext : CommandContext
  {

    private PollingDataSet pollingDS;

    public PollingCommandContext(Int64 userID, PollingDataSet pollingDS)
      : base(userID)
    {
      this.pollingDS = pollingDS;
    }

    public PollingDataSet PollingDS
    {
      get { return pollingDS; }
      set { pollingDS = value; }
    }

    public override DataSet[] Data
    {
      get
      {
        return new PollingDataSet[] { pollingDS };
      }
    }
  }
}
