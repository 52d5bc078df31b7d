/*
 * Command that takes a CDocCommandContext and does two things in order. First it queues a delete
 * command for the document's ID in the inbox queue; then it creates the document through
 * EntityExecutorHelper.
 */
using System;

using SelraNia.Client.Process.Command.Context;
using SelraNia.Client.Process.Helpers.Executor;
using SelraNia.Client.Process.Helpers.Queue;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;

namespace SelraNia.Client.Process.Command
{
  [Serializable]
  public class CreateDocCommand : BaseCommand<CDocDataSet>
  {
    public CreateDocCommand(CommandContext ctx)
      : base(ctx)
    {
    }

    protected override void Run()
    {
      ExceptionHelper.ThrowIfArgumentNull(ctx, ctx.ToString());
      // If the context is of another type, this is null, so the next line throws and TryRun logs
      // the error.
      CDocCommandContext createCTX = ctx as CDocCommandContext;
      InboxQueueHelper.EnqueueDeleteCommand(createCTX.UserID, createCTX.CDoc.PrimaryDoc.DocID);
      EntityExecutorHelper.CreateDoc(createCTX.UserID, createCTX.CDoc, null);
    }
  }
}
