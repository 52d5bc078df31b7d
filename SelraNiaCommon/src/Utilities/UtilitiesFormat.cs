using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using SelraNia.Common.DataSets;

namespace SelraNia.Common.Utilities
{
	public class UtilitiesFormat
	{
		private const	string acceptedChars		= "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ_-@.";
    	private const	string acceptedInitChars	= "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
		private const	char	firstDigit			= '0';
		private const	char	lastDigit			= '9';

        #region Public Methods

        //----------------------------------------

        /// <summary>
		/// Converts any string array into a comma separated string.
		/// </summary>
		/// <param name="ar">Array to be converted into string
		/// </param>
		/// <returns>
		/// Comma separated string of the array
		/// </returns>
		public static string ArrayToString	(string[] ar) 
		{
			return ArrayToString(ar, ',');
		}
		
		//----------------------------------------
		
		/// <summary>
		/// Converts any string array into a delimeter separated string.
		/// </summary>
		/// <param name="ar">Array to be converted into string
		/// </param>
		/// <param name="seperator">
		/// delimeter used to separate elements in string
		/// </param>
		/// <returns>
		/// delimeter separated string of the array
		/// </returns>
		public static string ArrayToString	(string[] ar, char seperator) 
		{
			string tmp = "";

			if (ar == null || ar.Length == 0)
			{
				return tmp;
			}

			for (int i = 0; i < ar.Length; i ++)
			{
				tmp = tmp + ar[i] + seperator;
			}

			// Removes the one trailing separator, so {"a","b"} with ',' gives "a,b". A separator
			// inside an element is not escaped.
			return tmp.Substring(0, tmp.Length - 1);		
		}

		//----------------------------------------
		
		/// <summary>
		/// Converts an array of long into a comma separated string.
		/// </summary>
		/// <param name="ar">
		/// Array to be converted into string
		/// </param>
		/// <returns>
		/// Comma separated string of the array
		/// </returns>
		public static string ArrayToString	(long[] ar) 
		{
			if(ar == null || ar.Length == 0)
				return string.Empty;

			// A length of 0 means no limit, so ArrayToStrings returns a single string and its
			// first element is the full result, for example {1,2,3} gives "1,2,3".
			IEnumerable strings = ArrayToStrings(ar, 0);
			foreach(object objString in strings)
				return objString.ToString();
			return "";
		}

		//----------------------------------------
		
		/// <summary>
		/// Returns a collection of strings. Each string is of the provided length. The last one
		/// may be less than the desired length. This method can be used to make queries that return inderminate sized
		/// results, to lengths that are sensible.
		/// </summary>
		public static IEnumerable ArrayToStrings(long[] ar, int length)
		{
			// length counts characters including commas, and 0 means no limit. For example
			// {12,34,56} with length 5 gives "12,34" and "56".
			ArrayList results = new ArrayList();

			string builder = "";
			int i=0;

			while(true) // results >= 1
			{
				for(int j=i;j<ar.Length;j++) // This is the current string.
				{
					if(length != 0 && builder.Length + ar[j].ToString().Length > length)
						break;
	            
					builder += ar[j] + ",";
					// i holds the index of the last element added, so the next chunk starts just
					// after it.
					i=j;
				}

				results.Add(builder.Substring(0, builder.Length - 1));
				builder="";

				if(i+1==ar.Length) // We're done.
					break;

				i++;
			}

			return results;
		}

		//----------------------------------------
		
		/// <summary>
		/// Returns whether or not a provided array constains a given 
		/// value.
		/// </summary>
		/// <param name="array">
		/// A long[] array to search in.
		/// </param>
		/// <param name="id">
		/// Id to search for.
		/// </param>
		public static bool ArrayContains(long[] array, long id)
		{
			// The loop stops at the first match. A null array throws NullReferenceException.
			bool result = false;

			for(int i=0;i<array.Length && !result;i++)
				result = (array[i] == id);
			
			return result;
		}

		//----------------------------------------
		
		/// <summary>
		/// Converts a comma separated string to array of type long
		/// </summary>
		/// <param name="str">To be converted comma separated string</param>
		/// <returns>Long array</returns>
		public static long[] CommaSeperatedLongsToArray(string str)
		{
			if(str == null || str.Length == 0)
			{
				return new long[0];
			}
			else
			{
				string[] list	= str.Split(new char[] {','});
				long[]   ret	= new long[list.Length];
				for(int i = 0; i < list.Length; i++)
				{
					// long.Parse accepts whitespace around a number, but an empty piece, such as
					// one left by a trailing comma, throws FormatException.
					ret[i] = long.Parse(list[i]);
				}
				return ret;
			}
		}

