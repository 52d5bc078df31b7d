/*
 * Wraps file existence checks, whole-file byte reads and writes, and attribute setting.
 */
using System.IO;

namespace SelraNia.Client.Common.Interfaces
{
    public interface IFileHelper
    {
        bool Exists(string path);
        byte[] ReadAllBytes(string fileName);
        void WriteAllBytes(string fileName, byte[] bytes);
        void SetAttribute(string fileName, FileAttributes attribute);
    }
}
