/*
 * Implements IFileHelper by passing each call straight to the matching System.IO.File method.
 */
namespace SelraNia.Client.UI.Templates.Attachments.Helpers
{
	using System;
	using System.IO;

	public class FileHelper : IFileHelper
	{
		public Boolean Exists(string path)
		{
			return File.Exists(path);
		}

		public Byte[] ReadAllBytes(string fileName)
		{
			return File.ReadAllBytes(fileName);
		}

		public void WriteAllBytes(string fileName, Byte[] bytes)
		{
			File.WriteAllBytes(fileName, bytes);
		}
	}
}
