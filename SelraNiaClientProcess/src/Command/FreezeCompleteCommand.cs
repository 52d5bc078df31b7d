/*
 * Command that completes tasks. It reads the documents and the TaskComplete parameters from a
 * CompleteParamsCDocContext and passes both arrays to EntityExecutorHelper.CompleteTasks in one
 * call.
 */
using System;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.Process.Command.Context;
using SelraNia.Client.Process.Helpers.Executor;
using SelraNia.Common.Logging;

namespace SelraNia.Client.Process.Command
{
  [Serializable]
  public class FreezeCompleteCommand : BaseCommand<CDocDataSet>
  {
    public FreezeCompleteCommand(CommandContext ctx)
      : base(ctx)
    {
    }

    protected override void Run()
    {
      ExceptionHelper.ThrowIfArgumentNull(ctx, ctx.ToString());
      // With another context type this is null, and the access that follows throws; TryRun logs
      // it.
      var freezeCTX = ctx as CompleteParamsCDocContext;
      EntityExecutorHelper.CompleteTasks(freezeCTX.UserID, freezeCTX.CDocs, freezeCTX.CompleteParams, null);
    }
  }
}
