/*
 * Defines two exception types, one for smart card failures and one for APDU command documents.
 * Each has a default message and a constructor that takes a custom one. ApduCommandException also
 * offers fixed message texts as constants for callers to pass to that constructor.
 */
namespace SelraNia.Client.Web.Availability
{
  using System;

  /// <summary>
  /// Smart card exception class
  /// </summary>
  public class SmartCardException : Exception
  {
    /// <summary>
    /// DEfault Constructor
    /// </summary>
    public SmartCardException()
      : base("Smart card exception")
    {
    }

    /// <summary>
    /// Constructor with message
    /// </summary>
    /// <param name="Message"></param>
    public SmartCardException(string Message)
      : base(Message)
    {
    }
  }

  /// <summary>
  /// APDU command exception class
  /// </summary>
  public class ApduCommandException : Exception
  {
    /// <summary>
    /// Exception messages
    /// </summary>
    public const string NotValidDocument = "The file is not a valid APDU command document";
    /// <summary>
    /// These are compile-time constants, so their text is copied into each calling assembly, and
    /// changing a message requires those callers to be rebuilt.
    /// </summary>
    public const string NoSuchCommand = "No such APDU command in the document";
    public const string ParamLeFormat = "Le parameter format is not correct";
    public const string ParamP3Format = "P3 parameter format is not correct";
    public const string NoSuchSequence = "No such APDU sequence in the document";
    public const string MissingApduOrCommand = "An Apdu or a Sequence is missing in this Sequence";

    /// <summary>
    /// Defaul;t Constructor
    /// </summary>
    public ApduCommandException()
      : base("APDU command exception")
    {
    }

    /// <summary>
    /// Constructor with message
    /// </summary>
    /// <param name="Message"></param>
    public ApduCommandException(string Message)
      : base(Message)
    {
    }
  }
}
