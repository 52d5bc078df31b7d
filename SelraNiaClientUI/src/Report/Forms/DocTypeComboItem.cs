/*
 * Wraps a DocTypeEnum for display in a combo, with ToString giving its localized caption.
 */
using SelraNia.Common.Types;

namespace SelraNia.Client.UI.Report.Forms
{
	internal class DocTypeComboItem
	{
		public readonly DocTypeEnum DocType;

		public DocTypeComboItem() : this(DocTypeEnum.Any) { }

		public DocTypeComboItem(DocTypeEnum docType)
		{
			DocType = docType;
		}

		public override string ToString()
		{
			string returnValue = string.Empty;
			// ActionMail takes its caption from Captions; any other type looks up the string named
			// after its enum value.
			if (DocType == DocTypeEnum.ActionMail)
			{
				returnValue = SelraNia.Shared.Resources.Captions.ActionMail;
			}
			else
			{
				returnValue = SelraNia.Shared.Resources.Enums.DocTypeEnum.ResourceManager.GetString(DocType.ToString());
			}
			return returnValue;
		}
	}
}
