/*
 * Plain rectangle holding left, top, width and height as integers.
 */
namespace SelraNia.Document.Common.Interfaces.Host.EditControls
{
  public class EditControlLocation
  {
    public int Left, Top, Width, Height;
  }
}
