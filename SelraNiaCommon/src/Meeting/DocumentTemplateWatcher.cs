/*
 * Keeps a lazily rebuilt list of DocumentTemplateInfo objects for every file under the Templates,
 * HeaderTemplates and ActionTables subfolders of the given locations. One FileSystemWatcher per
 * existing subfolder marks the list dirty on any create, change, delete or rename. The List
 * property rebuilds the list on its next read, and only while it is dirty. The dirty flag is
 * shared between watcher event threads and readers, and the rebuild runs under a lock on the list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using SelraNia.Common.Logging;

namespace SelraNia.Common.Meeting
{
    public class DocumentTemplateWatcher
    {
        public const string TemplateMask = "*.*";
        #region Static Fields
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static readonly List<string> Folders = new List<string>(new[] {"Templates", "HeaderTemplates", "ActionTables"});
        #endregion

        #region Fields
        private bool _isDirty;
        private readonly List<FileSystemWatcher> _watchers;
        private readonly List<DocumentTemplateInfo> _infos;
        private readonly DocumentTemplateInfoLevel _level;
        #endregion

        #region Constructor

        public DocumentTemplateWatcher(string location, DocumentTemplateInfoLevel level) : this(new[] {location}, level)
        {}

        /// <summary>
        /// Every location must exist, otherwise DirectoryNotFoundException is thrown; a location
        /// missing some of the subfolders simply gets no watcher for them. Events are enabled only
        /// after all locations are checked, and the list starts dirty so the first read builds it.
        /// </summary>
        public DocumentTemplateWatcher(string[] locations, DocumentTemplateInfoLevel level)
        {
            ExceptionHelper.ThrowIfArgumentNullOrEmpty(locations, "locations");

            _watchers = new List<FileSystemWatcher>(locations.Length);
            foreach (string location in locations)
            {
                if (!Directory.Exists(location))
                {
                    throw new DirectoryNotFoundException(string.Format("Location '{0}' not found.", location));
                }
                foreach (string folder in Folders)
                {
                    string path = Path.Combine(location, folder);
                    if (!Directory.Exists(path)) continue;

                    FileSystemWatcher watcher = CreateWatcher(path);
                    _watchers.Add(watcher);
                }
            }
            _watchers.ForEach(x => x.EnableRaisingEvents = true);

            _infos = new List<DocumentTemplateInfo>();
            _level = level;
            _isDirty = true;
        }

        #endregion

        #region Properties
        public bool IsDirty
        {
            [DebuggerNonUserCode]
            get { return _isDirty; }
            [DebuggerNonUserCode]
            set { _isDirty = value; }
        }

        /// <summary>
        /// Returns the internal list itself, not a copy.
        /// </summary>
        public List<DocumentTemplateInfo> List
        {
            get
            {
                BuildListIfNeeded();
                return _infos;
            }
        }
        #endregion

        #region Methods
        private FileSystemWatcher CreateWatcher(string path)
        {
            FileSystemWatcher watcher = new FileSystemWatcher(path);
            watcher.IncludeSubdirectories = true;
            watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.Size | NotifyFilters.LastWrite;

            watcher.Changed += OnWatcherChanged;
            watcher.Created += OnWatcherChanged;
            watcher.Deleted += OnWatcherChanged;
            watcher.Renamed += OnWatcherChanged;

            return watcher;
        }

        /// <summary>
        /// The flag is cleared before building, so a change event raised during the scan sets it
        /// again and triggers another rebuild. A failure is only logged: the list keeps whatever
        /// was added before the failure and is not rebuilt until the next change event or until
        /// IsDirty is set.
        /// </summary>
        private void BuildListIfNeeded()
        {
            if (!_isDirty) return;

            lock (_infos)
            {
                _isDirty = false;
                try
                {
                    BuildList();
                }
                catch(Exception ex)
                {
                    Log.GetLog().Error("Failed to build document templates list.", ex);
                }
            }
        }

        private void BuildList()
        {
            _infos.Clear();
            foreach (FileSystemWatcher watcher in _watchers)
            {
                // Each watcher's path is rescanned recursively with the all-files mask. Every file
                // becomes an info at the watcher's level, so the Data or Hash levels read each
                // file here.
                string[] paths = Directory.GetFiles(watcher.Path, TemplateMask, SearchOption.AllDirectories);
                foreach (string path in paths)
                {
                    DocumentTemplateInfo info = new DocumentTemplateInfo(path, _level);
                    _infos.Add(info);
                }
            }
        }

        private void OnWatcherChanged(object sender, FileSystemEventArgs e)
        {
            Log.GetLog().Info(string.Format("Document templates were changed: ChangeType = '{0}', FullPath = '{1}'.", e.ChangeType, e.FullPath));
            _isDirty = true;
        }
        #endregion
    }
}
