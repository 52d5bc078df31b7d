/*
 * Names two document-creation operations: action and quick creation.
 */
using System;
using SelraNia.Common.Types;

namespace SelraNia.Client.Common.Roles
{
	[Serializable]
	public enum RoleUnAuthorizedOperation
	{
		ActionDocCreation,
		QuickDocCreation
	}

}