		//----------------------------------------
		
		[Obsolete("FormatID currently not used.", true)]
		public static string FormatID(long id)
		{
			return string.Format("{0}-{1}", ExtractServerID(id), ExtractLocalID(id));
		}

		//----------------------------------------

		public static long[] ConvertEntityIDDSToLong(EntityIDDataSet ids)
		{
			long[] ret;

			if(ids == null || ids.Tables[0].Rows.Count == 0)
			{
				ret = new long[0];
			}
			else
			{
				ArrayList arr = new ArrayList();
				for(int i = 0; i < ids.Tables[0].Rows.Count; i++)
				{
					// The first column of the first table must hold long values; DBNull or any
					// other type fails this cast.
					arr.Add((long)ids.Tables[0].Rows[i][0]);
				}
				ret = new long[arr.Count];
				arr.CopyTo(ret);
			}

			return ret;
		}

		//----------------------------------------
		
		/// <summary>
		/// This method decodes the server part of the given global
		/// ID
		/// </summary>
		[Obsolete("ExtractServerID currently not used.", true)]
		public static long ExtractServerID(long id)
		{
			// Takes the upper 32 bits, so 0x0000000500000007 gives 5 here and 7 from
			// ExtractLocalID.
			return (id >> 32) & 0xFFFFFFFF;
		}

		/// <summary>
		/// This method decodes the local part of the given global
		/// ID
		/// </summary>
		[Obsolete("ExtractLocalID currently not used.", true)]
		public static long ExtractLocalID(long id)
		{
			return id & 0xFFFFFFFF;
		}

		//----------------------------------------
		
		/// <summary>
		/// Convert bytes to hex string
		/// </summary>
		/// <param name="bytes">
		/// Byte array
		/// </param>
		/// <returns>
		/// String of lower case hex values, two characters per byte
		/// </returns>
		public static string BytesToHex(byte[] bytes)
		{
			StringBuilder builder = new StringBuilder();
			foreach(byte b in bytes)
			{
			    // For example {0x0A, 0xFF} gives "0aff". A null array throws.
			    builder.AppendFormat("{0:x2}", b);
			}

			return builder.ToString();
		}

		//----------------------------------------
		
		/// <summary>
		/// Convert the given Hex string to byte array
		/// </summary>
		/// <param name="hex">
		/// String of hex value (e.g. F3FF)
		/// </param>
		/// <returns>
		/// byte array of the requested hex
		/// </returns>
		public static byte[] HexToBytes(string hex)
		{
			if(hex == null)
			{
				return new byte[0];
			}
			if ((hex.Length % 2) != 0)
			{
				throw new Exception("Length of hexadecimal string must be even. Hex was " + hex);
			}

			byte[] bytes = new byte[hex.Length / 2];
			for (int i = 0; i < bytes.Length ; i++)
			{
				// Each pair is parsed as hex in either case, so "F3ff" gives {0xF3, 0xFF}. A
				// non-hex pair throws FormatException.
				bytes[i] = Byte.Parse( hex.Substring(i*2, 2), NumberStyles.HexNumber);
			}
			return bytes;
		}

		//----------------------------------------
		
		/// <summary>
		/// convert the value to valid NULL value to be stored in the DB
		/// </summary>
		/// <param name="fieldValue">
		/// field value
		/// </param>
		/// <returns>
		/// fieldValue or DBNull 
		/// </returns>
		public static object NullFieldToDB(object fieldValue)
		{
			if (fieldValue == null)
			{
				return System.DBNull.Value ;
			}
			else
			{
				return fieldValue;
			}
		}

		//----------------------------------------
		
		/// <summary>
		/// Converts y or n value present in locale to true or false
		/// </summary>
		/// <param name="value">
		/// y or n value object obtained from locale
		/// </param>
		/// <returns>
		/// true if y, false otherwise
		/// </returns>
		public static bool GetYNValue(object value)
		{
			if(value is bool)
			{
				return (bool)value;
			}
			// Anything that is not a bool is trimmed and upper-cased, so "y" and " Y " are both
			// true. A null value throws NullReferenceException.
			value = value.ToString().Trim().ToUpper();
			return "Y".Equals(value);
		}

		//----------------------------------------
		
