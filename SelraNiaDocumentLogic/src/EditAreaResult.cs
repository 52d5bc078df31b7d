/*
 * Carries a render outcome; FormatValid starts true, and a render that finds an invalid format
 * clears it.
 */
namespace SelraNia.Document.Logic
{
	public class EditAreaResult
	{
		public bool FormatValid = true;
	}
}
