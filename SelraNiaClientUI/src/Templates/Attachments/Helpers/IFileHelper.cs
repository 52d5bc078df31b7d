namespace SelraNia.Client.UI.Templates.Attachments.Helpers
{
	using System;

	/// <summary>
	/// Defines methods to manipulate files.
	/// </summary>
	public interface IFileHelper
	{
		/// <summary>
		/// Determines whether the specified file exists.
		/// </summary>
		/// <param name="path">The file to check.</param>
		/// <returns>true if the file exists; false otherwise.</returns>
		bool Exists(string path);

		/// <summary>
		/// Creates a new file, writes the contents to the file, and then closes the file.
		/// If the target file already exists, it is overwritten. 
		/// </summary>
		/// <param name="fileName">The file to write to.</param>
		/// <param name="bytes">The bytes to write to the file. </param>
		void WriteAllBytes(string fileName, Byte[] bytes);

		/// <summary> 
		/// Opens a binary file, reads the contents of the file into a byte array, 
		/// and then closes the file. 
		/// </summary> 
		/// <param name="fileName">The file to open for reading.</param> 
		/// <returns>Bytes from file.</returns> 
		byte[] ReadAllBytes(string fileName);
	}
}
