/*
 * Orders items in descending order by calling y.CompareTo(x) through the non-generic IComparable.
 * An item that does not implement IComparable, including null, makes Compare throw
 * ArgumentException.
 */
using System;
using System.Collections.Generic;

namespace SelraNia.Common.Utilities {
	public class ReverseComparer<T> : IComparer<T> {
		#region IComparer Members

		public int Compare(T x, T y) {
			if (!(x is IComparable)) {
				throw new ArgumentException("Parameter must implement IComparable.", "x");
			}
			if (!(y is IComparable)) {
				throw new ArgumentException("Parameter must implement IComparable.", "y");
			}

			return (y as IComparable).CompareTo(x);
		}

		#endregion
	}
}
