/*
 * Names the spelling stages that can fail, with Unexpected, value 0, as the default.
 */
namespace SelraNia.Client.UI.Spelling
{
	public enum SpellingError
	{
		Unexpected,
		OpenApplication,
		CloseApplication,
		OpenDocument,
		CloseDocument,
		ImportText,
		ExportText,
		CheckSpelling,
		ModalWindows
	}
}
