/*
 * Contract for objects that can restore themselves through Recover.
 */
namespace SelraNia.Document.Common.Interfaces
{
  public interface IRecoverable
  {
    void Recover();
  }
}
