/*
 * Downloads text or binary attachments from a web dashboard by POST, using the current Windows
 * credentials, and uploads a local file as an attachment. GetResponse and GetAttachment both
 * depend on GetResponseInner, which sends a request only when the URL has a query part. Without
 * one, they return an empty string or an empty dictionary. AddAttachments streams the file as the
 * request body and shows any ErrorMsg value found in the reply in a message box.
 */
using System.Net;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System;
using System.Net.Security;

namespace SelraNia.Viewer.Logic
{
	public static class DashboardHandler
	{
		private static string m_cookie;

		/// <summary>
		/// Reads the whole response body as text, or returns "" when no request was sent.
		/// </summary>
		public static string GetResponse(string url)
		{
			string result = "";
			WebResponse response = GetResponseInner(url);
			if (response != null)
			{
				Stream stream = response.GetResponseStream();
				StreamReader sr = new StreamReader(stream);
				result = sr.ReadToEnd();
				sr.Close();
				stream.Close();
				response.Close();
			}

			return result;
		}

		/// <summary>
		/// Holds the body as Base64 under "Data", plus the raw Content-Disposition and Content-Size
		/// header values, which are null when the header is absent.
		/// </summary>
		public static Dictionary<string, string> GetAttachment(string url)
		{
			Dictionary<string, string> result = new Dictionary<string, string>();
			WebResponse response = GetResponseInner(url);
			if (response != null)
			{
				Stream stream = response.GetResponseStream();
				BinaryReader binReader = new BinaryReader(stream);
				StreamReader sr = new StreamReader(stream);
				byte[] rawBytes;
				// ContentLength is -1 when the server sends no length, so the stream is then
				// copied to its end instead.
				if (response.ContentLength >= 0)
				{
					rawBytes = binReader.ReadBytes((int)response.ContentLength);
				}
				else
				{
					using (MemoryStream ms = new MemoryStream())
					{
						stream.CopyTo(ms);
						rawBytes = ms.ToArray();
					}
				}
				result["Data"] = System.Convert.ToBase64String(rawBytes);
				result["ContentDisposition"] = response.Headers["Content-Disposition"];
				result["ContentSize"] = response.Headers["Content-Size"];
				binReader.Close();
				stream.Close();
				response.Close();
			}
			return result;
		}

		private static WebResponse GetResponseInner(string url)
		{
			WebResponse response = null;
			// "a/b?x=1" splits into ["a/b", "x=1"], and the text after the first "?" becomes the
			// form body. "a/b?" leaves one section, so no request is made.
			List<string> urlSections = url.Split(new string[] { "?" }, System.StringSplitOptions.RemoveEmptyEntries).ToList();
			if (urlSections.Count > 1)
			{
				string newUrl = urlSections[0];
				string sendData = urlSections[1];
				HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);

				request.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/62.0.3202.9 Safari/537.36";
				request.AuthenticationLevel = AuthenticationLevel.MutualAuthRequested;
				request.Credentials = CredentialCache.DefaultNetworkCredentials;

				request.Method = "POST";

				byte[] byteArray = Encoding.UTF8.GetBytes(sendData);
				request.ContentType = "application/x-www-form-urlencoded";
				request.ContentLength = byteArray.Length;

				Stream dataStream = request.GetRequestStream();
				dataStream.Write(byteArray, 0, byteArray.Length);
				dataStream.Close();

				// GetResponse throws a WebException on an error status, and nothing here catches
				// it.
				response = (HttpWebResponse)request.GetResponse();
				System.Console.WriteLine(((HttpWebResponse)response).StatusDescription);
			}
			return response;
		}

		public static WebResponse AddAttachments(string url, long docID, long delegateID, OpenAttachment attachment)
		{
			WebResponse response = null;
			try
			{
				HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);

				request.AuthenticationLevel = AuthenticationLevel.MutualAuthRequested;
				request.Credentials = CredentialCache.DefaultNetworkCredentials;

				request.Method = "POST";

				// The file goes out as the raw body in 4096-byte chunks, with no multipart
				// framing.
				Stream requestStreamInput = request.GetRequestStream();
				FileStream fs = new FileStream(attachment.Path, FileMode.Open, FileAccess.Read);
				var buffer = new byte[4096];
				int bytesRead = 0;
				while ((bytesRead = fs.Read(buffer, 0, buffer.Length)) != 0)
				{
					requestStreamInput.Write(buffer, 0, bytesRead);
				}
				fs.Close();
				requestStreamInput.Close();

				response = (HttpWebResponse)request.GetResponse();
				using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
				{
					string result = reader.ReadToEnd();
					// For {"ErrorMsg":"Bad type"}, the text after the key is cut at the next
					// quote, which gives "Bad type". A blank or whitespace-only message shows
					// nothing.
					if (result.Contains("\"ErrorMsg\":\""))
					{
						var split = result.Split(new string[] { "\"ErrorMsg\":\"" }, System.StringSplitOptions.None).ToList();
						if (split.Count > 1)
						{
							var errMsg = split[1].Split(new string[] { "\"" }, System.StringSplitOptions.None).ToList();
							if (errMsg.Count > 0)
							{
								string msg = errMsg[0];
								if (!string.IsNullOrEmpty(msg.Trim()))
								{
									MessageBox.Show(msg);
									Log.Modal.Error("Error in AddAttachments: " + result);
								}
							}
						}
					}
				}
					System.Console.WriteLine(((HttpWebResponse)response).StatusDescription);
			}
			catch (System.IO.IOException e)
			{
				// Only IOException is handled, including a missing file, since
				// FileNotFoundException derives from it. Web errors pass to the caller.
				Log.Modal.Error("IO Error in AddAttachments", e);
				MessageBox.Show(e.Message);
			}
			return response;
		}

	}
}
