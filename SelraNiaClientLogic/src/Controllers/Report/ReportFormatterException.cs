/*
 * Exception type for report formatting errors; its constructors only forward the message and the
 * inner exception to ApplicationException.
 */
using System;

namespace SelraNia.Client.Logic.Controllers.Report
{
	public class ReportFormatterException : ApplicationException
	{
		public ReportFormatterException()
		{
		}

		public ReportFormatterException(String message)
			: base(message)
		{
		}

		public ReportFormatterException(String message, Exception inner)
			: base(message, inner)
		{
		}
	}
}
