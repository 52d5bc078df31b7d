/*
 * Maps layout names to compiled XSLT transforms; the getter returns null for a missing key, while
 * Add throws on a duplicate key.
 */
using System;
using System.Collections;
using System.Xml.Xsl;

namespace SelraNia.Common.ReportService
{
	public class ReportTransforms : DictionaryBase
	{
		public XslCompiledTransform this[ String key ]
		{
			get { return (XslCompiledTransform)Dictionary[key]; }
			set { Dictionary[key] = value; }
		}

		public void Add( String key, XslCompiledTransform transform )
		{
			Dictionary.Add( key, transform );
		}

    }
}
