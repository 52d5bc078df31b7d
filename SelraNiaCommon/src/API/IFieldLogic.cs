/*
 * Declares field definition operations: fetch by ID, ID array or ID data set, create and edit,
 * access rights per principal, lookup-parent links, public fields and default lookup values.
 */
using System.Collections.Generic;
using SelraNia.Common.Types;
using SelraNia.Common.Entities;
using SelraNia.Common.DataSets;
using SelraNia.Common.ABQL.SimpleSearch;

namespace SelraNia.Common.API
{
	public interface IFieldLogic
	{
		Field GetField(long fieldID);
		List<Field> GetFieldsByIDs(long[] fieldIDs);
		List<Field> GetFields(EntityIDDataSet idDS);
		Field CreateField(CreateFieldStruct fieldDetails);
		Field SetFieldDetails(long fieldID, FieldDetails details);
		/// <summary>
		/// Takes principal IDs and access rights as two separate arrays.
		/// </summary>
		Field SetAccessRightMulti(long fieldID, long[] principalIDs, FieldAccessRightsEnum[] accessRights);
		Field RemoveAccessRightMulti(long fieldID, long[] principalIDs);
		EntityIDDataSet GetLookupFieldsByLookupParent(long lookupParentID);
    
    	EntityIDDataSet GetPublicFields();
    	/// <summary>
    	/// Takes lookup IDs and their default flags as two separate arrays.
    	/// </summary>
    	void SetFieldDefaultLookups(long fieldID, long[] lookupIDs, bool[] isDefault);
	}
}
