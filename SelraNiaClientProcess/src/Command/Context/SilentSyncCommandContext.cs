/*
 * Context that wraps one EntityIDDataSet, which can still be replaced after construction. Data
 * builds a new one-element EntityIDDataSet[] on each call, so a set through EntityDS shows up in
 * the next read.
 */
using SelraNia.Common.DataSets;
using System;
using System.Data;

namespace SelraNia.Client.Process.Command.Context
{
  [Serializable]
  public class SilentSyncCommandContext : CommandContext
  {
    private EntityIDDataSet entityDS;

    public SilentSyncCommandContext(Int64 userID, EntityIDDataSet entityDS)
      : base(userID)
    {
      this.entityDS = entityDS;
    }

    public EntityIDDataSet EntityDS
    {
      get { return entityDS; }
      set { entityDS = value; }
    }

    public override DataSet[] Data
    {
      get
      {
        return new EntityIDDataSet[] { entityDS };
      }
    }
  }
}