		/// <summary>
		/// Converts the string into a value appropriate to use it within 
		/// a HTML page.
		/// Replaces: &amp;,&lt;,&gt;,/r,/r/n,/n with their HTML equivalents.
		/// </summary>
		/// <param name="s">
		/// String for which the &amp;,&lt;,&gt; have to be converted to their 
		/// html equivalents.
		/// </param>
		/// <returns>
		/// Converted String
		/// </returns>
		public static string ToHTML(string s)
		{
			if(s == null || s.Length == 0)
			{
				return "";
			}
			
			// The ampersand is replaced first so the "&" added by the next two replacements is not
			// escaped again.
			s = s.Replace("&", "&amp");
			s = s.Replace("<", "&lt");
			s = s.Replace(">", "&gt");

			// CRLF must be replaced before the single characters, so a pair becomes one <BR>
			// rather than two.
			s = s.Replace("\r\n", "<BR>"); // Convert CR/LF characters into <br>  
			s = s.Replace("\r", "<BR>");   // Convert lone CR characters into <br>
			s = s.Replace("\n", "<BR>");   // Convert lone LF characters into <br> 
			
			return s;
		}

		//----------------------------------------
		
		/// <summary>
		/// Replaces tags in the string with their corresponding values
		/// given in a hashtable.
		/// </summary>
		/// <param name="stringToReplace">
		/// The string in which tags with format {tag} need to be replaced.
		/// </param>
		/// <param name="hashReplacements">
		/// The hashtable containing the tags and their corresponding replacement values.
		/// </param>
		/// <returns>
		/// String after replacing tags as specified by the hashtable.
		/// </returns>
		public static string replacePlaceHolders(string stringToReplace, Hashtable hashReplacements)
		{
			//we want to do a kind of character loop on the stringToReplace
			if (stringToReplace == null) return null;
			int stringLength = stringToReplace.Length;
			StringBuilder builder = new StringBuilder(stringLength);
			int tagBeginningPos = -1;
			int tagEndPos = -1;

			for (int pos = 0; pos < stringLength; pos ++)
			{
				string currentChar = stringToReplace.Substring(pos, 1);
				// Keys include the braces, so "A{n}B" with "{n}" mapped to "5" gives "A5B". The
				// last "{" before a "}" starts the tag, so in "{a{b}" only "{b}" is looked up and
				// "{a" is kept as text. A "}" with no open "{" after the previous tag is copied
				// unchanged.
				if (currentChar == "{")
				{
					//we've found a tag begining
					tagBeginningPos = pos;
				}
				else if (currentChar == "}" && tagBeginningPos > tagEndPos)
				{
					//we've found a tag ending

					//actually the end pos of the previous tag and the text between
					//that and the start of this tag are the before tag
					string beforeTag = stringToReplace.Substring(tagEndPos + 1, tagBeginningPos - tagEndPos - 1);
					tagEndPos = pos;
					builder.Append(beforeTag);

					//we've got a {tag}
					string actualTag = stringToReplace.Substring(tagBeginningPos, tagEndPos - tagBeginningPos + 1);
					// Replacement values must be strings or null; any other type throws
					// InvalidCastException.
					string replacement = (String) hashReplacements[actualTag];
                    
					//if we find the replacement, add it
					//else check if it's on the hashtable but has a null value
					//else leave the original text
					if (replacement != null)
						builder.Append(replacement);
					else
						builder.Append(hashReplacements.Contains(actualTag) ? "" : actualTag);
				}
			}
			//copy the remaining string in
			builder.Append(stringToReplace.Substring(tagEndPos + 1));
			return builder.ToString();
		}

		//----------------------------------------
		
		/// <summary>
		/// Escapes a string based on JavaScript escape() method rather than .NET's HttpUtility.UrlEncode().
		/// </summary>
		/// <param name="s">String to be escaped</param>
		/// <returns>JavaScript-escaped string</returns>
		/// 
		public static string Escape(string s)
		{
			// s must not be null. A character that is not an ASCII letter or digit becomes %XX up
			// to 0x7F and %uXXXX above that, so a space gives "%20" and 'é' gives "%u00E9".
			StringBuilder sb = new StringBuilder(s.Length * 4);

			// Only alphanumerics [0-9],[a-Z] are unchanged.
			foreach(char c in s.ToCharArray())
			{
				if ((((int)(c) >= (int)('0')) & ((int)(c) <= (int)('9'))) || (((int)(c) >= (int)('A')) && ((int)(c) <= (int)('Z'))) || (((int)(c) >= (int)('a')) & ((int)(c) <= (int)('z'))))
				{
					sb.Append(c);

				}
				else
				{
					// we need to escape this character.
					sb.Append("%");

					if ((int)(c) <= 0x7f)
						sb.Append(getHex((int)(c), 2));
					else
					{
						sb.Append("u");
						sb.Append(getHex((int)(c), 4));
					}
				}
			}

			return sb.ToString();
		}

