/*
 * Discovers edit area template files on disk. A root folder and its direct subfolders are scanned
 * for .doc and .docx files, and each becomes an EditAreaTemplate whose caption comes from the file
 * name and whose language label comes from the folder it sits in. Files matching the none marker
 * are left out. The template text itself is read later, on demand, from the stored path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelraNia.Document.Common.Interfaces.Host;

namespace SelraNia.Document.Office.Word.V2007.Helpers
{
    /// <summary>
    /// Contains helper functions for EditAreaTemplate and related classes
    /// </summary>
    internal static class EditAreaTemplateHelper
    {
        private const string NoneFormatFileName = "None.doc";
        private const string EXTENSION_DOC = ".doc";
        private const string EXTENSION_DOCX = ".docx";

        /// <summary>
        /// Compared against lowercased extensions, so entries here must stay lowercase.
        /// </summary>
        private static string[] DocExtensions = new string[] { EXTENSION_DOC, EXTENSION_DOCX };

        public static string GetEditAreaTemplateXml(IEditAreaTemplate editAreaTemplate)
        {
            return File.ReadAllText(editAreaTemplate.Path);
        }

        public static List<IEditAreaTemplate> GetTemplates(string directoryPath, bool isHeaderTEmplateFolder)
        {
            // A missing folder gives an empty list rather than an error.
            if (!Directory.Exists(directoryPath))
            {
                return new List<IEditAreaTemplate>();
            }

            List<IEditAreaTemplate> result = new List<IEditAreaTemplate>();
            List<string> directories = new List<string>();

            string currentDirectory;
            string currentFileExtension;
            string currentTemplateFilePath;
            string[] currentDirectoryFilesPath;

            directories.Add(directoryPath);
            // Only the first level of subfolders is scanned; deeper folders are ignored.
            string[] subDirs = Directory.GetDirectories(directoryPath);
            
            if (subDirs != null)
            {
                directories.AddRange(subDirs);
            }
            

            foreach (string currentWalkDir in directories)
            {
                currentDirectoryFilesPath = Directory.GetFiles(currentWalkDir);

                currentDirectory = GetLanguageFromPath(currentWalkDir, directoryPath);

                foreach (string file in currentDirectoryFilesPath)
                {
                    // The none check is a case-insensitive substring test on the full path, so it
                    // also skips names such as None.docx or MyNone.doc.
                    if (IsNoneFormat(file))
                    {
                        continue;
                    }
                    FileInfo fileInfo = new FileInfo(file);

                    // Lowercased so that .DOC and .Docx are accepted too.
                    currentFileExtension = fileInfo.Extension.ToLower();
                    if (Array.IndexOf(DocExtensions, currentFileExtension) < 0)
                    {
                        continue;
                    }

                    currentTemplateFilePath = file;

                    result.Add(new EditAreaTemplate(
                        GetTemplateCaptionFromPath(currentTemplateFilePath),
                        currentTemplateFilePath,
                        currentDirectory,
                        isHeaderTEmplateFolder));
                }
            }
            return result;
        }

        private static string GetTemplateCaptionFromPath(string path)
        {
            string caption = Path.GetFileNameWithoutExtension(path);
            int atIndex = caption.IndexOf("@");
            if (atIndex > 0)
            {
                caption = caption.Remove(0, atIndex + 1);
            }

            return caption;
        }

        private static string GetLanguageFromPath(string path, string rootDirectoryPath)
        {
            // Exact string comparison. Files in the root folder get the fixed label
            // RootFormatFolder, and files in a subfolder get that subfolder's own name, such as en
            // for a folder named en.
            if (path == rootDirectoryPath)
            {
                return "RootFormatFolder";
            }
            else
            {
                return Path.GetFileName(path);
            }
        }

        private static bool IsNoneFormat(string path)
        {
            if (path.ToLower().Contains(NoneFormatFileName.ToLower()))
            {
                return true;
            }

            if (path.ToLower().Contains("none.png"))
            {
                return true;
            }

            return false;
        }
    }
}
