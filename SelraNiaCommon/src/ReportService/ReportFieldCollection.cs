/*
 * Stores ReportField objects in insertion order and finds them by position, by ID or by exact
 * name. Lookups scan the whole list and return the first match, so with duplicate IDs or names the
 * earliest entry wins, and missing entries give null rather than an exception.
 */
using System;
using System.Collections;

namespace SelraNia.Common.ReportService
{

	/// <summary>
	/// A collection that stores ReportField objects.
	/// </summary>
	public class ReportFieldCollection : CollectionBase
	{

		/// <summary>
		/// Retrieves the ReportField at the specified index.
		/// </summary>
		/// <param name="index">Zero-based index of the ReportField to retrieve.</param>
		/// <returns>ReportField</returns>
		public ReportField Item( int index )
		{
			// An index outside 0..Count-1, or any index on an empty collection, returns null
			// instead of throwing.
			if( !IsIndexInRange( index ) )
				return null;

			return (ReportField)List[index];
		}

        public void Add( ReportField field )
        {
            List.Add(field);
        }

		public void Remove( int index )
		{
			// An invalid index is ignored silently.
			if( IsIndexInRange( index ) )
				List.RemoveAt( index );
		}

        public Boolean Exists(Int64 fieldID)
        {
            return GetField(fieldID) != null;
        }

        public Boolean Exists(String fieldName)
        {
            return GetField(fieldName) != null;
        }

        public ReportField GetField(Int64 ID)
        {
            foreach (ReportField rfd in this.List)
            {
                if (rfd.ID == ID)
                    return rfd;
            }
            return null;
        }

        public ReportField GetField(String name)
        {
            foreach (ReportField rfd in this.List)
            {
                // CompareTo makes the match case-sensitive and culture-aware.
                if (rfd.Name.CompareTo(name) == 0)
                    return rfd;
            }
            return null;
        }

        public String GetCaption(Int64 fieldID)
        {
            ReportField rfd = GetField(fieldID);
            // Returns null both when no field matches and when the matching field has no caption.
            return rfd != null ?  rfd.Caption : null;
        }

        public String GetCaption(String fieldName)
        {
            ReportField rfd = GetField(fieldName);
            return rfd != null ? rfd.Caption : null;
        }

        private Boolean IsIndexInRange(int index)
        {
            return Count > 0 && index >= 0 && index < Count;
        }

	}

}
