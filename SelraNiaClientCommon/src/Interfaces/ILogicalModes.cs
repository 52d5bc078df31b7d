/*
 * Declares a single method that returns a mode's name as a string.
 */
namespace SelraNia.Client.Common.Interfaces
{
    public interface ILogicalModes
    {
        string GetModeName();
    }
}
