/*
 * Group edits with a DetailsMask of assigned fields; Validate checks the principal details only
 * when their flag is set.
 */
using SelraNia.Common.Utilities;

namespace SelraNia.Common.Types
{
	public struct GroupDetails
	{
		public bool IsWorkSpace;
		public bool CanReceiveDoc;
		public bool CanCreateDoc;
		public UserAccessRightsEnum DefaultAccessRight;
		public PrincipalDetails GroupPrincipalsDetails;

		public GroupDetailsValidFields DetailsMask;
		public void Validate()
		{
			// Uses PrincipalDetails.ValidateEmail as the e-mail rule.
			Validate( PrincipalDetails.ValidateEmail );
		}

		public void Validate(  EmailToValidate emailToValidate )
		{
			if ((this.DetailsMask & GroupDetailsValidFields.PRINCIPAL_DETAILS)!=0)
			{
				this.GroupPrincipalsDetails.Validate( emailToValidate );
			}
		}

		public void SetIfDirty(GroupDetailsValidFields field, object oldVal,object newVal)
		{
			if (!SelraNia.Common.Utilities.Validation.IsEqual(oldVal,newVal) )
				this.Set(field,newVal);
		}
		/// <summary>
		/// Only CanReceiveDoc and CanCreateDoc are assigned. Any other field, e.g.
		/// PRINCIPAL_DETAILS, stores nothing but still sets its mask bit, which turns on the
		/// principal check in Validate.
		/// </summary>
		public void Set(GroupDetailsValidFields field, object value)
		{
			switch (field)
			{
				case GroupDetailsValidFields.CAN_RECEIVE_DOC:
					CanReceiveDoc = (bool)value;
					break;
				case GroupDetailsValidFields.CAN_CREATE_DOC:
					CanCreateDoc = (bool)value;
					break;
				default:
					break;
			}
			this.DetailsMask |= field;
		}
	}
}
