/*
 * Builds and holds, as a single shared instance, a sorted list of Word action-table files (.doc
 * and .docx). The files come from an ActionTables folder under the install directory and one under
 * the app-data folder. When both folders hold a file with the same name, the app-data copy wins.
 * The list is built once, when the instance is first created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using SelraNia.Client.Common.Utils;
using SelraNia.Client.Process.Proxy;
using SelraNia.Document.Common;
using SelraNia.Document.Common.Interfaces.Host;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Document.Logic.ActionTables
{
	public class ActionTableManager
	{
		#region Members
		private const string DIR_NAME = "ActionTables";
		private static ActionTableManager _instance;
		private static object _syncRoot = new object();
		private string[] _fileList;
		private static string[] FileExtensions = { ".doc", ".docx" };
		private string _installDir;
		private string _appDataDir;
		#endregion



		#region CTor
		private ActionTableManager()
		{
			_installDir = Path.Combine(
				ClientProxy.Instance.ABSettings.FilesAndFolders.InstallDir
				, ActionTableManager.DIR_NAME);
			_appDataDir = Path.Combine(AddinHelper.GetSelraNiaAppDataFolder(), ActionTableManager.DIR_NAME);

			// If neither folder yields a file, templates are synchronized for the current user and
			// both folders are scanned once more; if that also finds nothing, the list stays
			// empty.
			this._fileList = this.GetFiles();
			if (_fileList.Length == 0)
			{
				ClientProxy.Instance.EntityAPI.SynchronizeTemplates(Globals.AddinLogic.ApplicationUserId);
				this._fileList = this.GetFiles();
			}
		}
		#endregion

		private string[] GetFiles()
		{
			List<String> fl = this.LoadFiles(_installDir);
			List<String> alf = this.LoadFiles(_appDataDir);
			foreach (String fileName in fl)
			{
				String caption = Path.GetFileNameWithoutExtension(fileName);
				// An install file is added only when no app-data file has the same name without
				// extension, compared case-sensitively; for example, install a.doc is dropped when
				// app data holds a.docx.
				if (alf.Find(delegate(String temp) { return caption.Equals(Path.GetFileNameWithoutExtension(temp)); }) == null)
					alf.Add(fileName);
			}

			String[] files = alf.ToArray();
			Array.Sort(files);
			return files;
		}

		private List<String> LoadFiles(String dir)
		{
			List<String> files = new List<string>();

			if (Directory.Exists(dir))
				foreach (String fileFull in Directory.GetFiles(dir))
					if (Array.IndexOf(ActionTableManager.FileExtensions, Path.GetExtension(fileFull)) >= 0)
						files.Add(fileFull);

			return files;
		}

		#region Properties
		public static ActionTableManager Instance
		{
			get
			{
				// Double-checked locking: the lock is taken only while the instance is still null,
				// and the null test is repeated inside the lock so two threads cannot each build
				// an instance.
				if (_instance == null)
				{
					lock (_syncRoot)
					{
						if (_instance == null)
							_instance = new ActionTableManager();
					}
				}
				return _instance;
			}
		}

		/// <summary>
		/// This array is the one built at construction and is not refreshed when the folders change
		/// later.
		/// </summary>
		public String[] FileList { get { return this._fileList; } }
		public String PhysicalDir { get { return this._appDataDir; } }
		#endregion
	}
}
