/*
 * Holds data only, in settable properties with no logic, so every value is whatever the caller
 * assigned.
 */
namespace SelraNia.Common.Entities.Objects
{
    public class ExternalPermission
    {
        public int Type { get; set; }
        public string Name { get; set; }
        public long ID { get; set; }
        public long PrincipalID { get; set; }
        public string PrincipalName { get; set; }
        public int Permission { get; set; }
        public bool IsImported { get; set; }
        public string Error { get; set; }
        public bool IsProcessManager { get; set; }
    }
}
