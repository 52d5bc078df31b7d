/*
 * Builds display text for documents: type names, principal names and comma-separated lists of
 * principals, subjects and IDs, reading templates and principals from TemplateCache and
 * PrincipalCache. The Doc overload of GetPrincipalsList filters the doc's access rights by one
 * right and orders the principals by sort index. It can attach a localized status to each
 * principal, then passes the IDs down through the ID and name overloads, which resolve names and
 * join them with ", ". GetNextSortIndex supplies tie-breaking keys so that equal sort indexes
 * never collide in the sorted dictionary.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;

using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Meeting;
using SelraNia.Common.Types;
using SelraNia.Common.Helpers;
using SelraNia.Common.Logging;

using SelraNia.Shared.Resources;

namespace SelraNia.Common
{
	public class DocHelper
	{
		private const string comma = ",";
		private const string prettyComma = ", ";

		/// <summary>
		/// Gets the name of the doc type taking in consideration its template
		/// </summary>
		/// <param name="doc"></param>
		/// <returns></returns>
		public static string GetTypeName(Doc doc)
		{
			string templateName = null;
			// A custom template ID of zero or less, or one the cache does not return, leaves
			// templateName null, so the built-in resource name is used instead.
			if (doc.CustomTemplateID > 0)
			{
				Template template = TemplateCache.GetTemplate(doc.CustomTemplateID);
				if (template != null)
				{
					templateName = template.Name;
				}
			}

			string typeName = GetTypeName(doc.DocType, templateName);
			return typeName;
		}

		/// <summary>
		/// Gets the name of the doc type taking in consideration its template
		/// </summary>
		/// <param name="docType"></param>
		/// <param name="template"></param>
		/// <returns></returns>
		public static string GetTypeName(DocTypeEnum docType, string templateName)
		{
			string result;
			// A non-empty template name always wins. Otherwise the enum member's name is the
			// resource key, and a missing key gives null from ResourceManager.
			if (string.IsNullOrEmpty(templateName))
			{
				result = Shared.Resources.Enums.DocTypeEnum.ResourceManager.GetString(docType.ToString());
			}
			else
			{
				result = templateName;
			}

			return result;
		}

		public static string GetPrincipalName(long principalID)
		{
			string principalName;
			Principal principal = PrincipalCache.GetPrincipal(principalID);
			// Unknown principals still get a readable entry; for example, ID 42 becomes "User
			// #42".
			if (principal == null)
			{
				principalName = string.Format("User #{0}", principalID);
			}
			else
			{
				principalName = principal.PrincipalName;
			}

			return principalName;
		}

		public static string GetPrincipalsList(Doc doc, DocRightsEnum right)
		{
			return GetPrincipalsList(doc, right, false);
		}

		public static string GetPrincipalsList(Doc doc, DocRightsEnum right, bool withStatus)
		{
			// The keys are sort indexes, so enumerating the values yields principal IDs in
			// ascending sort order.
			SortedDictionary<double, long> sortedList = new SortedDictionary<double, long>();
			string result = null;

			foreach (DocRight docRight in doc.DocAccessRights.FilterByRight(right))
			{
				// Generating a unique sort index
				double sortIndex = sortedList.ContainsKey(docRight.SortIndex)
					? GetNextSortIndex(sortedList.Keys, docRight.SortIndex)
					: docRight.SortIndex;
				// A duplicate sort index gets a fractional key just above the original. Ties
				// therefore keep the order in which the rights were enumerated, and Add never
				// meets an existing key.
				sortedList.Add(sortIndex, docRight.PrincipalID);
			}

			// With no matching rights the result stays null rather than an empty string.
			if (sortedList.Count > 0)
			{
				long[] ids = new long[sortedList.Count];
				sortedList.Values.CopyTo(ids, 0);

				string[] statuses = null;
				if (withStatus)
				{
					// Any failure while reading statuses drops all of them, so the list is still
					// produced, just without statuses.
					try
					{
						statuses = new string[ids.Length];
						for (int i = 0; i < ids.Length; i++)
						{
							string statusKey = doc.UserStatus(ids[i]).ToString();
							// A status with no resource string yields null, which formats as "Name
							// ()".
							statuses[i] = Shared.Resources.Enums.StatusEnum.ResourceManager.GetString(statusKey);
						}
					}
					catch (Exception ex)
					{
						Log.GetLog().Error("Failed retreiving principal statuses ", ex);
						statuses = null;
					}
				}

				result = GetPrincipalsList(ids, statuses);
			}

			return result;
		}

		public static string GetPrincipalsList(long[] ids)
		{
			return GetPrincipalsList(ids, null);
		}

		public static string GetPrincipalsList(long[] ids, string[] statuses)
		{
			// When statuses are given they must have at least as many entries as ids, because
			// statuses[i] is read for every ID.
			if (ids == null)
				return null;
			string[] principalNames = new string[ids.Length];
			for (int i = 0; i < ids.Length; i++)
			{
				string principalName = GetPrincipalName(ids[i]);
				if (statuses == null)
				{
					principalNames[i] = principalName;
				}
				else
				{
					principalNames[i] = string.Format("{0} ({1})", principalName, statuses[i]);
				}
			}

			return GetPrincipalsList(principalNames);
		}

		public static string GetPrincipalsList(string[] names)
		{
			return string.Join(prettyComma, names);
		}

		public static double GetNextSortIndex(System.Collections.Generic.ICollection<double> list, int index)
		{
			if (list == null)
			{
				return index;
			}

			// The step is 1/int.MaxValue, about 4.66e-10. Example: if index 3 is taken, the result
			// is 3 + step; if that key is also present, it is 3 + 2·step, and so on while below 4.
			// A null collection returns the index unchanged.
			double increment = 1.0 / int.MaxValue;
			double result = index + increment;
			while (result < (index + 1))
			{
				if (!list.Contains(result))
				{
					break;
				}

				result += increment;
			}

			return result;
		}

		public static string GetDocsList(List<Doc> docs)
		{
			// Null or empty input gives null, not an empty string.
			if (docs == null || docs.Count == 0)
				return null;

			StringBuilder subjects = new StringBuilder();
			string subjText = string.Empty;
			foreach (Doc doc in docs)
			{
				// Each subject passes through ExcelHelper's ReplaceSpecialChars and is appended
				// with a trailing ", ".
				subjText = ExcelHelper.Instance.ReplaceSpecialChars(doc.Subject);
				subjects.Append(subjText).Append(prettyComma);
			}
			// The final separator is cut off, so subjects "A" and "B" give "A, B".
			if (subjects.Length != 0)
				return subjects.ToString(0, subjects.Length - prettyComma.Length);

			return null;
		}

		public static string GetDocIdsList(List<Doc> docs)
		{
			if (docs == null || docs.Count == 0)
				return null;

			StringBuilder sb = new StringBuilder();
			foreach (Doc doc in docs)
			{
				sb.Append(doc.EntityID.ToString()).Append(comma);
			}
			// The trailing comma is trimmed: IDs 7 and 9 give "7,9", with no space, unlike the
			// subject list.
			if (sb.Length != 0)
				return sb.ToString(0, sb.Length - comma.Length);

			return null;
		}

		#region Obsolete info

		/// <summary>
		/// These members only forward to CustomFieldHelper.
		/// </summary>
		[Obsolete]
		public static string FieldValueAsString(DocDataSet dds, long docID, long fieldID, long principalID)
		{
			return CustomFieldHelper.FieldValueAsString(dds, docID, fieldID, principalID);
		}

		public static string TranslateLookupValue(Field fld, long lookupValue)
		{
			return CustomFieldHelper.TranslateLookupValue(fld, lookupValue);
		}

		public static string TranslateMultiLookupValue(Field field, string lookupValuesCSV)
		{
			return CustomFieldHelper.TranslateMultiLookupValue(field, lookupValuesCSV);
		}

		#endregion
	}
}
