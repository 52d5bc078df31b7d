using System;
using System.Collections.Generic;
using SelraNia.Common.Meeting;
using SelraNia.Document.Common.Interfaces.Host;
using SelraNia.Common.Types;

namespace SelraNia.Document.Common.Interfaces.Host
{
  /// <summary>
  /// Facade providing a abstraction to the document data storage implementation.
  /// </summary>
  /// <remarks>
  /// Using this interface to access the document's data store allows us to
  /// migrate from using the document's variables to using a VSTO XML element
  /// for anothe other storage/access mechanism.
  /// </remarks>
  public interface IDocVariableFacade
  {
    /// <summary>
    /// Returns true if the document data has been deserialized.
    /// </summary>
    /// <returns></returns>
    bool DataDeserialized { get; }

    /// <summary>
    /// Returns deserialized document data.
    /// </summary>
    /// <returns></returns>
    DocumentData DocData { get; }

    /// <summary>
    /// Determines wether  document variables exist for current document or not.
    /// </summary>
    /// <returns>True if variables were found otherwise false</returns>
    bool VariablesExist();

    /// <summary>
    /// Create a new or returns the deserialized data stored in the current document variables.
    /// </summary>
    /// <returns></returns>
    void EnsureDocDataInstance();

    /// <summary>
    /// Writes the whole DocData back into the document's store.
    /// </summary>
    void SerializeDocData();
    /// <summary>
    /// Persists a single item; the bool reports whether it was written.
    /// </summary>
    bool SerializeItem(DocumentItem item);
    /// <summary>
    /// Returns how many changed items were written.
    /// </summary>
    int SerializeChangedItems();

    void SerializeCommonData();

    void Delete();
    bool DeleteItem(DocumentItem item);

    /// <summary>
    /// Copies the stored data into another document's facade, for example when content is cloned.
    /// </summary>
    void CopyDataTo(IDocVariableFacade otherFacade);

    /// <summary>
    /// Null means no publish type has been stored.
    /// </summary>
    DocumentPublishType? GetPublishType();
    void SetPublishType(DocumentPublishType publishType);

    /// <summary>
    /// Lists the GUIDs of the items held in the store.
    /// </summary>
    List<String> GetStoredItemGuids();
  }
}
