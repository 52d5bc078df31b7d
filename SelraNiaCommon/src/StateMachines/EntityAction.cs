/*
 * Represents an action built from an ActionName, whose required document right is kept as a string
 * entry under "UserRight" in the inherited Conditions collection.
 */
using SelraNia.Common.Types;
using SelraNia.Shared.StateMachines;

namespace SelraNia.Common.StateMachines
{
	/// <summary>
	/// An action that can be undertaken on an entity (document?)
	/// </summary>
	public class EntityAction : SimpleAction
	{
		public EntityAction(ActionName name, DocRightsEnum userRight)
			: base(name.ToString())
        {
        	this.UserRight = userRight;
        }

        public DocRightsEnum UserRight
        {
            get
            {
                // Parses the stored enum name back on every read.
                return (DocRightsEnum)System.Enum.Parse(typeof(DocRightsEnum), Conditions["UserRight"]);
            }
            set
            {
                Conditions["UserRight"] = value.ToString();
            }
        }
	}
}
