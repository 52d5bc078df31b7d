/*
 * Record of an external user with its import state and an error text.
 */
namespace SelraNia.Common.Entities.Objects
{    
    public class ExternalUser
    {
        public long PrincipalID {get; set; }

        public string Name {get; set; }

        public string Email {get; set; }

        public bool IsImported { get; set; }

        public string Error { get; set; }
    }
}
