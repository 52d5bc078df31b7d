/*
 * Loads, caches and looks up edit area templates in two separate lists, one for item areas and one
 * for header areas. Each list is filled lazily on first access from TemplateSyncHelper and sorted;
 * the item list also gets a NoneEditAreaTemplate appended at its end. Lookups match templates by
 * file name without extension. GetValidatedTemplate falls back to the stored default when a
 * template is not found or its file is gone. The default getters reload their list on every call,
 * and ReloadTemplates refreshes both lists plus the language grouping built from the item list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Document.Common.Interfaces.Host;
using SelraNia.Document.Logic.Properties;
using SelraNia.Shared.Resources;

namespace SelraNia.Document.Logic.Helpers
{
	public static class EditAreaTemplateHelper
	{
        /// <summary>
        /// Maps a language label to (caption, path) pairs of item templates; built lazily by
        /// LanguagesList and rebuilt by ReloadTemplates.
        /// </summary>
        static Dictionary<string, List<KeyValuePair<string, string>>> languagesList = null;

        public static Dictionary<string, List<KeyValuePair<string, string>>> LanguagesList
		{
			get
			{
				if (languagesList == null)
				{
					languagesList = new Dictionary<string, List<KeyValuePair<string, string>>>();
					CreateFormatsList();
				}
				return languagesList;
			}
		}

		private static List<IEditAreaTemplate> _editAreaTemplatesList = null;

        public static List<IEditAreaTemplate> EditAreaTemplatesList
		{
			get
			{
				if (_editAreaTemplatesList == null)
				{
					LoadEditAreaTemplates();
				}
				return _editAreaTemplatesList;
			}
		}
		
		private static List<IEditAreaTemplate> _headerEditAreaTemplatesList = null;

		public static List<IEditAreaTemplate> HeaderEditAreaTemplatesList
		{
			get
			{
				if (_headerEditAreaTemplatesList == null)
				{
					LoadHeaderEditAreaTemplates();
				}
				return _headerEditAreaTemplatesList;
			}
		}

		/// <summary>
		/// FindStandardTemplate compares template names against these entries exactly and
		/// case-sensitively.
		/// </summary>
		private static string[] _standardTemplateNames = new string[] { "Standard", "Standard(de)", "רגיל" };

        /// <summary>
        /// Each read calls GetDefaultEditAreaTemplate, which reloads the item list from
        /// TemplateSyncHelper.
        /// </summary>
        public static IEditAreaTemplate DefaultEditAreaTemplate
		{
			get 
			{ 
				return GetDefaultEditAreaTemplate();
			}
		}

        public static IEditAreaTemplate DefaultHeaderEditAreaTemplate
		{
			get 
			{ 
				return GetDefaultHeaderEditAreaTemplate();
			}
		}

        /// <summary>
        /// Example: a path whose template file was deleted sets formatValid to false, is logged,
        /// and yields the default template. A null or empty path falls back to the default without
        /// being flagged. For header areas, a null path already yields the header default before
        /// validation.
        /// </summary>
        public static IEditAreaTemplate GetValidatedTemplate(string path, bool isHeaderTemplate, out bool formatValid)
		{
			formatValid = true;
			
            IEditAreaTemplate template;

			if (isHeaderTemplate)
			{
				template = GetHeaderEditAreaTemplateByPath(path);
			}
            else
			{
                template = GetEditAreaTemplateByPath(path);
			}

			if (!IsTemplateValid(template))
			{
				if(!string.IsNullOrEmpty(path))
				{
					formatValid = false;
					Log.ClientLog.Error("Format is not valid!!! path: " + path + ", template path: " + (template == null ? "template is null" : template.Path));
				}
				template = isHeaderTemplate ? DefaultHeaderEditAreaTemplate : DefaultEditAreaTemplate;
			}

			return template;
		}

		public static void ShowInvalidFormatMessage()
		{
			// Marshals the message box onto the main thread through the add-in's invoker.
			Globals.AddinLogic.MainThreadInvoker.Invoke(new MethodInvoker(ShowInvalidFormatMessageInternal), null);
		}

		private static void ShowInvalidFormatMessageInternal()
		{
			LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), Resources.FormatNotFound, Captions.SelraNia, MessageBoxExButtons.OK);
		}

        /// <summary>
        /// The none template has no file and always counts as valid; any other template needs its
        /// Path to exist on disk.
        /// </summary>
        private static bool IsTemplateValid(IEditAreaTemplate template)
		{
			if (template == null)
			{
				return false;
			}

			if (template is NoneEditAreaTemplate)
			{
				return true;
			}

			if (!File.Exists(template.Path))
			{
				return false;
			}

			return true;
		}

        public static IEditAreaTemplate GetEditAreaTemplateByPath(string path)
		{
			if (path == null)
			{
				return null;
			}

			// Only the file name without folder or extension is compared, case-insensitively, so
			// "C:\Old\Memo.htm" matches a template at "D:\Formats\MEMO.html".
			string fileName = Path.GetFileName(path);
			fileName = Path.GetFileNameWithoutExtension(fileName);

            foreach (IEditAreaTemplate template in EditAreaTemplatesList)
			{
				if (Path.GetFileNameWithoutExtension(Path.GetFileName(template.Path)).ToLower() == fileName.ToLower())
				{
					return template;
				}
			}

			return null;
		}

        public static List<IEditAreaTemplate> GetTemplateList(EditAreaTemplateType type)
		{
			if (type == EditAreaTemplateType.Header)
			{
				return HeaderEditAreaTemplatesList;
			}
			else if (type == EditAreaTemplateType.Item)
			{
				return EditAreaTemplatesList;
			}
			else
			{
				throw new NotImplementedException(string.Format("Type '{0}' is not implemented", type));
			}
		}

        public static IEditAreaTemplate GetHeaderEditAreaTemplateByPath(string path)
		{
			if (path == null)
			{
				// Unlike the item lookup, a null path here returns the header default instead of
				// null.
				return DefaultHeaderEditAreaTemplate;
			}

			string fileName = Path.GetFileName(path);
			fileName = Path.GetFileNameWithoutExtension(fileName);

            foreach (IEditAreaTemplate template in HeaderEditAreaTemplatesList)
			{
				if (Path.GetFileNameWithoutExtension(Path.GetFileName(template.Path)).ToLower() == fileName.ToLower())
				{
					return template;
				}
			}

			return null;
		}

		public static IEditAreaTemplate GetSettingsDefaultTemplate(EditAreaTemplateType type)
		{
			// The name comes from settings; an empty name, or one matching no template, gives
			// null.
			return GetTemplateByName(type, GetSettingsDefaultTemplateName(type));
		}

		public static string GetSettingsDefaultTemplateName(EditAreaTemplateType type)
		{
			if (type == EditAreaTemplateType.Header)
			{
				return ClientProxy.Instance.ABSettings.Document.DefaultHeaderTemplate;
			}
			else if (type == EditAreaTemplateType.Item)
			{
				return ClientProxy.Instance.ABSettings.Document.DefaultTemplate;
			}
			else
			{
				throw new NotImplementedException(string.Format("Type '{0}' is not implemented", type));
			}
		}

		public static IEditAreaTemplate GetTemplateByName(EditAreaTemplateType type, string templateName)
		{
			if (string.IsNullOrEmpty(templateName))
			{
				return null;
			}

			foreach (IEditAreaTemplate template in GetTemplateList(type))
			{
				// Only the extensionless file name is compared, using InvariantCultureIgnoreCase.
				if (Path.GetFileNameWithoutExtension(template.Path).Equals(templateName, StringComparison.InvariantCultureIgnoreCase))
				{
					return template;
				}
			}

			return null;
		}

		public static IEditAreaTemplate FindStandardTemplate(EditAreaTemplateType type)
		{
			foreach (IEditAreaTemplate template in GetTemplateList(type))
			{
				string name = Path.GetFileNameWithoutExtension(template.Path);
				// Returns the first template, in list order, whose name equals one of the standard
				// names.
				if (Array.IndexOf(_standardTemplateNames, name) >= 0)
				{
					return template;
				}
			}

			return null;
		}

		public static IEditAreaTemplate GetFirstTemplate(EditAreaTemplateType type)
		{
			List<IEditAreaTemplate> templates = GetTemplateList(type);
			// Returns null for an empty list. The item list always holds at least the None entry,
			// because GetEditAreaTemplates appends it on every successful load.
			if (templates.Count >= 1)
			{
				return templates[0];
			}

			return null;
		}

        static IEditAreaTemplate GetDefaultEditAreaTemplate()
		{
			// Reloads the item list on every call.
			LoadEditAreaTemplates();

            IEditAreaTemplate returnValue = null;

			string path = EditingPreferencesHelper.ActionMailFormat;
			if (!string.IsNullOrEmpty(path))
			{
                returnValue = GetEditAreaTemplateByPath(path);
			}

			// When no format is stored, or the stored one matches nothing, the first sorted
			// template is used. Its path is written back to ActionMailFormat with the install
			// directory removed. Because None is appended after sorting, entry 0 is the none
			// template only when no other templates exist.
			if (returnValue == null)
			{
                returnValue = EditAreaTemplatesList[0];
                EditingPreferencesHelper.ActionMailFormat =
					returnValue.Path.Replace(ClientProxy.Instance.ABSettings.FilesAndFolders.InstallDir, string.Empty);
			}

            return returnValue;
		}

        static IEditAreaTemplate GetDefaultHeaderEditAreaTemplate()
		{
			LoadHeaderEditAreaTemplates();
			
            // An empty header list triggers a template sync for the active document's user, then a
            // full ReloadTemplates, which also rebuilds the item list and the language grouping.
            if (HeaderEditAreaTemplatesList.Count == 0)
			{
				// sync templates
				ClientProxy.Instance.EntityAPI.SynchronizeTemplates(Globals.AddinLogic.ActiveDocument.UserID);

				// reload menus after sync
				ReloadTemplates();
			}

            IEditAreaTemplate returnValue = null;

			string path = EditingPreferencesHelper.ActionDocFormat;
			if (!string.IsNullOrEmpty(path))
			{
                returnValue = GetHeaderEditAreaTemplateByPath(path);
			}

			// The result can still be null if the header list is empty after the sync; unlike the
			// item default, no preference is written back here.
			if (returnValue == null && HeaderEditAreaTemplatesList.Count > 0)
			{
                returnValue = HeaderEditAreaTemplatesList[0];
			}

            return returnValue;
		}

        static List<IEditAreaTemplate> GetEditAreaTemplates()
		{
			try
			{
                List<IEditAreaTemplate> formats = TemplateSyncHelper.GetEditAreaTemplates();

                formats.Sort(new IEditAreaTemplateComparer());

                // Added after sorting, so the none template always sits last in the item list.
                formats.Add(new NoneEditAreaTemplate());

				return formats;
			}
			catch
			{
				// On failure a loading error is shown to the user and the exception is rethrown.
				// The caller's field assignment never runs, so the cached list keeps its previous
				// value.
				ExceptionHandler.Instance.Publish(WindowHelper.GetCurrentMainWindow(), Resources.LoadingFormatListFailed);
				throw;
			}
		}

        static List<IEditAreaTemplate> GetHeaderEditAreaTemplates()
		{
			try
			{
                List<IEditAreaTemplate> formats = TemplateSyncHelper.GetHeaderEditAreaTemplates();

                formats.Sort(new IEditAreaTemplateComparer());

                return formats;
			}
			catch
			{
				ExceptionHandler.Instance.Publish(WindowHelper.GetCurrentMainWindow(), Resources.LoadingFormatListFailed);
				throw;
			}
		}

        /// <summary>
        /// Adds an empty "RootFormatFolder" group first, then groups each item template under its
        /// Language translated through the resources, or under the raw Language when no resource
        /// exists. It must run on an empty dictionary, because Add throws on the repeated
        /// "RootFormatFolder" key; this is why ReloadTemplates clears the dictionary first.
        /// </summary>
        static void CreateFormatsList()
		{
			List<KeyValuePair<string, string>> formatList = null;
			string key;

			// mutual folders
			languagesList.Add("RootFormatFolder", new List<KeyValuePair<string, string>>());

            foreach (IEditAreaTemplate template in EditAreaTemplatesList)
			{
				string language = Resources.ResourceManager.GetString(template.Language);
				if (string.IsNullOrEmpty(language))
				{
					language = template.Language;
				}

				if (languagesList.ContainsKey(language))
				{
					key = language;
				}
				else
				{
					languagesList.Add(language, new List<KeyValuePair<string, string>>());
					key = language;
				}
				formatList = languagesList[key];
				formatList.Add(new KeyValuePair<string, string>(template.Caption, template.Path));
			}
		}

		private static void LoadEditAreaTemplates()
		{
			_editAreaTemplatesList = GetEditAreaTemplates();
		}

		public static void LoadHeaderEditAreaTemplates()
		{
			_headerEditAreaTemplatesList = GetHeaderEditAreaTemplates();
		}

		public static void ReloadTemplates()
		{
			LoadHeaderEditAreaTemplates();

			LoadEditAreaTemplates();

			// Reading LanguagesList builds the grouping if it does not exist yet; it is then
			// cleared and rebuilt from the freshly loaded item list.
			if (LanguagesList != null)
			{
				languagesList.Clear();
				CreateFormatsList();
			}
		}
	}
}
