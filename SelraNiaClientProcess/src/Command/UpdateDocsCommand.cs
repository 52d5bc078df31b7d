/*
 * Command that sends the single document of a CDocCommandContext to
 * EntityExecutorHelper.UpdateDocs. The document is wrapped in a one-element array because the
 * helper takes an array.
 */
using SelraNia.Client.Process.Command.Context;
using SelraNia.Client.Process.Helpers.Executor;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using System;

namespace SelraNia.Client.Process.Command
{
  [Serializable]
  public class UpdateDocsCommand : BaseCommand<CDocDataSet>
  {
    public UpdateDocsCommand(CommandContext ctx)
      : base(ctx)
    {
    }

    protected override void Run()
    {
      ExceptionHelper.ThrowIfArgumentNull(ctx, this.ctx.ToString());
      // A context of another type gives null here, and the failure shows up only as TryRun's log
      // entry.
      CDocCommandContext updateCTX = ctx as CDocCommandContext;
      EntityExecutorHelper.UpdateDocs(updateCTX.UserID, new CDocDataSet[] { updateCTX.CDoc }, null);
    }
  }
}
