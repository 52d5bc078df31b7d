using System.IO;
using SelraNia.Client.Common.Interfaces;

namespace SelraNia.Client.Logic.Utils
{
    /// <summary>
    /// This class helps to deal with directory methods that can't be tested.
    /// </summary>
    public class DirectoryHelper : IDirectoryHelper
    {
        /// <summary>
        /// Return an array of absolute pathes s.a paths of all the files in the pointed directory.
        /// </summary>
        /// <param name="directoryPath" type="string"></param>
        /// <returns>string[]</returns>
        public string[] GetFiles(string directoryPath)
        {
            // Returns full paths of the files directly in the folder, without subfolders.
            return Directory.GetFiles(directoryPath);
        }

        /// <summary>
        /// Return an array of absolute pathes s.a paths of all the files in the pointed directory that the path matches to the pattern passed.
        /// </summary>
        /// <param name="directoryPath" type="string"></param>
        /// <returns>string[]</returns>
        public string[] GetFiles(string directoryPath, string searchPattern)
        {
            // The pattern uses file system wildcards such as "*.docx", not regular expressions.
            return Directory.GetFiles(directoryPath, searchPattern);
        }
    }
}
