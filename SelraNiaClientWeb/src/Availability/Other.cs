/*
 * Defines two enumerations, Scope and LogType, whose members take implicit values counting up from
 * zero.
 */
namespace SelraNia.Client.Web.Availability
{
    using System.Resources;

    /// <summary>
    /// The Scope enumeration.
    /// </summary>
    public enum Scope 
    {
        User,
        Terminal,
        System
    }

    public enum LogType 
    {
        Info,
        Debug

    }	
}
