/*
 * Builds the intermediate XML for the document layout. Each document becomes a Table element of
 * depth 1 with one Row per report field, in SortIndex order. Each Row holds a Head caption and the
 * Cells produced by running the field's XPath or XQuery against that document's navigator. Results
 * with several nodes are nested as a depth-2 Table inside a single Cell.
 */
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using Microsoft.Xml.XQuery;
using System;
using System.Xml;
using System.Xml.XPath;
using SelraNia.Shared.Resources.Enums;

namespace SelraNia.Common.ReportService
{
	/// <summary>
	/// 
	/// </summary>
	public class ReportDocument : ReportBase
	{
		/// <summary>
		/// 
		/// </summary>
		/// <param name="userID">
		/// </param>
		/// <param name="userName">
		/// </param>
		public ReportDocument(long userID, string userName) : base(LayoutType.Document, userID, userName)
		{
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns>
		/// </returns>
		protected override XmlDocument CreateIntermediateXml()
		{
			XmlDocument document = CreateXmlDocument("Report");

			// One progress event is raised before each document; navigators follow the same order
			// as the documents.
			for (int i = 0; i < navigators.Length; i++)
			{
				FireEvent(i);

				XmlElement element = AppendElement(document.DocumentElement, "Table");
				element.SetAttribute("Depth", "1");

				FillReportTable(navigators[i], element);
			}

			return document;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="disposing">
		/// </param>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(true);
		}

		private void FillReportTable(XPathNavigator navigator, XmlElement node)
		{
			ReportField field;
			XmlElement rowNode;
			string headValue;
			
			XQueryNavigatorCollection nav = new XQueryNavigatorCollection();
			nav.AddNavigator(navigator, XQUERY_DOCUMENT_NAME);

			foreach (ReportDataSet.ReportFieldsRow row in fields)
			{
				field = ReportHelper.GetField(row.FieldID, row.IsCustom, row.IsResponse);

				rowNode = AppendElement(node, "Row");

				headValue = "";

				// Custom fields are captioned with the report row's own name; built-in fields use
				// the field's caption, or its name when the caption is null.
				if (row.IsCustom)
				{
					headValue = row.FieldName;
				}
				else
				{
					headValue = field.Caption ?? field.Name;
				}

				AppendElement(rowNode, "Head", headValue);

				// Without an XQuery the XPath is compiled, with a sort added only when SortBy is
				// set and SortOrder is non-zero. Node sets go through ProcessIterator, numbers and
				// strings become one plain cell, and other result types add no cell to the row.
				if (field.XQuery == null || field.XQuery == string.Empty)
				{
					XPathExpression expression = navigator.Compile(field.XPath);

					if (field.SortBy != null && field.SortOrder != 0)
					{
						expression.AddSort(field.SortBy, field.SortOrder, XmlCaseOrder.None, "", field.DataType);
					}

					if (expression.ReturnType == XPathResultType.NodeSet)
					{
						ProcessIterator(navigator.Select(expression), row, rowNode);
					}
					else if (expression.ReturnType == XPathResultType.Number || expression.ReturnType == XPathResultType.String)
					{
						headValue = navigator.Evaluate(expression).ToString();
						AppendElement(rowNode, "Cell", headValue);
					}
				}
				else
				{
					// The query's {0} placeholder is replaced with "xDoc", the name the navigator
					// was registered under above; the child elements of the result become the cell
					// values.
					XQueryExpression query = new XQueryExpression(string.Format(field.XQuery, XQUERY_DOCUMENT_NAME));
					XPathNodeIterator iterator = query.Execute(nav).Select("*");

					ProcessIterator(iterator, row, rowNode);
				}
			}
		}

		/// <summary>
		/// MoveNext is called first so Current points at the first node. No nodes give one empty
		/// Cell, and one node gives a formatted Cell with Name, Subclass and an optional link.
		/// Several nodes give a nested table where a new Row starts whenever a node has the first
		/// node's name. A positive field Count caps the rows: nodes A,B,A,B,A,B with Count 2 give
		/// rows A,B and A,B, and the third A stops the loop.
		/// </summary>
		private void ProcessIterator(XPathNodeIterator iterator, ReportDataSet.ReportFieldsRow field, XmlElement node)
		{
			iterator.MoveNext();

			switch (iterator.Count)
			{
				case 0:
					AppendElement(node, "Cell");
					return;

				case 1:
					string cellValue;
					string subclass;
					cellValue = FormatValue(iterator.Current, out subclass);

					XmlElement cell = AppendElement(node, "Cell", cellValue);
					cell.SetAttribute("Name", iterator.Current.Name);

					if (!string.IsNullOrEmpty(subclass))
						cell.SetAttribute("Subclass", subclass);

					if (HasLink(field))
					{
						AddDocumentLink(cell, iterator.Current);
					}
					break;

				default:
					XmlElement table;

					cell = AppendElement(node, "Cell");

					table = AppendElement(cell, "Table");
					table.SetAttribute("Depth", "2");

					XmlElement row = null;
					int count = 0;
					string stopAt = iterator.Current.Name;

					do
					{
						if (iterator.Current.Name.CompareTo(stopAt) == 0)
						{
							if (++count > field.Count && field.Count > 0)
							{
								break;
							}
							else
							{
								row = AppendElement(table, "Row");
							}
						}

						cellValue = FormatValue(iterator.Current, out subclass);
						cell = AppendElement(row, "Cell", cellValue);
						cell.SetAttribute("Name", iterator.Current.Name);

						if (HasLink(field))
						{
							AddDocumentLink(cell, iterator.Current);
						}
					}
					while (iterator.MoveNext());

					break;
			}
		}
	}
}
