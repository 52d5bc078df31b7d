/*
 * Finds and describes the first difference between two strings. The constructor keeps the
 * originals and builds copies in which CR, LF and tab are written out as visible two-character
 * escapes. Comparison and description work on these copies, so positions and lengths refer to the
 * escaped text.
 */
using System;
using System.Text;

namespace SelraNia.Common.Utilities {
	public class StringDiff {
		public string String1 { get; private set; }
		public string String2 { get; private set; }
		public string OriginalString1 { get; private set; }
		public string OriginalString2 { get; private set; }

		public StringDiff(string string1, string string2) {
			if (string1 == null) {
				throw new ArgumentNullException("string1");
			}
			if (string2 == null) {
				throw new ArgumentNullException("string2");
			}

			String1 = OriginalString1 = string1;
			String2 = OriginalString2 = string2;

			String1 = ReplaceSpecialChars(String1);
			String2 = ReplaceSpecialChars(String2);
		}

		private static string ReplaceSpecialChars(string s) {
			// Each control character becomes two characters, so "a\tb" becomes four characters
			// long.
			return s.Replace("\r\n", @"\r\n").Replace("\n", @"\n").Replace("\r", @"\r").Replace("\t", @"\t");
		}

		public int GetFirstDiffPosition() {
			char[] chars1 = String1.ToCharArray();
			char[] chars2 = String2.ToCharArray();

			// Returns the first mismatching index, the shorter length when one string is a prefix
			// of the other, or -1 when both are equal. "abc" against "abd" gives 2, and "ab"
			// against "abc" also gives 2.
			for (int i = 0; i < chars1.Length; i++) {
				if (i > chars2.Length - 1) {
					// String 1 is longer than String 2 and the result thus far is correct since they are equal up until the last character in String2.
					return i;
				}
				if (!chars1[i].Equals(chars2[i])) {
					return i;
				}
			}

			if (chars2.Length > chars1.Length) {
				// Case where String2 is longer than String1
				return chars1.Length;
			}
			return -1;
		}

		/// <summary>
		/// Shows a window of up to areaSize characters on each side of pos, cut to each string's
		/// bounds, with "..." marking cut text. For pos 10 and areaSize 4, the window covers
		/// indexes 6 to 13, and the caret line has 10 - 6 + 3 = 7 tildes so the caret sits under
		/// the differing character after the "..." prefix.
		/// </summary>
		public string DescribeFirstDifference(int areaSize, out int pos) {
			StringBuilder sb = new StringBuilder();
			pos = GetFirstDiffPosition();
			if (pos == -1) {
				sb.AppendFormat("String1 equals String2 ({0} chars)", String1.Length);
			} else {
				sb.AppendLine("String1 differs from String2 at position " + pos.ToString());

				string presuffix = "...";
				string postsuffix1 = "...";
				string postsuffix2 = "...";

				// Handle boundries in the range
				int calcStartArea = (pos - areaSize);
				if (calcStartArea < 0) {
					presuffix = string.Empty;
					calcStartArea = 0;
				}
				int calcEndArea1 = calcStartArea + areaSize * 2;
				if (calcEndArea1 > String1.Length) {
					postsuffix1 = string.Empty;
					calcEndArea1 = String1.Length;
				}
				int rangelength1 = (calcEndArea1 - calcStartArea);

				// Second string can have different length, similar calculation done as above
				int calcEndArea2 = calcStartArea + areaSize * 2;
				if (calcEndArea2 > String2.Length) {
					postsuffix2 = string.Empty;
					calcEndArea2 = String2.Length;
				}
				int rangelength2 = (calcEndArea2 - calcStartArea);

				sb.AppendLine((presuffix + String1.Substring(calcStartArea, rangelength1) + postsuffix1));
				sb.AppendLine((presuffix + String2.Substring(calcStartArea, rangelength2) + postsuffix2));

				sb.AppendLine(new string('~', (pos - calcStartArea + presuffix.Length)) + "^");
			}
			return sb.ToString();
		}
	}
}
