/*
 * Edit area template with a caption, a language and a header flag; IEditAreaTemplateComparer
 * orders templates by their Path.
 */
using System;
using SelraNia.Common.Types;

namespace SelraNia.Document.Common.Interfaces.Host
{
  public interface IEditAreaTemplate : IPathProperty
  {
    String Caption { get; set; }

    String Language { get; set; }

    bool IsHeaderTemplate { get; set; }
  }
}
