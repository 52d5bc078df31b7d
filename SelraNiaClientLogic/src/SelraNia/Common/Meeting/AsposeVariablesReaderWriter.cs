/*
 * Reads, checks and adds variables of an Aspose.Words document through its Variables collection.
 * Variables first copies all names into an array, then lazily yields one AsposeDocumentVariable
 * per name, so each wrapper reads live values. VariableExists treats a missing, empty or failing
 * lookup as absent.
 */
using System;
using System.Collections.Generic;

using Aspose.Words;

namespace SelraNia.Common.Meeting
{
	public class AsposeVariablesReaderWriter : IVariableReaderWriter
	{
		#region Fields

		private Document m_document;

		#endregion

		#region Properties

        public IEnumerable<IDocumentVariable> Variables
		{
			get
			{
				string[] variableNames = new string[m_document.Variables.Count];

				int index = 0;
				// Names are copied before anything is yielded, so callers may delete or add
				// variables while iterating without disturbing this loop.
				foreach (System.Collections.DictionaryEntry objVar in m_document.Variables)
				{
					variableNames[index] = objVar.Key.ToString();
					index++;
				}

				for (int i = 0; i < variableNames.Length; i++)
                {
                    string element = variableNames[i];
                    yield return new AsposeDocumentVariable(m_document, element);    
                }
			}
		}

		public bool VariableExists(string name)
		{
			try
			{
				return !string.IsNullOrEmpty(m_document.Variables[name]);
			}
			catch (Exception)
			{
			}
			return false;
		}

		#endregion

		#region Constructors

		public AsposeVariablesReaderWriter(Document document)
		{
			m_document = document;
		}

		#endregion

		#region Implementation of IVariableReaderWriter

		public void AddVariable(string name, string value)
		{
			m_document.Variables.Add(name, value);
		}

		#endregion
	}
}
