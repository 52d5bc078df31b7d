/*
 * Maps outbox entries, keyed by document ID and document type, to files on an
 * IOutboxFileSystemAccess, and forwards that accessor's FileAdded notifications as OutboxItemAdded
 * events. Each operation builds a file name from the ID and type and hands it to the accessor,
 * which does the reading, writing and deleting. Names of added files are parsed back into ID and
 * type before the event is raised.
 */
using System;
using System.Globalization;
using System.IO;

using SelraNia.Client.Common.Interfaces;
using SelraNia.Client.Common.Outbox;
using SelraNia.Common.Logging;
using SelraNia.Common.Meeting;
using SelraNia.Common.Types;

using SelraNia.Shared.Resources;

namespace SelraNia.Client.Logic.Outbox
{
  public class FileSystemOutboxHandler : IOutboxHandler
  {
    public struct FileNameParts
    {
      public long DocID { get; set; }
      public DocTypeEnum DocType { get; set; }
    }

    private const char Seperator = '_';

    private IOutboxFileSystemAccess m_fileSystemAccessor;

    /// <summary>
    /// Because this is the base factory, every handler gets the same accessor singleton, whose
    /// cultures are reset to the values passed by the most recently constructed handler.
    /// </summary>
    private static OutboxFileSystemAccessFactory m_fileSystemAccessFactory = new OutboxFileSystemAccessFactory();

    public IOutboxFileSystemAccess FileSystemAccessor
    {
      set
      {
        m_fileSystemAccessor = value;
      }
    }

    public event EventHandler<OutboxEventArgs> OutboxItemAdded
    {
      add
      {
        bool hadNoSubscribers = m_outboxItemAdded == null;
        m_outboxItemAdded += value;
        // The forwarder is attached only when the first subscriber arrives.
        if (hadNoSubscribers && m_outboxItemAdded != null)
        {
          m_fileSystemAccessor.FileAdded += HandleFileAdded;
        }
      }
      remove
      {
        m_outboxItemAdded -= value;
        // The forwarder is detached only once the last subscriber is gone.
        if (m_outboxItemAdded == null)
        {
          m_fileSystemAccessor.FileAdded -= HandleFileAdded;
        }
      }
    }

    private event EventHandler<OutboxEventArgs> m_outboxItemAdded;

    public FileSystemOutboxHandler(CultureInfo currentCulture, CultureInfo currentUICulture)
    {
      FileSystemAccessor = m_fileSystemAccessFactory.CreateOutboxFileSystemAccess(currentCulture, currentUICulture);
    }

    public PublishMeetingData GetMeeting(long docID)
    {
      var fileName = CreateFileName(docID, DocTypeEnum.Meeting);

      return m_fileSystemAccessor.ReadMeeting(fileName);
    }

    public void AddMeeting(long docID, PublishMeetingData publishMeetingData)
    {
      string fileName = CreateFileName(docID, DocTypeEnum.Meeting);

      m_fileSystemAccessor.Write(fileName, publishMeetingData);
    }

    public void Remove(long docID, DocTypeEnum docType)
    {
      var fileName = CreateFileName(docID, docType);

      m_fileSystemAccessor.Remove(fileName);
    }

    /// <summary>
    /// The name is the ID, the separator, the numeric type value and the extension; for example,
    /// docID 42 with a type whose value is 1 and the extension "abo" gives "42_1.abo".
    /// </summary>
    private string CreateFileName(long docID, DocTypeEnum docType)
    {
      return string.Format("{0}{1}{2}.{3}", docID, Seperator, (int)docType, m_fileSystemAccessor.OutboxFileExtension);
    }

    /// <summary>
    /// Reverses CreateFileName: "42_1.abo" loses its extension, splits into "42" and "1", and
    /// yields DocID 42 and the type with value 1. A name without the separator, or with non-numeric
    /// tokens, throws here.
    /// </summary>
    private FileNameParts GetFileNameParts(string fileName)
    {
      //FileNameFormat: [docID]_[outboxItemType].abo"
      var nameParts = new FileNameParts();

      var tokens = Path.GetFileNameWithoutExtension(fileName).Split(Seperator);

      nameParts.DocID = Convert.ToInt64(tokens[0]);
      nameParts.DocType = (DocTypeEnum)Convert.ToInt32(tokens[1]);

      return nameParts;
    }

    private void RaiseOutboxItemAddedEvent(long docID, DocTypeEnum docType)
    {
      if (m_outboxItemAdded != null)
      {
        m_outboxItemAdded(this, new OutboxEventArgs(docID, docType));
      }
    }
    
    /// <summary>
    /// Runs on whatever thread the accessor raises FileAdded on. A file whose name cannot be parsed
    /// is only logged, so no OutboxItemAdded is raised for it and the exception does not reach the
    /// accessor.
    /// </summary>
    private void HandleFileAdded(object sender, OutboxFileSystemAccessEventArgs e)
    {
      try
      {
        var nameParts = GetFileNameParts(e.Name);
        RaiseOutboxItemAddedEvent(nameParts.DocID, nameParts.DocType);
      }
      catch (Exception ex)
      {
        Log.ClientLog.ErrorFormat("Unhandled exception at HandleFileAdded: {0}", ex.Message);
        Log.ClientLog.Error(ex.StackTrace);
      }
    }
  }
}
