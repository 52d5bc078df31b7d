/*
 * Reads, writes and clears the signature stored in a license XML document, and hashes license text
 * with SHA-1. The signature lives in a Setting element located by section and setting names placed
 * into an XPath. Reading and writing throw when that element is missing, while clearing does
 * nothing.
 */
using System;
using System.Xml;
using System.Text;
using System.Security.Cryptography;

using SelraNia.Common.Logging;
using SelraNia.Common.Types;

namespace SelraNia.Common
{
	public sealed class LicenseXmlHelper
	{
		#region Constants: Xpath

		const string signatureXPath = "//Section[@Name='{0}']/Setting[@Name='{1}']";

		#endregion

		#region Public methods

		public static void ClearSignature(XmlDocument license)
		{
			ExceptionHelper.ThrowIfArgumentNull(license, "license");
			XmlNode signatureNode = GetSignatureNode(license, false);
			if (signatureNode != null)
			{
				// Empties the text but keeps the element, so a later ReadSignature returns an
				// empty string instead of throwing.
				signatureNode.InnerText = string.Empty;
			}
		}

		public static void WriteSignature(XmlDocument license, string signature)
		{
			ExceptionHelper.ThrowIfArgumentNull(license, "license");
			XmlNode signatureNode = GetSignatureNode(license, true);
			signatureNode.InnerText = signature;
		}

		public static string ReadSignature(XmlDocument license)
		{
			ExceptionHelper.ThrowIfArgumentNull(license, "license");
			XmlNode signatureNode = GetSignatureNode(license, true);
			return signatureNode.InnerText;
		}

		public static byte[] CreateHash(string xml)
		{
			// The text is encoded as ASCII, where each non-ASCII character becomes '?', before the
			// 20-byte SHA-1 digest is computed.
			byte[] licenceBuffer = System.Text.Encoding.ASCII.GetBytes(xml);
			SHA1Managed crypto = new SHA1Managed();
			byte[] result = crypto.ComputeHash(licenceBuffer);
			return result;
		}

		#endregion

		#region Private methods

		private static XmlNode GetSignatureNode(XmlDocument license, bool throwIfNotFound)
		{
			string xpath = string.Format(signatureXPath,
				LicenseEnumsHelper.SectionToString(LicenseSectionsEnum.SIGNATURE),
				LicenseEnumsHelper.SettingToString(LicenseSettingsEnum.SIGNATURE));
			XmlNode result = license.SelectSingleNode(xpath);
			if (result == null && throwIfNotFound)
			{
				throw new Exception("Signature not found.");
			}

			return result;
		}

		#endregion
	}
}
