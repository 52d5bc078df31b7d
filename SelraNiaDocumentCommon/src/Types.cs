using System;

namespace SelraNia.Document.Common
{
  #region ItemEditingStatus

  /// <summary>
  /// Whether an item already exists, is new, or is a duplicate.
  /// </summary>
  public enum ItemEditingStatus
  {
    ExistingItem,
    NewItem,
    DuplicatedItem
  }

  #endregion

  #region AreaType

  /// <summary>
  /// Specifies the type of area within the document that is needed to affected by some action.
  /// This enumeration is usually used by methods that set change. (for example inserting an area with text "bla" to the document ...)
  /// </summary>
  /// <remarks>
  /// The [Flags] attribute is used for enums for which its valid to combine enum values in a bitwise fashion.
  /// </remarks>
  [Flags]
  public enum AreaType {RegularItem = 1, NoneFormatItem = (1 << 1), NewItemPlaceholder = (1 << 2), AnyItem = (RegularItem | NoneFormatItem), Any = AnyItem | NewItemPlaceholder }
  
  #endregion

  #region BookmarkType

  /// <summary>
  /// Specifies the type of bookmark that currently exists within the application.
  /// </summary>
  /// <remarks>
  /// The [Flags] attribute is used for enums for which its valid to combine enum values in a bitwise fashion.
  /// </remarks>
  [Flags]
  public enum BookmarkType {NonSelraNia = 1, Item = 1 << 1, NewItemPlaceholder = 1 << 2};

  #endregion
}
