/*
 * Resolves a local file path for the template attachment whose context is ActionTypeDotTemplate,
 * loading the dataset from the client cache when given ids. The handling depends on the
 * attachment's implementation. Binary data is written to a new temp file, a copy-content link uses
 * the stored name directly as the path, and a download link treats the name as a URL and saves it
 * through CreateTempFileFromURL and CreateTempFile.
 */
using System;
using System.Net;
using System.IO;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

namespace SelraNia.Client.UI.Templates.Attachments.Helpers
{
	public static class AttachmentHelper1
	{
		public static string GetActionTypeDotTemplatePath(long userId, long typeId)
		{
			return GetActionTypeDotTemplatePath(
				ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userId, typeId)
				);
		}

		public static string GetActionTypeDotTemplatePath(CTemplateDataset typeDS)
		{
			string filePath = null;

			// Each matching row overwrites filePath, so the last matching attachment wins. Null is
			// returned when no row matches or when the implementation is none of the three handled
			// cases.
			foreach (CTemplateDataset.TemplateAttachmentsRow dotAttach in typeDS.TemplateAttachments)
			{		 
				AttachmentTypeEnum type = (AttachmentTypeEnum)dotAttach.AttachType;

				if (AttachmentInfo.GetContext(type) == AttachmentContextEnum.ActionTypeDotTemplate)
				{
					string fileName = dotAttach.Name;

					if (String.IsNullOrEmpty(fileName))
						throw new Exception(String.Format("File name for ActionType attachment is empty. AttachID = {0}.", dotAttach.AttachID));

					switch (AttachmentInfo.GetImplementation(type))
					{
						case AttachmentImplementationEnum.Binary:

							filePath = AttachmentHelper1.CreateTempFile(dotAttach.BinaryData, Path.GetExtension(fileName));
							break;

						case AttachmentImplementationEnum.LinkCopyContent:
							filePath = fileName;
							break;

						case AttachmentImplementationEnum.LinkDownload:
							filePath = AttachmentHelper1.CreateTempFileFromURL(fileName);
							break;
					}
				} 
			}

			return filePath;
		}

		public static string CreateTempFileFromURL(string url)
		{
			String extension = Path.GetExtension(url);

			return CreateTempFileFromURL(url, extension);
		}

		public static string CreateTempFileFromURL(string url, string extension)
		{
			if (String.IsNullOrEmpty(url))
				throw new ArgumentNullException("url");

			// Downloads with the current user's default credentials. The whole response is held in
			// memory before it is written.
			using (WebClient webClient = new WebClient())
			{
				webClient.Credentials = CredentialCache.DefaultCredentials;
				
				byte[] bytes = webClient.DownloadData(url);

				return CreateTempFile(bytes, extension);
			}
		}

		/// <summary>
		/// Path.GetTempFileName creates an empty file. When an extension is given, the bytes go to
		/// a second file whose name adds a dot and the extension, and that name is returned.
		/// </summary>
		public static string CreateTempFile(byte[] bytes, string extension)
		{
			String tempFileName = Path.GetTempFileName();

			if (extension != null)
				tempFileName = tempFileName + "." + extension;

			File.WriteAllBytes(tempFileName, bytes);

			return tempFileName;
		}


		public static String Test()
		{
			return AttachmentHelper1.CreateTempFileFromURL(@"http://localhost/dev/docapi.asmx");
		}
	}
}
