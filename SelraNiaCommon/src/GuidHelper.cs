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
			string result = CreateReference(Guid.NewGuid());
			return result;
		}

		/// <summary>
		/// Uses the input guid and creates the unique reference.
		/// </summary>
		/// <param name="guid">The gyuid to be converted.</param>
		/// <returns>The unique reference created from the input guid.</returns>
		public static string CreateReference(Guid guid)
		{
			string result = guid.ToString(referenceFormat);
			return result;
		}
	}
}
