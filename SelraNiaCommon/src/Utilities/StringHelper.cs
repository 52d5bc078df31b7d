/*
 * Treats a delimiter-separated string as a list of items: merging two lists, removing an item, and
 * testing membership. All of these split through Split, which drops empty entries, so "a,,b" holds
 * two items.
 */
using System.Collections.Generic;

namespace SelraNia.Common.Utilities {
	public class StringHelper {
		public static string ConcateArray(string str1, string str2, string delimiter) {
			return ConcateArray(str1, str2, delimiter, false);
		}

		/// <summary>
		/// Duplicates are checked against everything gathered so far, including items of str1
		/// itself. With "," as the delimiter, "a,b" and "b,c" give "a,b,c", or "a,b,b,c" when
		/// duplicates are allowed.
		/// </summary>
		public static string ConcateArray(string str1, string str2, string delimiter, bool allowDuplicates) {
			var list = new List<string>();
			SplitToList(str1, delimiter, allowDuplicates, list);
			SplitToList(str2, delimiter, allowDuplicates, list);
			return string.Join(delimiter, list.ToArray());
		}

		public static string RemoveFromArray(string array, string item, string delimiter) {
			var list = new List<string>();
			foreach (string s in Split(array, delimiter)) {
				// Every occurrence is removed, and the comparison is ordinal and case-sensitive.
				if (s != item) {
					list.Add(s);
				}
			}
			return string.Join(delimiter, list.ToArray());
		}

		public static bool ArrayContains(string array, string item, string delimiter) {
			foreach (string s in Split(array, delimiter)) {
				if (s == item) {
					return true;
				}
			}
			return false;
		}

		private static void SplitToList(string source, string delimiter, bool allowDuplicates, List<string> items) {
			foreach (string item in Split(source, delimiter)) {
				if (allowDuplicates || !items.Contains(item)) {
					items.Add(item);
				}
			}
		}

		private static string[] Split(string array, string delimiter) {
			return array.Split(new[] { delimiter }, System.StringSplitOptions.RemoveEmptyEntries);
		}

		public static bool IsNullOrEmpty(string s) {
			// Unlike string.IsNullOrEmpty, a string of only whitespace also counts as empty.
			return s == null || s.Trim().Length == 0;
		}
	}
}
