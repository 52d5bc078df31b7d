/*
 * Builds a document's progress report as a string. Generate first checks the dataset and looks up
 * the principal, then sets the current culture from that principal. Next it turns the dataset into
 * XML and runs the compiled Progress transform over that XML. Language, text direction, user, URL
 * and the current UTC time are passed to the transform as arguments. The output is written into a
 * memory stream and read back as text.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Xml.Xsl;

using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using SelraNia.Common.Entities;
using SelraNia.Common.DocPreview;
using SelraNia.Common.Cache;
using CUtils = SelraNia.Common.Utilities;

namespace SelraNia.Common.ReportService
{
	/// <summary>
	/// Generates the progress report of a document.
	/// </summary>
	public class QuickReport
	{
		/// <summary>
		/// Always writes a zero offset and a literal ".00" fraction, so the time passed in must
		/// be UTC.
		/// </summary>
		private const string timeFormat = "yyyy-MM-ddTHH:mm:ss.00+00:00";

		public static string Generate(CDocDataSet ds, long userID, string url)
		{
			if(ds == null)
			{
				throw new System.ArgumentNullException("Dataset is null");
			}

			if(ds.Docs.Count == 0)
			{
				throw new System.ArgumentException("Dataset is empty.");
			}

			string progress = null;
			XmlDocument xDoc = new XmlDocument();
			// With no resolver, LoadXml does not fetch external DTDs or entities named in the
			// generated XML.
			xDoc.XmlResolver = null;

			Principal principal = PrincipalCache.GetPrincipal(userID);
			if (principal == null)
			{
				throw new Exception(string.Format("Principal #{0} doesn't exist.", userID));
			}
			else
			{
				// The culture must be set here, before CultureHelper is read for the lang and dir
				// parameters below.
				CUtils.CultureHelper.SetCurrentCulture(principal, true);
			}

			xDoc.LoadXml(CDocPreview.DocToXml(ds));
			XmlNodeReader r = new XmlNodeReader(xDoc.DocumentElement);

			XsltArgumentList args = new XsltArgumentList();

			args.AddParam("lang", "", CUtils.CultureHelper.IsoLanguageName);
			args.AddParam("dir", "", CUtils.CultureHelper.RightToLeft ? "rtl" : "ltr");

			args.AddParam("UserID", "", userID);
			args.AddParam("ReportURL", "", url);
			// InvariantCulture keeps the timestamp in this fixed format, whatever culture was set
			// above.
			args.AddParam("Now", "", System.DateTime.UtcNow.ToString(timeFormat, System.Globalization.CultureInfo.InvariantCulture));

			// A null transform stops the report with an exception instead of producing empty
			// output.
			XslCompiledTransform trans = ReportHelper.GetTransform(LayoutType.Progress);
			if(trans == null)
			{
				throw new System.Exception(string.Format("Failed to get \"{0}\" compiled transform.", LayoutType.Progress));
			}

			MemoryStream ms = new MemoryStream();
			StreamWriter sw = new StreamWriter(ms, Encoding.UTF8);
			StreamReader sr = new StreamReader(ms, Encoding.UTF8);

			trans.Transform(r, args, sw);

			// The writer and reader share one stream, so it is rewound to read from the start.
			ms.Position = 0;
			progress = sr.ReadToEnd();

			sr.Close();
			sr.Dispose();
			sw.Close();
			sw.Dispose();
			ms.Close();
			ms.Dispose();

			return progress;
		}
	}
}
