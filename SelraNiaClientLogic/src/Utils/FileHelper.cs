using System.IO;
using SelraNia.Client.Common.Interfaces;

namespace SelraNia.Client.Logic.Utils
{
    /// <summary>
    /// This class helps to deal with file methods that can't be tested.
    /// </summary>
    public class FileHelper : IFileHelper
    {
        public bool Exists(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// Returns all bytes of a certain file.
        /// </summary>
        /// <param name="fileName">File to be read.</param>
        /// <returns></returns>
        public byte[] ReadAllBytes(string fileName)
        {
            return File.ReadAllBytes(fileName);
        }

        /// <summary>
        /// Creates a file with given bytes. If the file exists it will be deleted and recreated.
        /// If the process can't delete the file, the process will fault.
        /// 
        /// </summary>
        /// <param name="fileName">File to be written.</param>
        /// <param name="bytes">File's bytes</param>
        public void WriteAllBytes(string fileName, byte[] bytes)
        {
            // A read-only file cannot be deleted, so its attributes are reset first; any remaining
            // failure is thrown to the caller.
            if (File.Exists(fileName))
            {
                File.SetAttributes(fileName, FileAttributes.Normal);
                File.Delete(fileName);
            }
            // Writing after the delete gives a new file rather than one that keeps its old
            // attributes.
            File.WriteAllBytes(fileName, bytes);

        }

        public void SetAttribute(string fileName, FileAttributes fileAttribute)
        {
            File.SetAttributes(fileName, fileAttribute);
        }
    }
}
