/*
 * Base for commands that carry a CommandContext and can be turned into bytes and back with
 * BinaryFormatter. Subclasses supply Run. TryRun calls Run, then the completion hook, and logs any
 * exception at debug level without rethrowing it, so a failed command never reaches its caller.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using SelraNia.Client.Process.Command.Context;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.Process.Interfaces;
using SelraNia.Common.Logging;

namespace SelraNia.Client.Process.Command
{
  [Serializable]
  public abstract class BaseCommand<T> : ICommand where T: System.Data.DataSet
  {
    protected CommandContext ctx;

    public BaseCommand(CommandContext ctx)
    {
      this.ctx = ctx;
    }

    /// <summary>
    /// Casts the context's DataSet[] to T[]. CDocCommandContext builds a real CDocDataSet[], so a
    /// BaseCommand&lt;CDocDataSet&gt; gets it back. The null from DeleteCommandContext stays null.
    /// </summary>
    public T[] Data
    {
      get
      {
        return (T[])ctx.Data;
      }
    }

    private void CommandOperationCompleted()
    {
    }

    public virtual byte[] ToByteArray()
    {
      byte[] byteArray = null;

      using (MemoryStream stream = new MemoryStream())
      {
        BinaryFormatter formatter = new BinaryFormatter();
        // Writes the whole object graph, including ctx and its data sets, so every context placed
        // in a command has to be serializable.
        formatter.Serialize(stream, this);
        byteArray = stream.GetBuffer();
      }

      return byteArray;
    }

    public static BaseCommand<T> FromByteArray(byte[] byteArray)
    {
      object obj = null;

      using (MemoryStream stream = new MemoryStream(byteArray))
      {
        BinaryFormatter formatter = new BinaryFormatter();
        obj = formatter.Deserialize(stream);
      }

      // If the bytes hold any other serialized type, this cast throws InvalidCastException.
      return (BaseCommand<T>)obj;
    }

    protected abstract void Run();

    public void TryRun()
    {
      try
      {
        Run();
        CommandOperationCompleted();
      }
      catch (Exception ex)
      {
        Log.ClientLog.Debug("Error occured on 'TryRun'.", ex);
      }
    }
  }
}
