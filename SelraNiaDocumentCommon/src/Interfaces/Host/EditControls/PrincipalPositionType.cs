/*
 * Values start at 1, so a default-initialized field (0) matches no named option.
 */
namespace SelraNia.Document.Common.Interfaces.Host.EditControls
{
  public enum PrincipalPositionType
  {
    None = 1,
    Vertical = 1 << 1,
    Horizontal = 3,
  }
}
