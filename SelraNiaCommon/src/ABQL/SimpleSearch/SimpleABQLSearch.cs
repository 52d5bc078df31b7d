using System;
using System.IO;
using System.Text;
using System.Xml;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;

namespace SelraNia.Common.ABQL.SimpleSearch
{
	/// <summary>
	/// Encapsulate a simple doc search query and provide methods to convert between
	/// ABQL and XML.
	/// </summary>
	public class SimpleABQLSearch
	{
		#region Fields
		private readonly long accountID;

		private bool	appendAccountIDClause;

		private DocTypeEnum	docTypeFilter = DocTypeEnum.Multi;

		private bool		searchText;
		private bool		searchDate;
		private bool		searchStatus;
		private bool		searchWhereIAm;

		private string				text;
		private TextDecorators		textDecorators;
		private SystemTextFields[]	textSystemFields;
		private long[]				textCustomFields;

		private StatusEnum[]		statuses;

		private DocRightsEnum[]		whereIAm;

		private ComparisonEnum		dateComparison;
		private DateDescriptor		date1;
		private DateDescriptor		date2;
		private SystemDateFields[]	dateSystemFields;
		private long[]				dateCustomFields;

		#region XML-related constants
		private const string XML_ELEM_SEARCH = "SimpleSearch";
		private const string XML_ELEM_TEXT = "Text";
		private const string XML_ELEM_DATE = "Date";
		private const string XML_ELEM_STATUS = "Status";
		private const string XML_ELEM_WHERE_I_AM = "WhereIAm";

		private const string XML_ATTR_DOC_TYPE = "DocType";
		private const string XML_ATTR_DECORATORS = "Decorators";
		private const string	XML_ATTR_COMPARISON = "Comparison";

		private const string XML_ELEM_VALUE = "Value";
		private const string	XML_ELEM_VALUE2 = "Value2";
		private const string	XML_ELEM_SYSTEM_FIELDS = "SystemFields";
		private const string	XML_ELEM_CUSTOM_FIELDS = "CustomFields";
		#endregion
		#endregion

		/// <summary>
		/// Creates a new instance of the SimpleABQLSearch class.
		/// </summary>
		public SimpleABQLSearch(long accountID)
		{
			this.accountID = accountID;
		}

		/// <summary>
		/// Gets or sets the DocTypeFilter.  Default is DocTypeEnum.Multi (Don't care).
		/// Attempt to set to DocTypeEnum.NONE will throw an exception.
		/// </summary>
		public DocTypeEnum DocTypeFilter
		{
			set
			{
				// None is rejected so the filter is always Multi or a real type.
				if(value == DocTypeEnum.None)
				{
					throw new ArgumentException("Cannot set DocTypeFilter to DocTypeEnum.NONE");
				}
				this.docTypeFilter = value;
			}
			get
			{
				return this.docTypeFilter;
			}
		}

		/// <summary>
		/// Gets or sets whether search by text should be performed.
		/// </summary>
		public bool SearchText
		{
			get { return this.searchText; }
			set { this.searchText = value; }
		}

		/// <summary>
		/// Gets or sets whether search by date should be performed.
		/// </summary>
		public bool SearchDate
		{
			get { return this.searchDate; }
			set { this.searchDate = value; }
		}

		/// <summary>
		/// Gets or sets whether search by status should be performed.
		/// </summary>
		public bool SearchStatus
		{
			get { return this.searchStatus; }
			set { this.searchStatus = value; }
		}

		/// <summary>
		/// Gets or sets whether search by Where I Am should be performed.
		/// </summary>
		public bool SearchWhereIAm
		{
			get { return this.searchWhereIAm; }
			set { this.searchWhereIAm = value; }
		}

		// Text properties //
		
		/// <summary>
		/// Gets or sets the text to search for.
		/// </summary>
		public string Text
		{
			get { return this.text; }
			set { this.text = value; }
		}

