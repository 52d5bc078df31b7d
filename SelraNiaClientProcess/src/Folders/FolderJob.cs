/*
 * Serializable record of one pending folder operation. It is either an ItemMove, which moves a
 * single item to a target path, or a FolderMove, which moves a source path to a target path; the
 * constructor used decides the kind. All fields are read-only once constructed. Equals compares
 * jobs by user, kind, and the fields that kind uses, and FolderJobList relies on this for Contains
 * and Remove.
 */
using System;

using SelraNia.Common.Logging;

namespace SelraNia.Client.Process.Folders
{
  [Serializable]
  public class FolderJob : IEquatable<FolderJob>
  {
    private readonly long _userID;
    private readonly long _itemID;
    private readonly string _sourcePath;
    private readonly string _targetPath;
    private readonly FolderJobType _jobType;

    private FolderJob()
    {
    }

    /// <summary>
    /// Builds an ItemMove job; the source path stays null.
    /// </summary>
    public FolderJob(long userID, long itemID, string targetPath)
    {
      ExceptionHelper.ThrowIfArgumentZeroOrNegative(userID, "userID");
      ExceptionHelper.ThrowIfArgumentZeroOrNegative(itemID, "itemID");
      ExceptionHelper.ThrowIfArgumentNullOrEmpty(targetPath, "targetPath");

      _userID = userID;
      _itemID = itemID;
      _targetPath = targetPath;
      _jobType = FolderJobType.ItemMove;
    }

    /// <summary>
    /// Builds a FolderMove job; the item ID keeps its default of 0.
    /// </summary>
    public FolderJob(long userID, string sourcePath, string targetPath)
    {
      ExceptionHelper.ThrowIfArgumentZeroOrNegative(userID, "userID");
      ExceptionHelper.ThrowIfArgumentNullOrEmpty(sourcePath, "sourcePath");
      ExceptionHelper.ThrowIfArgumentNullOrEmpty(targetPath, "targetPath");

      _userID = userID;
      _sourcePath = sourcePath;
      _targetPath = targetPath;
      _jobType = FolderJobType.FolderMove;
    }

    public long UserID
    {
      get { return _userID; }
    }

    public long ItemID
    {
      get { return _itemID; }
    }

    public string SourcePath
    {
      get { return _sourcePath; }
    }

    public string TargetPath
    {
      get { return _targetPath; }
    }

    public FolderJobType JobType
    {
      get { return _jobType; }
    }

    public bool Equals(FolderJob other)
    {
      if (other == null)
      {
        return false;
      }

      if (other.UserID != UserID)
      {
        return false;
      }

      if (other.JobType != JobType)
      {
        return false;
      }

      // Both jobs have the same type at this point, so switching on either one gives the same
      // result.
      switch (other.JobType)
      {
        case FolderJobType.ItemMove:
          // string.Equals is ordinal and case-sensitive, so target paths "Inbox" and "inbox" make
          // two distinct jobs.
          return
            other.ItemID == ItemID &&
            other.TargetPath.Equals(TargetPath);
        case FolderJobType.FolderMove:
          return
            other.SourcePath.Equals(SourcePath) &&
            other.TargetPath.Equals(TargetPath);
        default:
          // A job type with no case here makes comparison throw, and that also breaks Contains and
          // Remove on FolderJobList's list.
          throw new NotImplementedException(string.Format("'{0}' isn't implemented.", JobType));
      }
    }
  }
}
