/*
 * Ties a field ID to its set of lookup IDs.
 */
using SelraNia.Common.DataSets;

namespace SelraNia.Common.Types
{
	public struct FieldLookupRelation
	{
		public long FieldID;
		public EntityIDDataSet LookupIDs;
		
		public FieldLookupRelation(long fieldID, EntityIDDataSet lookupIDs)
		{
			this.FieldID = fieldID;
			this.LookupIDs = lookupIDs;
		}

		/// <summary>
		/// Merges each relation's LookupIDs into one new set, in array order; an empty array
		/// returns an empty set.
		/// </summary>
		public static EntityIDDataSet GetCombinedIDs(FieldLookupRelation[] relations)
		{
			EntityIDDataSet lookupIDs = new EntityIDDataSet();
			for(int i = 0; i < relations.Length; i++)
			{
				lookupIDs.Merge(relations[i].LookupIDs);
			}
			return lookupIDs;
		}
		
	}
}
