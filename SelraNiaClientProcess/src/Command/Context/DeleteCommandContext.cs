/*
 * Context that carries only a user and an entity type; it holds no data sets.
 */
using SelraNia.Common.Types;
using System;
using System.Data;

namespace SelraNia.Client.Process.Command.Context
{
  [Serializable]
  public class DeleteCommandContext : CommandContext
  {
    private ABMailType entityType;

    /// <summary>
    /// Chains to the two-argument constructor with ABMailType.MTD as the entity type.
    /// </summary>
    public DeleteCommandContext(Int64 userID)
      : this(userID, ABMailType.MTD)
    { }

    public DeleteCommandContext(Int64 userID, ABMailType entityType)
      : base(userID)
    {
      this.entityType = entityType;
    }

    public ABMailType EntityType
    {
      get { return entityType; }
      set { entityType = value; }
    }

    public override DataSet[] Data
    {
      get
      {
        // Returning null here makes BaseCommand.Data null as well.
        return null;
      }
    }
  }
}