		/// <summary>
		/// Gets or sets the TextDecorators.
		/// </summary>
		public TextDecorators TextDecorators
		{
			get { return this.textDecorators; }
			set { this.textDecorators = value; }
		}

		/// <summary>
		/// Gets or sets whether the value should be a prefix to the text being searched.
		/// </summary>
		public bool MatchStart
		{
			get { return (this.textDecorators & TextDecorators.StartsWith) != 0; }
			set 
			{ 
				if(value)
				{
					this.textDecorators |= TextDecorators.StartsWith;
				}
				else
				{
					this.textDecorators &= (~TextDecorators.StartsWith);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the value should be a suffix of the text being searched.
		/// </summary>
		public bool MatchEnd
		{
			get { return (this.textDecorators & TextDecorators.EndsWith) != 0; }
			set 
			{ 
				if(value)
				{
					this.textDecorators |= TextDecorators.EndsWith;
				}
				else
				{
					this.textDecorators &= (~TextDecorators.EndsWith);
				}
			}
		}
 
		/// <summary>
		/// Gets or sets whether the text search should be case-sensitive.
		/// </summary>
		public bool MatchCase
		{
			get { return (this.textDecorators & TextDecorators.MatchCase) != 0; }
			set 
			{ 
				if(value)
				{
					this.textDecorators |= TextDecorators.MatchCase;
				}
				else
				{
					this.textDecorators &= (~TextDecorators.MatchCase);
				}
			}
		}

        /// <summary>
        /// Gets or sets whether the text search should exactly match the value.
        /// </summary>
		public bool MatchWholeWord
		{
			get { return (this.textDecorators & TextDecorators.WholeWord) != 0; }
			set 
			{ 
				if(value)
				{
					this.textDecorators |= TextDecorators.WholeWord;
				}
				else
				{
					this.textDecorators &= (~TextDecorators.WholeWord);
				}
			}
		}

		/// <summary>
		/// Gets or sets the SystemTextFields.
		/// </summary>
		public SystemTextFields[] TextSystemFields
		{
			get { return this.textSystemFields; }
			set { this.textSystemFields = value; }
		}

		/// <summary>
		/// Gets or sets the array of IDs of custom fields in which search should be performed.
		/// </summary>
		public long[] TextCustomFields
		{
			get { return this.textCustomFields; }
			set { this.textCustomFields = value; }
		}

		// Date Properties //

		/// <summary>
		/// Gets or sets the ComparisonEnum.
		/// </summary>
		public ComparisonEnum DateComparison
		{
			get { return this.dateComparison; }
			set { this.dateComparison = value; }
		}

		/// <summary>
		/// Gets or sets the first search date.
		/// </summary>
		public DateDescriptor Date1
		{
			get { return this.date1; }
			set { this.date1 = value; }
		}

		/// <summary>
		/// Gets or sets the second search value.  Only required if DateComparison is neither On, After, Before.
		/// </summary>
		public DateDescriptor Date2
		{
			get { return this.date2; }
			set { this.date2 = value; }
		}

		/// <summary>
		/// Gets or sets the SystemDateFields to include in the search.
		/// </summary>
		public SystemDateFields[] DateSystemFields
		{
			get { return this.dateSystemFields; }
			set { this.dateSystemFields = value; }
		}

		/// <summary>
		/// Gets or sets the array of IDs of the custom fields to include in the search.
		/// </summary>
		public long[] DateCustomFields
		{
			get { return this.dateCustomFields; }
			set { this.dateCustomFields = value; }
		}

		// Status properties //

		/// <summary>
		/// Gets or sets the array of StatusEnum values to search for.
		/// </summary>
		public StatusEnum[] Statuses
		{
			get { return this.statuses; }
			set { this.statuses = value; }
		}
		
		// WhereIAm properties //

		/// <summary>
		/// Gets or sets the array of DocRightsValue values to search for.
		/// </summary>
		public DocRightsEnum[] WhereIAm
		{
			get { return this.whereIAm; }
			set { this.whereIAm = value; }
		}

		// XML methods //
		
		/// <summary>
		/// Get or sets the serialized XML from this object.
		/// </summary>
		public string XML
		{
			get
			{
				XmlDocument doc = new XmlDocument();

				// create the root element
				XmlNode node = doc.CreateElement(SimpleABQLSearch.XML_ELEM_SEARCH);
				doc.AppendChild(node);

				// append the doc type filter if any
				if(this.docTypeFilter != DocTypeEnum.Multi)
				{
					XmlNode attr = doc.CreateAttribute(SimpleABQLSearch.XML_ATTR_DOC_TYPE);
					attr.Value = this.docTypeFilter.ToString();
					node.Attributes.SetNamedItem(attr);
				}

				if(this.searchText)
				{
					this.appendTextSearch(doc, node);
				}

				if(this.searchDate)
				{
					appendDateSearch(doc, node);
				}

				if(this.searchStatus)
				{
					appendStatuses(doc, node);
				}

				if(this.searchWhereIAm)
				{
					appendWhereIAm(doc, node);
				}

				StringWriter writer = new StringWriter();
				doc.Save(writer);
				return writer.ToString();
			}
			set
			{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(value);
				XmlNode root = doc.DocumentElement;
				XmlNode attr = root.Attributes.GetNamedItem(SimpleABQLSearch.XML_ATTR_DOC_TYPE);
				if(attr != null)
				{
					// Without the attribute the current filter is kept, not reset to Multi.
					this.docTypeFilter = (DocTypeEnum) Enum.Parse(typeof(DocTypeEnum), attr.Value);
				}
				// Each section found sets its search flag to true; each section missing sets it to
				// false.
				this.parseTextXML(root);
				this.parseDateXML(root);
				this.parseStatusXML(root);
				this.parseWhereIAmXML(root);
			}
		}

		/// <summary>
		/// Deserialize the Text part of the XML.
		/// </summary>
		/// <param name="mainNode">Root element of the XML document.</param>
		private void parseTextXML(XmlNode mainNode)
		{
			mainNode = mainNode.SelectSingleNode(SimpleABQLSearch.XML_ELEM_TEXT);
			if(mainNode == null)
			{
				this.searchText = false;
				return;
			}

			this.searchText = true;

			// get the Value node
			this.text = this.getXMLValue(mainNode);
			
			// get the Decorators attribute, if any
			XmlNode attr = mainNode.Attributes.GetNamedItem(SimpleABQLSearch.XML_ATTR_DECORATORS);
			if(attr != null)
			{
				this.textDecorators = (TextDecorators) Enum.Parse(typeof(TextDecorators), attr.Value);
			}

			// get the system field list
			object[] vals = this.getXMLSysemFields(mainNode, typeof(SystemTextFields));
			if(vals != null)
			{
				this.textSystemFields = new SystemTextFields[vals.Length];
				vals.CopyTo(this.textSystemFields, 0);
			}

			// get the custom field list
			this.textCustomFields = this.getXMLCustomFields(mainNode);
		}

		/// <summary>
		/// Deserialize the Date part of the XML.
		/// </summary>
		/// <param name="mainNode">Root element of the XML document.</param>
		private void parseDateXML(XmlNode mainNode)
		{
			mainNode = mainNode.SelectSingleNode(SimpleABQLSearch.XML_ELEM_DATE);
			if(mainNode == null)
			{
				this.searchDate = false;
				return;
			}

			this.searchDate = true;

			// get the comparison attribute
			XmlNode attr = mainNode.Attributes.GetNamedItem(SimpleABQLSearch.XML_ATTR_COMPARISON);
			if(attr == null)
			{
				throw new LogicException ("Missing attribute: Comparison", ServerErrorCodes.INVALID_XML);
			}
			this.dateComparison = (ComparisonEnum) Enum.Parse(typeof(ComparisonEnum), attr.Value);

			// get the first Date node
			this.date1 = this.getXMLDateValue(mainNode, SimpleABQLSearch.XML_ELEM_VALUE);
			
			// get the second Date node, if any
			this.date2 = this.getXMLDateValue(mainNode, SimpleABQLSearch.XML_ELEM_VALUE2);

			// get the system field list
			object[] vals = this.getXMLSysemFields(mainNode, typeof(SystemDateFields));
			if(vals != null)
			{
				this.dateSystemFields = new SystemDateFields[vals.Length];
				vals.CopyTo(this.dateSystemFields, 0);
			}

			// get the custom field list
			this.dateCustomFields = this.getXMLCustomFields(mainNode);
		}

		/// <summary>
		/// Deserialize the Status part of the XML.
		/// </summary>
		/// <param name="mainNode">Root element of the XML document.</param>
		private void parseStatusXML(XmlNode mainNode)
		{
			mainNode = mainNode.SelectSingleNode(SimpleABQLSearch.XML_ELEM_STATUS);
			if(mainNode == null)
			{
				this.searchStatus = false;
				return;
			}

			this.searchStatus = true;

			// get the status list
			string statusList = this.getXMLValue(mainNode); 
			// Split never returns an empty array, so an empty Value gives one empty entry, which
			// Enum.Parse rejects.
			string[] stats = statusList.Split(',');
			this.statuses = new StatusEnum[stats.Length];
			for(int i = 0; i < stats.Length; i++)
			{
				this.statuses[i] = (StatusEnum) Enum.Parse(typeof(StatusEnum), stats[i]);
			}
		}

		/// <summary>
		/// Deserialize the WhereIAm part of the XML.
		/// </summary>
		/// <param name="mainNode">Root element of the XML document.</param>
		private void parseWhereIAmXML(XmlNode mainNode)
		{
			mainNode = mainNode.SelectSingleNode(SimpleABQLSearch.XML_ELEM_WHERE_I_AM);
			if(mainNode == null)
			{
				this.searchWhereIAm = false;
				return;
			}

			this.searchWhereIAm = true;

			// get the doc rights list
			string rightsList = this.getXMLValue(mainNode); 
			string[] rights = rightsList.Split(',');
			this.whereIAm = new DocRightsEnum[rights.Length];
			for(int i = 0; i < rights.Length; i++)
			{
				this.whereIAm[i] = (DocRightsEnum) Enum.Parse(typeof(DocRightsEnum), rights[i]);
			}
		}

		private string getXMLValue(XmlNode node)
		{
			XmlNode valNode = node.SelectSingleNode(SimpleABQLSearch.XML_ELEM_VALUE);
			if(valNode == null)
			{
				throw new LogicException("Missing element: Value", ServerErrorCodes.INVALID_XML);
			}
			return valNode.InnerText;
		}

		private DateDescriptor getXMLDateValue(XmlNode parent, string nodeName)
		{
			XmlNode node = parent.SelectSingleNode(nodeName);
			if(node != null)
			{
				return new DateDescriptor(node);
			}
			return null;
		}

		private long[] getXMLCustomFields(XmlNode parent)
		{
			XmlNode node = parent.SelectSingleNode(SimpleABQLSearch.XML_ELEM_CUSTOM_FIELDS);
			if(node == null)
			{
				return null;
			}

			string val = node.InnerText;
			// An empty or blank list reads as null rather than an empty array.
			if(val == null || val.Trim().Length == 0)
			{
				return null;
			}
			string[] valList = val.Split(',');
			long[] fields = new long[valList.Length];
			for(int i = 0; i < valList.Length; i++)
			{
				fields[i] = long.Parse(valList[i]);
			}
			return fields;
		}

		private object[] getXMLSysemFields(XmlNode parent, Type enumType)
		{
			XmlNode node = parent.SelectSingleNode(SimpleABQLSearch.XML_ELEM_SYSTEM_FIELDS);
			if(node == null)
			{
				return null;
			}

			string val = node.InnerText;
			if(val == null || val.Trim().Length == 0)
			{
				return null;
			}
			string[] valList = val.Split(',');
			object[] fields = new object[valList.Length];
			for(int i = 0; i < valList.Length; i++)
			{
				fields[i] = Enum.Parse(enumType, valList[i]);
			}
			return fields;
		}

		/// <summary>
		/// Serialize the Text search and append to the document.
		/// </summary>
		/// <param name="doc">XmlDocument for the serialization.</param>
		/// <param name="mainNode">Root element of the XmlDocument.</param>
		private void appendTextSearch(XmlDocument doc, XmlNode mainNode)
		{
			XmlNode node = doc.CreateElement(SimpleABQLSearch.XML_ELEM_TEXT);
			mainNode.AppendChild(node);

			// set the decorators, if any
			if(this.textDecorators != TextDecorators.None)
			{
				XmlNode decorators = doc.CreateAttribute(SimpleABQLSearch.XML_ATTR_DECORATORS);
				decorators.Value = this.textDecorators.ToString();
				node.Attributes.SetNamedItem(decorators);
			}

			this.addValue(doc, node, this.text);

			// add the SystemFields
			this.addFields(doc, node, SimpleABQLSearch.XML_ELEM_SYSTEM_FIELDS, this.textSystemFields);

			// add the CustomFields
			this.addFields(doc, node, SimpleABQLSearch.XML_ELEM_CUSTOM_FIELDS, this.textCustomFields);
		}

		/// <summary>
		/// Serialize the Date search and append to the document.
		/// </summary>
		/// <param name="doc">XmlDocument for the serialization.</param>
		/// <param name="mainNode">Root element of the XmlDocument.</param>
		private void appendDateSearch(XmlDocument doc, XmlNode mainNode)
		{
			// create the root node
			XmlNode node = doc.CreateElement(SimpleABQLSearch.XML_ELEM_DATE);
			mainNode.AppendChild(node);

			// add Comparison to root node
			XmlAttribute attr = doc.CreateAttribute(SimpleABQLSearch.XML_ATTR_COMPARISON);
			attr.Value = this.dateComparison.ToString();
			node.Attributes.SetNamedItem(attr);

			// add date 1
			this.addDateValue(doc, node, SimpleABQLSearch.XML_ELEM_VALUE, this.date1);

			// add date 2
			this.addDateValue(doc, node, SimpleABQLSearch.XML_ELEM_VALUE2, this.date2);

			// add the SystemFields
			this.addFields(doc, node, SimpleABQLSearch.XML_ELEM_SYSTEM_FIELDS, this.dateSystemFields);

			// add the CustomFields
			this.addFields(doc, node, SimpleABQLSearch.XML_ELEM_CUSTOM_FIELDS, this.dateCustomFields);
		}

		/// <summary>
		/// Serialize the Status and append to the document.
		/// </summary>
		/// <param name="doc">XmlDocument for the serialization.</param>
		/// <param name="mainNode">Root element of the XmlDocument.</param>
		private void appendStatuses(XmlDocument doc, XmlNode mainNode)
		{
			// create the root node
			XmlNode node = doc.CreateElement(SimpleABQLSearch.XML_ELEM_STATUS);
			mainNode.AppendChild(node);

			// add the fields
			this.addFields(doc, node, SimpleABQLSearch.XML_ELEM_VALUE, this.statuses);
		}

		/// <summary>
		/// Serialize the WhereIAm and append to the document.
		/// </summary>
		/// <param name="doc">XmlDocument for the serialization.</param>
		/// <param name="mainNode">Root element of the XmlDocument.</param>
		private void appendWhereIAm(XmlDocument doc, XmlNode mainNode)
		{
			// create the root node
			XmlNode node = doc.CreateElement(SimpleABQLSearch.XML_ELEM_WHERE_I_AM);
			mainNode.AppendChild(node);

			// add the fields
			this.addFields(doc, node, SimpleABQLSearch.XML_ELEM_VALUE, this.whereIAm);
		}

		/// <summary>
		/// Add a value (typically text) to XML under a parent element.
		/// </summary>
		/// <param name="doc">XmlDocument containing the parent node.</param>
		/// <param name="parent">The parent node.</param>
		/// <param name="value">The value.</param>
		private void addValue(XmlDocument doc, XmlNode parent, string value)
		{
			XmlNode node = doc.CreateElement(SimpleABQLSearch.XML_ELEM_VALUE);
			node.AppendChild(doc.CreateTextNode(value));
			parent.AppendChild(node);
		}

		private void addDateValue(XmlDocument doc, XmlNode parent, string nodeName, DateDescriptor value)
		{
			if(value == null)
			{
				return;
			}

			XmlNode node = doc.CreateElement(nodeName);
			parent.AppendChild(node);
			value.AddToXML(doc, node);
		}

		private void addFields(XmlDocument doc, XmlNode parent, string nodeName, Array fields)
		{
			// Null or empty arrays write no element, which the parsers read back as null.
			if(fields == null || fields.GetLength(0) == 0)
			{
				return;
			}
			StringBuilder builder = new StringBuilder();
			for(int i = 0; i < fields.GetLength(0); i++)
			{
				builder.Append(fields.GetValue(i) + ",");
			}

			XmlNode node = doc.CreateElement(nodeName);
			// The trailing comma from the loop is dropped: values 3 and 5 give "3,5".
			node.AppendChild(doc.CreateTextNode(builder.ToString(0, builder.Length - 1)));
			parent.AppendChild(node);
		}

		#region ABQL
		/// <summary>
		/// Gets the corresponding ABQL string based upon the current SimpleABQLSearch.
		/// </summary>
		public string ABQL
		{
			get
			{
				StringBuilder builder = new StringBuilder();
				this.appendAccountIDClause = false;

				if(this.searchText)
				{
					this.appendTextABQL(builder);
				}

				if(this.searchDate)
				{
					this.appendDateABQL(builder);
				}

				if(this.searchStatus)
				{
					this.appendStatusABQL(builder);
				}

				if(this.searchWhereIAm)
				{
					this.appendWhereIAmABQL(builder);
				}

				if(this.docTypeFilter				!= DocTypeEnum.Multi)
				{
					if(builder.Length > 0)
					{
						builder.Append(" And ");
					}
					builder.Append("Doc.DocType = " + (int) this.docTypeFilter);
				}

				// This flag is only set while the ABQL getter runs the helpers above, so this
				// check must stay after them.
				if(this.appendAccountIDClause)
				{
					if(builder.Length > 0)
					{
						builder.Append(" And ");
					}
					builder.Append("Doc.Recipient.ID = " + this.accountID);
				}

				return builder.ToString();
			}
		}

		#region Private methods

		private void appendSingleFieldABQL(StringBuilder sb, string template, string field, bool appendOR)
		{
			if(appendOR)
			{
				sb.Append(" Or ");
			}
			sb.Append(string.Format(template, field));
		}

		/// <summary>
		/// Append an integer array as a sequence of numbers separated with commas.
		/// No commas will be added to the front or end of the sequence.
		/// </summary>
		/// <param name="sb"></param>
		/// <param name="arr"></param>
		private void appendIntArray(StringBuilder sb, Array arr)
		{
			for(int i = 0; i < arr.GetLength(0); i++)
			{
				// Enum values are written as their integer values, not their names.
				sb.Append(Convert.ChangeType(arr.GetValue(i), typeof(int)));
				sb.Append(",");
			}
			// remove last comma
			sb.Length -= 1;
		}

		#region text search helpers

		private void appendTextABQL(StringBuilder sb)
		{
			// Text is always the first clause, so no leading " And " is needed here.
			sb.Append("(");

			string abqlTemplate = this.getTextABQLTemplate();

			// first append all the System Fields
			if(this.textSystemFields != null)
			{
				string field;
				for(int i = 0; i < this.textSystemFields.Length; i ++)
				{
					switch(this.textSystemFields[i])
					{
						case SystemTextFields.Subject: 				field = "Doc.Subject"; break;
						case SystemTextFields.ParentSubject: 		field = "Doc.Parent.Subject"; break;
						case SystemTextFields.Description: 			field = "Doc.Description"; break;
						case SystemTextFields.ParentDescription: 	field = "Doc.Parent.Description"; break;
						case SystemTextFields.Reference:			field = "Doc.Reference"; break;
						case SystemTextFields.Activities:			field = "Doc.Activity.Description"; break;
						case SystemTextFields.DecidedBy:			field = "Doc.DecidedBy"; break;
						case SystemTextFields.Agenda:				field = "Doc.Agenda"; break;
						case SystemTextFields.MinutedBy:			field = "Doc.MinutedBy"; break;
						case SystemTextFields.ScratchPad:			field = "Doc.ScratchPad"; break;
						default: throw new ArgumentException("Unexpected SystemTextFields value: " + this.textSystemFields[i]);
					}
					// Or is placed before every field except the first; custom fields also get one
					// when system fields came before.
					this.appendSingleFieldABQL(sb, abqlTemplate, field, i > 0);
				}
			}

			// then all the Custom Fields
			if(this.textCustomFields != null)
			{
				for(int i = 0; i < this.textCustomFields.Length; i ++)
				{
					this.appendSingleFieldABQL(
						sb, 
						abqlTemplate, 
						"F" + this.textCustomFields[i], 
						i > 0 || (this.textSystemFields != null && this.textSystemFields.Length > 0));
				}
			}
			
			sb.Append(")");
		}

		/// <summary>
		/// Build the Like template for the text search; {0} stands for the field.
		/// </summary>
		/// <returns></returns>
		private string getTextABQLTemplate()
		{
			// Brackets are escaped first so the brackets added for % and _ are not escaped again;
			// "a_b" becomes "a[_]b" and then "%a[_]b%".
			string wrapped = this.text.Replace("[", "[[]").Replace("%", "[%]").Replace("_", "[_]");
			if(!this.MatchStart)
			{
				wrapped = "%" + wrapped;
			}
			if(!this.MatchEnd)
			{
				wrapped = wrapped + "%";
			}
            StringBuilder template = new StringBuilder();
            template.Append("{0} Like " + toTemplateLiteral(wrapped));
            if(this.MatchCase)
			{
				// The case and whole-word checks use the raw text, not the wildcard-escaped form
				// used by Like.
				template.Append(" And dbo.LikeMatchCase({0}, " + toTemplateLiteral(this.text) + ")");
			}
			if(this.MatchWholeWord)
			{
				template.Append(" And dbo.ContainsWholeWord({0}, " + toTemplateLiteral(this.text) + ")");
			}
			return template.ToString();
		}

		/// <summary>
		/// Quote a value as an ABQL string literal for use inside a format template.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		private static string toTemplateLiteral(string value)
		{
			// Single quotes are doubled inside the literal, so "O'Neil" becomes 'O''Neil'.
			string quoted = "'" + value.Replace("'", "''") + "'";
			// Braces are doubled because the result is used as a string.Format template where {0}
			// stands for the field.
			return quoted.Replace("{", "{{").Replace("}", "}}");
		}
		#endregion

		#region date helpers

		private void appendDateABQL(StringBuilder sb)
		{
			if(sb.Length > 0)
			{
				sb.Append(" And ");
			}

			sb.Append("(");

			string abqlTemplate = this.getDateABQLTemplate();
			// first append all the System Fields
			if(this.dateSystemFields != null)
			{
				string field;
				for(int i = 0; i < this.dateSystemFields.Length; i ++)
				{
					switch(this.dateSystemFields[i])
					{
						case SystemDateFields.StartDate: 			field = "Doc.StartDate"; break;
						case SystemDateFields.CreatedOn: 			field = "Doc.CreatedOn"; break;
						case SystemDateFields.DueDate: 				field = "Doc.DueDate"; break;
						case SystemDateFields.OriginalDueDate: 		field = "Doc.OriginalDueDate"; break;
						case SystemDateFields.StatusDate:			
							field = "Doc.Recipient.StatusDate"; 
							// Recipient status dates belong to a recipient row, so the query is
							// later limited to this account's recipient row.
							this.appendAccountIDClause = true; break;
						case SystemDateFields.PublishDate:			field = "Doc.PublishDate"; break;
						case SystemDateFields.DecidedOn:			field = "Doc.DecidedOn"; break;
						case SystemDateFields.EndDate:				field = "Doc.EndDate"; break;
						default: throw new ArgumentException("Unexpected SystemDateFields value: " + this.dateSystemFields[i]);
					}
					this.appendSingleFieldABQL(sb, abqlTemplate, field, i > 0);
				}
			}

			// then all the Custom Fields
			if(this.dateCustomFields != null)
			{
				for(int i = 0; i < this.dateCustomFields.Length; i ++)
				{
					this.appendSingleFieldABQL(
						sb, 
						abqlTemplate, 
						"F" + this.dateCustomFields[i], 
						i > 0 || (this.dateSystemFields != null && this.dateSystemFields.Length > 0));
				}
			}
			
			sb.Append(")");
		}

		private string getDateABQLTemplate()
		{
			StringBuilder builder = new StringBuilder("{0} ");

			// appent the comparison
			switch(this.dateComparison)
			{
				case ComparisonEnum.After:		builder.Append("> "); break;
				case ComparisonEnum.Before:		builder.Append("< "); break;
				// Between and NotBetween take a second date joined with " And "; if Date2 is null
				// the clause ends after the first date.
				case ComparisonEnum.Between:	builder.Append("Between "); break;
				case ComparisonEnum.NotBetween:	builder.Append("Not Between "); break;
				case ComparisonEnum.NotOn:		builder.Append("<> "); break;
				case ComparisonEnum.On:			builder.Append("= "); break;
				case ComparisonEnum.OnOrAfter:	builder.Append(">= "); break;
				case ComparisonEnum.OnOrBefore:	builder.Append("<= "); break;
			}

			// append the first date
			builder.Append(this.date1.ABQL);

			// append second date
			if(this.date2 != null && (this.dateComparison == ComparisonEnum.Between || 
				 this.dateComparison == ComparisonEnum.NotBetween))
			{
				builder.Append(" And " + this.date2.ABQL);
			}

			return builder.ToString();
		}
		#endregion

		#region status helpers
		private void appendStatusABQL(StringBuilder sb)
		{
			if(sb.Length > 0)
			{
				sb.Append(" And ");
			}
			sb.Append("(");

			// do the Task rows separately
			if(this.docTypeFilter== DocTypeEnum.Task ||
				this.docTypeFilter == DocTypeEnum.Multi)
			{
				// Recipient status is per recipient, so the account clause is forced on whenever
				// Task rows are searched.
				this.appendAccountIDClause = true;

				sb.Append("Doc.Recipient.UserStatus In(");
				this.appendIntArray(sb, this.statuses);

				sb.Append(")");
			}

			// now do the Doc rows
			if(this.docTypeFilter != DocTypeEnum.Task)
			{
				// Doc.Status does not apply to regular tasks
				if(this.docTypeFilter == DocTypeEnum.Multi)
				{
					sb.Append(" OR ");
				}

				sb.Append("Doc.Status In(");
				this.appendIntArray(sb, this.statuses);

				sb.Append(")");
			}

			sb.Append(")");
		}
		#endregion

		#region WhereIAm helpers
		private void appendWhereIAmABQL(StringBuilder sb)
		{
			if(sb.Length > 0)
			{
				sb.Append(" And ");
			}

			// Access rights are per recipient, so the result must be limited to this account.
			this.appendAccountIDClause = true;
			sb.Append("Doc.Recipient.AccessRight In(");
			this.appendIntArray(sb, this.whereIAm);
			sb.Append(")");
		}
		#endregion

		#endregion
		#endregion
	}
}
