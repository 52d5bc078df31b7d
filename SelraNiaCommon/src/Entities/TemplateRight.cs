/*
 * Wraps one template-right row. Both getters look up their column by name on each call and throw
 * on DBNull.
 */
using SelraNia.Common.Types;
using System.Data;

namespace SelraNia.Common.Entities
{
    public class TemplateRight
    {
        private DataRow row;

        public TemplateRight(DataRow row)
        {
            this.row = row;
        }

        public long PrincipalID
        {
            get { return (long)row["PrincipalID"]; }
        }

		public TemplateAccessRightsEnum AccessRight
        {
            get { return (TemplateAccessRightsEnum)row["AccessRight"]; }
        }
    }
}
