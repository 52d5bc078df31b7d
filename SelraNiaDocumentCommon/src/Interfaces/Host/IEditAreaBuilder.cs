/*
 * Prepares an edit area for insertion. InitBuilder takes the GUID, template and options, and
 * placeholders are then checked and set by field type or by custom-field name.
 */
using System;
using SelraNia.Common.Meeting;
using SelraNia.Document.Common.Interfaces.Host;
using SelraNia.Document.Common.Enums;
using SelraNia.Common.Types;

namespace SelraNia.Document.Common.Interfaces.Host
{
  #region IEditAreaBuilder

  public interface IEditAreaBuilder
  {
    bool IsHeaderEditArea { get; }
    bool IsNoneFormat { get; }

    void InitBuilder(String guid, IEditAreaTemplate template, Boolean rtl, Boolean isHeaderEditArea, Boolean buildCustomFieldsTable);
    Boolean ContainStatusField();
    Boolean ContainPlaceHolder(TemplateFieldType fieldType);
    void SetPlaceHolder(TemplateFieldType fieldType, String value);
    void SetPlaceHolder(String customFieldName, String value);

    void CreateNoneArea(String guid, String noneTemplatePath);
  }

  /// <summary>
  /// Member names serve as resource keys via ToString in TemplateFieldTypePlaceHolders, so renaming
  /// one changes which placeholder text is found.
  /// </summary>
  public enum TemplateFieldType
  {
    To, CC, From, ToTitle, StartDate, DueDate, Description, Priority, Subject, SingleCustomField, CustomFields, DocID, Type, Status, Updates, PublishDate
  }


  #endregion
}
