/*
 * Looks up localized UI text by a key made from object type, object id and property name, joined
 * with underscores.
 */
using System.Text;

namespace SelraNia.Office.OutlookAddIn.UI.Resx
{
	internal class ResxUtil
	{
		public const string RESOURCE_FORMAT = "{0}_{1}_{2}";

		public const string PROPERTY_LABEL = "Label";
		public const string PROPERTY_DD_LABEL = "DDLabel";
		public const string PROPERTY_TITLE = "Title";
		public const string PROPERTY_DESCRIPTION = "Desc";
		public const string PROPERTY_SCREENTIP = "ScreenTip";
		public const string PROPERTY_SUPERTIP = "SuperTip";

		public static string GetResource(string objectType, string objectId, string propertyName)
		{
			// For example, type Button, id Send and property Label give the key Button_Send_Label.
			string resName = string.Format(RESOURCE_FORMAT, objectType, objectId, propertyName);
			return UIResx.ResourceManager.GetString(resName);
		}
	}
}
