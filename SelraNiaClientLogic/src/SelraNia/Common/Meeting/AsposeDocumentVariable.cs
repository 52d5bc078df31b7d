/*
 * Wraps one named variable of an Aspose.Words document. Value reads and writes the document's
 * Variables collection by that name on every access, and Delete removes the entry, so the wrapper
 * keeps no copy of the value.
 */
using Aspose.Words;

namespace SelraNia.Common.Meeting
{
	public class AsposeDocumentVariable : IDocumentVariable
	{
		#region Fields

		private Document m_document;
		private string m_variableID;

		#endregion

		#region Properties

		public string Name
		{
			get
			{
				return m_variableID;
			}
		}

		public string Value
		{
			get
			{
				return m_document.Variables[m_variableID];
			}
			set
			{
				m_document.Variables[m_variableID] = value;
			}
		}

		#endregion

		#region Constructors

		public AsposeDocumentVariable(Document document, string variableID)
		{
			m_document = document;
			m_variableID = variableID;
		}

		#endregion

		#region IDocumentVariable Members

		public void Delete()
		{
			m_document.Variables.Remove(m_variableID);
		}

		#endregion
	}
}
