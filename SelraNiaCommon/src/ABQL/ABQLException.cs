using System;
using System.Web.Services.Protocols;
using System.Xml;
using SelraNia.Common.Logging;

namespace SelraNia.Common.ABQL
{
	/// <summary>
	/// A parse error in an ABQL query. The message names the error and its arguments, e.g.
	/// "AbqlChildExpected: Subject, Doc"; Character is the position in the query where parsing
	/// stopped, set by QueryParser.Parse.
	/// </summary>
	[Serializable]
	public class ABQLException : LogicException
	{
		private const string XML_ELEM_ABQL_ERROR = "ABQLError";
		private const string XML_ELEM_CHARACTER = "Character";

		private readonly ABQLErrors error;

		public ABQLException(ABQLErrors error, params object[] args)
			: base(FormatMessage(error, args), ServerErrorCodes.ABQL_PARSE_ERROR)
		{
			this.error = error;
		}

		/// <summary>
		/// Rebuilds the exception from the SOAP detail written by ToXML.
		/// </summary>
		public ABQLException(XmlNode mainNode, SoapException soapException)
			: base(mainNode, soapException)
		{
			this.error = (ABQLErrors)Enum.Parse(typeof(ABQLErrors), getNodeValue(mainNode, XML_ELEM_ABQL_ERROR));
			this.Character = int.Parse(getNodeValue(mainNode, XML_ELEM_CHARACTER));
		}

		public ABQLErrors Error
		{
			get { return this.error; }
		}

		/// <summary>
		/// Position in the query text where the error was found.
		/// </summary>
		public int Character { get; set; }

		protected override XmlDocument ToXML(out XmlNode mainNode)
		{
			XmlDocument doc = base.ToXML(out mainNode);
			addNode(doc, mainNode, XML_ELEM_ABQL_ERROR, this.error.ToString());
			addNode(doc, mainNode, XML_ELEM_CHARACTER, this.Character.ToString());
			return doc;
		}

		private static string FormatMessage(ABQLErrors error, object[] args)
		{
			if (args == null || args.Length == 0)
			{
				return error.ToString();
			}
			return error + ": " + string.Join(", ", Array.ConvertAll(args, a => Convert.ToString(a)));
		}
	}
}
