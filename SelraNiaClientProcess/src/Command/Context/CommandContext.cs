/*
 * Abstract base for command contexts. It fixes the user ID at construction and makes every
 * subclass expose its payload as DataSet[] through Data. ToByteArray and FromByteArray turn a
 * context into bytes and back with BinaryFormatter. FromByteArray returns an untyped object, which
 * the caller must cast.
 */
using System;
using System.Data;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace SelraNia.Client.Process.Command.Context
{
  [Serializable]
  public abstract class CommandContext
  {
    private Int64 userID;

    public Int64 UserID
    {
      get { return userID; }
    }

    public CommandContext(Int64 userID)
    {
      this.userID = userID;
    }

    public virtual byte[] ToByteArray()
    {
      MemoryStream stream = new MemoryStream();
      BinaryFormatter formatter = new BinaryFormatter();
      formatter.Serialize(stream, this);
      return stream.GetBuffer();
    }

    public static object FromByteArray(byte[] byteArray)
    {
      MemoryStream stream = new MemoryStream(byteArray);
      BinaryFormatter formatter = new BinaryFormatter();
      return formatter.Deserialize(stream);
    }

    public abstract DataSet[] Data { get; }

  }
}
