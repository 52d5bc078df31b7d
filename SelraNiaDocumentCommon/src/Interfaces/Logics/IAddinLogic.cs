/*
 * Add-in lifecycle: loads and unloads against a host application and reports the resulting load
 * status.
 */
using SelraNia.Document.Common.Enums;
using SelraNia.Document.Common.Interfaces.Host;

namespace SelraNia.Document.Common.Interfaces.Logics
{
  public interface IAddinLogic
  {
    IHostExtender HostApplication { get; set; }
    AddInLoadStatus LoadStatus { get; }
    void Load();
    void Unload();
  }
}
