namespace SelraNia.Shared.Resources
{
	using System;
	using System.Collections.Generic;
	using System.Resources;

	/// <summary>
	/// Helpers for the strongly typed resource classes
	/// </summary>
	public static class ResourceHelper
	{
		/// <summary>
		/// Translates every member of the enum <typeparamref name="T"/> with the resource of the same name
		/// </summary>
		/// <typeparam name="T">Enum type</typeparam>
		/// <param name="resourceManager">Resource manager of the enum's resource class (Resources.Enums.*)</param>
		/// <returns>The members with their texts, in value order; a member without a resource keeps its name</returns>
		public static Dictionary<T, string> GetEnumTranslations<T>(ResourceManager resourceManager) where T : struct
		{
			if (!typeof(T).IsEnum)
			{
				throw new ArgumentException(typeof(T).FullName + " is not an enum.", "T");
			}

			Dictionary<T, string> translations = new Dictionary<T, string>();
			foreach (T value in Enum.GetValues(typeof(T)))
			{
				if (!translations.ContainsKey(value))
				{
					string name = value.ToString();
					translations.Add(value, resourceManager.GetString(name) ?? name);
				}
			}
			return translations;
		}
	}
}
