using System;
using System.Xml;
using System.Globalization;
using SelraNia.Common.Logging;

namespace SelraNia.Common.ABQL.SimpleSearch
{
	/// <summary>
	/// Container for date information.
	/// </summary>
	public class DateDescriptor
	{
		#region Fields
		/// <summary>
		/// Only the fields that match dateType are set; the others keep their default values.
		/// </summary>
		private DateType						dateType;
		private int								relativeOffset;
		private ReservedWords.DateUnits			relativeUnit;
		private DateTime						exactDate;
		private ReservedWords.DateConstants		dateConstant;

		#region XML-related constants
		private const string	XML_ATTR_DATE_TYPE = "DateType";
		private const string	XML_ATTR_UNIT = "Unit";
		#endregion
		#endregion

		#region Constructors
		/// <summary>
		/// Use this constructor for an Exact date query.
		/// </summary>
		/// <param name="exactDate"></param>
		public DateDescriptor(DateTime exactDate)
		{
			this.exactDate = exactDate;
			this.dateType = DateType.Exact;
		}

		/// <summary>
		/// Use this constructor for a relative date query.
		/// </summary>
		/// <param name="relativeOffset"></param>
		/// <param name="unit"></param>
		public DateDescriptor(int relativeOffset, ReservedWords.DateUnits unit)
		{
			this.relativeOffset = relativeOffset;
			this.relativeUnit = unit;
			this.dateType = DateType.Relative;
		}

		/// <summary>
		/// Use this constructor for a Constant date query.
		/// </summary>
		/// <param name="dateConstant"></param>
		public DateDescriptor(ReservedWords.DateConstants dateConstant)
		{
			this.dateConstant = dateConstant;
			this.dateType = DateType.Constant;
		}
		#endregion

		#region Properties
		public DateType DateType
		{
			get { return this.dateType; }
		}
		
		public int RelativeOffset
		{
			get { return this.relativeOffset; }
		}

		public ReservedWords.DateUnits RelativeUnit
		{
			get { return this.relativeUnit; }
		}
		
		public ReservedWords.DateConstants DateConstant
		{
			get { return this.dateConstant; }
		}

		public DateTime ExactDate
		{
			get { return this.exactDate; }
		}

		/// <summary>
		/// Get the Abql
		/// </summary>
		public string ABQL
		{
			get
			{
				switch(this.dateType)
				{
					case DateType.Constant: return this.dateConstant.ToString();
					// The short date uses the current culture, so text from another culture may
					// not parse back.
					case DateType.Exact: return this.exactDate.ToShortDateString();
					case DateType.Relative: 
						// Zero and negative offsets both map to LastX: offset -3 in Weeks gives
						// "LastX(3,Weeks)", and 2 in Days gives "NextX(2,Days)".
						ReservedWords.Functions function = this.relativeOffset > 0 ? 
							ReservedWords.Functions.NextX : ReservedWords.Functions.LastX;
						return $"{function}({Math.Abs(this.relativeOffset)},{this.relativeUnit})";
				default: throw new InvalidOperationException("Invalid DateType: " + this.dateType);
				}
			}
		}
		#endregion

		#region Interface methods
		/// <summary>
		/// Add the DateDescriptor to XML.
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="node"></param>
		internal void AddToXML(XmlDocument doc, XmlNode node)
		{
			// add the DateType attribute
			XmlAttribute attr = doc.CreateAttribute(DateDescriptor.XML_ATTR_DATE_TYPE);
			attr.Value = this.dateType.ToString();
			node.Attributes.SetNamedItem(attr);

			switch(this.dateType)
			{
				case DateType.Constant: 
					node.AppendChild(doc.CreateTextNode(this.dateConstant.ToString()));
					break;
				case DateType.Exact: 
					node.AppendChild(doc.CreateTextNode(this.exactDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
					break;
				case DateType.Relative:
					// add the Unit attribute
					attr = doc.CreateAttribute(DateDescriptor.XML_ATTR_UNIT);
					attr.Value = this.relativeUnit.ToString();
					node.Attributes.SetNamedItem(attr);
					// add the offset
					node.AppendChild(doc.CreateTextNode(this.relativeOffset.ToString()));
					break;
			}
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Construct from XmlNode.
		/// </summary>
		/// <param name="node"></param>
		internal DateDescriptor(XmlNode node)
		{
			// get the DateType
			XmlNode attr = node.Attributes.GetNamedItem(DateDescriptor.XML_ATTR_DATE_TYPE);
			if(attr == null)
			{
				throw new LogicException("Missing attribute DateType", ServerErrorCodes.INVALID_XML);
			}
			// Enum.Parse throws for names it does not know; only Unit and DateType are checked for
			// being missing.
			this.dateType = (DateType) Enum.Parse(typeof(DateType), attr.Value);
			switch(this.dateType)
			{
				case DateType.Constant: 
					this.dateConstant = (ReservedWords.DateConstants) Enum.Parse(typeof(ReservedWords.DateConstants), node.InnerText);
					break;
				case DateType.Exact: 
					// AddToXML writes a culture-independent date; older text written as a
					// current-culture short date is still read with DateTime.Parse.
					DateTime parsedDate;
					if(!DateTime.TryParseExact(node.InnerText, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedDate))
					{
						parsedDate = DateTime.Parse(node.InnerText);
					}
					this.exactDate = parsedDate;
					break;
				case DateType.Relative:
					// get the relative offset
					this.relativeOffset = int.Parse(node.InnerText);
					// get the date unit
					attr = node.Attributes.GetNamedItem(DateDescriptor.XML_ATTR_UNIT);
					if(attr == null)
					{
						throw new LogicException("Missing attribute Unit", ServerErrorCodes.INVALID_XML);
					}
					this.relativeUnit = (ReservedWords.DateUnits) Enum.Parse(typeof(ReservedWords.DateUnits), attr.Value);
					break;
			}
		}
		#endregion
	}
}
