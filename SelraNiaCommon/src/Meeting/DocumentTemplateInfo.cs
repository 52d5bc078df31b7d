/*
 * Describes one template file found under a DocumentTemplateWatcher.Folders folder: its full path,
 * a name relative to that folder and, depending on the requested level flags, the file bytes and a
 * hash of them. The path constructor checks that the file exists, derives the name and then calls
 * Initialize. A path with no matching folder segment raises DocumentTemplateInfoException.
 */
using System;
using System.Diagnostics;
using System.IO;
using SelraNia.Common.Logging;
using SelraNia.Common.Helpers;

namespace SelraNia.Common.Meeting
{
    public class DocumentTemplateInfoException : ApplicationException
    {
        public DocumentTemplateInfoException(string message) : base(message)
        {}

        public DocumentTemplateInfoException(string format, params object[] args) : this(string.Format(format, args))
        {}
    }

    [Serializable]
    public class DocumentTemplateInfo
    {
        #region Fields
        private string _path;
        private string _name;
        private string _hash;
        private byte[] _data;
        private DocumentTemplateInfoLevel _level;
        #endregion

        #region Constructor

        public DocumentTemplateInfo()
        {}

        /// <summary>
        /// Order matters here: the file must exist before the name is derived, and _path must be
        /// set before Initialize, which reads from it.
        /// </summary>
        public DocumentTemplateInfo(string path, DocumentTemplateInfoLevel level)
        {
            ExceptionHelper.ThrowIfArgumentNullOrEmpty(path, "path");

            ValidateFile(path);
            _path = path;

            _name = GetUniqueName(path);
            if (string.IsNullOrEmpty(_name))
            {
                throw new DocumentTemplateInfoException("'{0}' isn't a document template path.", path);
            }

            Initialize(level);
        }

        #endregion

        #region Properties

        public string Path
        {
            [DebuggerNonUserCode]
            get { return _path; }
            [DebuggerNonUserCode]
            set { _path = value; }
        }

        public string Name
        {
            [DebuggerNonUserCode]
            get { return _name; }
            [DebuggerNonUserCode]
            set { _name = value; }
        }

        public string Hash
        {
            [DebuggerNonUserCode]
            get { return _hash; }
            [DebuggerNonUserCode]
            set { _hash = value; }
        }
        
        public byte[] Data
        {
            [DebuggerNonUserCode]
            get { return _data; }
            [DebuggerNonUserCode]
            set { _data = value; }
        }
        #endregion
        
        #region Metods
        /// <summary>
        /// Reads the file once when either the Data or the Hash flag is set, computes the hash from
        /// those bytes, then drops the bytes unless Data was requested. With only Hash set, Data
        /// ends up null and Hash holds the digest. Calling again with the level already stored does
        /// nothing, including on a new instance where _level is still the enum's default.
        /// </summary>
        public void Initialize(DocumentTemplateInfoLevel level)
        {
            if (level == _level) return;

            if (((level & DocumentTemplateInfoLevel.Data) != 0) || ((level & DocumentTemplateInfoLevel.Hash) != 0))
                _data = ReadData(_path);

            _hash = ((level & DocumentTemplateInfoLevel.Hash) != 0) ? HashHelper.ComputeHash(_data) : null;
            if ((level & DocumentTemplateInfoLevel.Data) == 0)
                _data = null;

            _level = level;
        }

        private void ValidateFile(string path)
        {
            if (!IsFileExist(path))
                throw new FileNotFoundException("Document template not found.", path);
        }

        protected virtual bool IsFileExist(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// Returns the path from the first matching Folders segment onward, checking the folders in
        /// list order; e.g. with a '\' separator, 'D:\x\Templates\a\b.dot' gives
        /// 'Templates\a\b.dot'. Returns null when no segment equals a folder name exactly.
        /// </summary>
        private string GetUniqueName(string path)
        {
            char separatorChar = System.IO.Path.DirectorySeparatorChar;
            string[] items = path.Split(separatorChar);
            foreach (string folder in DocumentTemplateWatcher.Folders)
            {
                int folderIndex = Array.IndexOf(items, folder);
                if (folderIndex != -1)
                {
                    return string.Join(separatorChar.ToString(), items, folderIndex, items.Length - folderIndex);
                }
            }
            return null;
        }

        protected virtual byte[] ReadData(string path)
        {
            return File.ReadAllBytes(path);
        }
        #endregion
    }
}
