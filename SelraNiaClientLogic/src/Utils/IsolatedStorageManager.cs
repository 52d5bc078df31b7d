using System;

using System.IO;
using System.IO.IsolatedStorage;
using System.Windows.Forms;


namespace SelraNia.Client.Logic.Utils
{
	/// <summary>
	/// Singleton over a per-user store, with subfolders for templates, documents and temporary
	/// files; all names are relative to the store.
	/// </summary>
	internal class IsolatedStorageManager
	{
		#region Constants
		private const string ISOLATED_STORAGE_FOLDER_NAME = "SelraNia Applcation Data";
		private const string ISOLATED_STORAGE_FOLDER_TEMP_DOWNLOAD_FOLDER = "SelraNia Applcation Data/Temporary";
		private const string ISOLATED_STORAGE_FOLDER_DOCUMENT_DOWNLOAD_FOLDER = "SelraNia Applcation Data/Documents";
		private const string ISOLATED_STORAGE_FOLDER_TEMPLATE_DOWNLOAD_FOLDER = "SelraNia Applcation Data/Templates";
		#endregion

		#region Private properties
		private static IsolatedStorageManager m_Instance;
		private IsolatedStorageFile m_isoStore;
		#endregion

		#region Internal properties
		internal static IsolatedStorageManager Instance { get { return m_Instance; } }
		#endregion

		#region Private methods
		/// <summary>
		/// static constructor for singleton class
		/// </summary>
		static IsolatedStorageManager()
		{
			// Created once in the static constructor, before first use of Instance.
			m_Instance = new IsolatedStorageManager();
		}

		/// <summary>
		/// constructor
		/// </summary>
		private IsolatedStorageManager()
		{
			try
			{
				// Scope is user, domain and assembly, so another user or assembly sees a separate
				// store.
				m_isoStore = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Domain | IsolatedStorageScope.Assembly, null, null);
				//making sure the required folders exist
				m_isoStore.CreateDirectory(ISOLATED_STORAGE_FOLDER_NAME);
				m_isoStore.CreateDirectory(ISOLATED_STORAGE_FOLDER_DOCUMENT_DOWNLOAD_FOLDER);
				m_isoStore.CreateDirectory(ISOLATED_STORAGE_FOLDER_TEMPLATE_DOWNLOAD_FOLDER);
				m_isoStore.CreateDirectory(ISOLATED_STORAGE_FOLDER_TEMP_DOWNLOAD_FOLDER);

			}
			catch (Exception e)
			{
			}

		}


		/// <summary>
		/// stores a template file
		/// </summary>
		/// <param name="templateName"></param>
		/// <param name="fileContent"></param>
		public void StoreTemplate(string templateName, string fileContent)
		{
			storeFile(ISOLATED_STORAGE_FOLDER_TEMPLATE_DOWNLOAD_FOLDER + "/" + templateName, fileContent);
		}

		/// <summary>
		/// stores a document file
		/// </summary>
		/// <param name="documentName"></param>
		/// <param name="fileContent"></param>
		public void StoreDocument(string documentName, string fileContent)
		{
			storeFile(ISOLATED_STORAGE_FOLDER_DOCUMENT_DOWNLOAD_FOLDER + "/" + documentName, fileContent);
		}

		/// <summary>
		/// stores a temporary file
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="fileContent"></param>
		public void StoreFile(string fileName, string fileContent)
		{
			storeFile(ISOLATED_STORAGE_FOLDER_TEMP_DOWNLOAD_FOLDER + "/" + fileName, fileContent);
		}

		/// <summary>
		/// stores a file in isolated storage
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="fileContent"></param>
		private void storeFile(string fileName, string fileContent)
		{
			try
			{
				// FileMode.Create overwrites any existing file with the same name.
				StreamWriter writer = new StreamWriter(new IsolatedStorageFileStream(fileName, FileMode.Create, m_isoStore));

				// WriteLine appends a line break, so a read returns the content plus a newline.
				writer.WriteLine(fileContent);

				writer.Close();

				writer.Dispose();
			}
			catch (Exception e)
			{
				// Write errors are rethrown wrapped, unlike read errors which become an empty
				// string.
				throw new Exception("Isolated Storage Manager failed to write file", e);
			}
		}

		/// <summary>
		/// reads a template file
		/// </summary>
		/// <param name="templateName"></param>
		/// <returns></returns>
		public string ReadTemplate(string templateName)
		{
			return readFile(ISOLATED_STORAGE_FOLDER_TEMPLATE_DOWNLOAD_FOLDER + "/" + templateName);
		}

		/// <summary>
		/// reads a file from isolated storage
		/// </summary>
		/// <returns></returns>
		public string ReadDocument(string documentName)
		{
			return readFile(ISOLATED_STORAGE_FOLDER_DOCUMENT_DOWNLOAD_FOLDER + "/" + documentName);
		}

		/// <summary>
		/// reads a file from isolated storage
		/// </summary>
		/// <returns></returns>
		public string ReadFile(string fileName)
		{
			return readFile(ISOLATED_STORAGE_FOLDER_TEMP_DOWNLOAD_FOLDER + "/" + fileName);
		}

		/// <summary>
		/// reads a file from isolated storage
		/// </summary>
		/// <returns></returns>
		private string readFile(string fileName)
		{
			// A missing or unreadable file reads as an empty string, so callers cannot tell it
			// from an empty file.
			string retVal = string.Empty;

			if (FileExist(fileName))
			{
				try
				{
					StreamReader reader = new StreamReader(new IsolatedStorageFileStream(fileName, FileMode.Open, m_isoStore));

					retVal = reader.ReadToEnd();

					reader.Close();
				}
				catch (Exception e)
				{
					retVal = string.Empty;
				}

			}

			return retVal;
		}

		/// <summary>
		/// deletes an isolated storage file
		/// </summary>
		/// <param name="documentName"></param>
		public void DeletedDocument(string documentName)
		{
			deleteFile(ISOLATED_STORAGE_FOLDER_DOCUMENT_DOWNLOAD_FOLDER + "/" + documentName);
		}

		/// <summary>
		/// deletes an isolated storage file
		/// </summary>
		/// <param name="fileName"></param>
		public void DeleteTemporaryFile(string fileName)
		{
			deleteFile(ISOLATED_STORAGE_FOLDER_TEMP_DOWNLOAD_FOLDER + "/" + fileName);
		}

		/// <summary>
		/// deletes an isolated storage file
		/// </summary>
		/// <param name="fileName"></param>
		private void deleteFile(string fileName)
		{
			// Deleting a file that is not there is silently ignored.
			if (FileExist(fileName))
			{
				m_isoStore.DeleteFile(fileName);
			}
		}

		/// <summary>
		/// GetFileNames is given the full relative path as a pattern and returns bare names, so the
		/// match is against the name part only.
		/// </summary>
		private bool FileExist(string fileName)
		{
			// Extract the file name.
			string targetFile = System.IO.Path.GetFileName(fileName);
			bool foundFile = false;

			// Acquire a list of existing file names.
			foreach (string file in m_isoStore.GetFileNames(fileName))
			{
				// Compare the sought file against the existing file.
				if (file.Equals(targetFile))
				{
					foundFile = true;
					break;
				}
			}

			return foundFile;
		}

		#endregion
	}
}
