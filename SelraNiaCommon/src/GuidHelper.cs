/*
 * Produces unique reference strings from a new or a given GUID in the "N" format, which is 32
 * lowercase hex digits with no hyphens or braces.
 */
using System;

namespace SelraNia.Common
{
	public sealed class GuidHelper
	{
		const string referenceFormat = "N";

		/// <summary>
		/// Creates new unique reference.
		/// </summary>
		/// <returns></returns>
		public static string CreateReference()
		{
			return CreateReference(Guid.NewGuid());
		}

		/// <summary>
		/// Uses the input guid and creates the unique reference.
		/// </summary>
		/// <param name="guid">The gyuid to be converted.</param>
		/// <returns>The unique reference created from the input guid.</returns>
		public static string CreateReference(Guid guid)
		{
			return guid.ToString(referenceFormat);
		}
	}
}
