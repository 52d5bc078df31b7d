/*
 * Puts file existence checks and whole-file byte reads and writes behind an interface.
 */
namespace SelraNia.Client.UI.Templates.Attachments.Helpers
{
	public interface IFileHelper
	{
		bool Exists(string path);

		byte[] ReadAllBytes(string fileName);

		void WriteAllBytes(string fileName, byte[] bytes);
	}
}