		//----------------------------------------

		/// <summary>
		/// returns the hex version (in appropriate case) of the number given with the given minimum result width.
		/// </summary>
		/// <param name="number">The number to be converted to hex.</param>
		/// <param name="width">The minimum expected width of the resulting string.</param>
		/// <returns>a string representing the input number.</returns>
		/// <remarks>
		/// This method is used to facilitate the representation of hex characters in
		/// the right format. If the given number is shorter in width, it is prefixed
		/// by zeros to make it the desired width.
		/// </remarks>
		private static	string getHex(int number, int width)
		{
			// The result is upper case and left-padded with zeros but never truncated, so (10, 2)
			// gives "0A".
			StringBuilder sb = new StringBuilder(width);
			string s = number.ToString("x");
			
			sb.Append(s.ToUpper());
			while (sb.Length < width)
				sb.Insert(0, '0');
			return sb.ToString();
		}

		//----------------------------------------
		
		/// <summary>
		/// returns the date pattern e.g. MM or M or MMM
		/// </summary>
		/// <param name="dateFormat">
		/// date format obtain from locale 
		/// </param>
		/// <returns>
		/// date pattern
		/// </returns>
		public static string GetDatePatternMM(string dateFormat)
		{
			// Longer patterns are checked first because "MM" also contains "M"; for example
			// "dd-MMM-yyyy" gives "MMM". The match is case-sensitive, so minute "m" is not
			// counted, and a format with no M falls back to "MM".
			if(dateFormat.IndexOf("MMM") != -1)
			{
				return "MMM";
			}
			else if(dateFormat.IndexOf("MM") != -1)
			{
				return "MM";
			}
			else if(dateFormat.IndexOf("M") != -1)
			{
				return "M";
			}
			else
			{
				return "MM";
			}

		}

		//----------------------------------------
		
		/// <summary>
		///  returns the date pattern e.g. yy or yyyy
		/// </summary>
		/// <param name="dateFormat">
		/// date format obtain from locale
		/// </param>
		/// <returns>
		/// date pattern
		/// </returns>
		public static string GetDatePatternYY(string dateFormat)
		{
			// The match ignores case, and any format without four y's, including one with no year
			// at all, gives "yy".
			if(dateFormat.ToLower().IndexOf("yyyy") == -1)
			{
				return "yy";
			}
			return "yyyy";
		}

		//----------------------------------------
		
		/// <summary>
		/// Validates the string with the following email validation rules:-
		/// 1. Email address is between 2 and 63 chars long and has exactly one '@';
		/// 2. First char is alphanumeric;
		/// 3. '@' symbol is not the first or last char;
		/// 4. There should be atleast one '.' after the '@';
		/// 5. There should be atleast one char between the last '.' and the end of the string;
		/// 6. All chars are alphanumeric, '_', '-', '@' or '.';
		/// 7. Email address is not all digits.
		/// </summary>
		/// <param name="str">
		/// String to be validated
		/// </param>
		/// <returns>
		/// true if valid else false
		/// </returns>
		public static bool IsInEmailFormat(string str) 
		{
			// Email address is between 2 and 63 chars long and has an '@'. The @ symbol can not be the last char
			if(str == null) 
				return false;
			
			int strLen = str.Length;
			if( strLen < 2 || strLen > 63 )
				return false;

			int at = str.IndexOf('@'), lastdot;
			// at < 1 covers both a missing '@' and one in the first position.
			if(at < 1 || at == (strLen-1) || at != str.LastIndexOf('@'))
				return false;

			//there should be atleast one '.' after the '@' symbol
			lastdot = str.LastIndexOf('.');
			// The last dot has to come after the '@' and must not be the final character.
			if ( (lastdot < at) || (lastdot == (strLen-1)))
				return false;

			//first char has to be alphanumeric
			if ( acceptedInitChars.IndexOf(str[0]) == -1 )
				return false;

			bool alphaNumeric = false;
			char c;
			// Starts at 1 because the first character was already checked against the stricter
			// acceptedInitChars.
			for(int i=1;i<strLen;i++)
			{
				//check if character is a valid one
				if ( acceptedChars.IndexOf(c = str[i]) == -1 )
					return false;
				if ( ! ((c >= firstDigit) && (c <= lastDigit) || (c == '@')))
					alphaNumeric = true;

			}
			return alphaNumeric;
		}
        #endregion

    }
}
