using SelraNia.Common.Types;
using System;

namespace SelraNia.Common.ReportService
{
	/// <summary>
	/// 
	/// </summary>
	public static class ReportBuilder
	{
		/// <summary>
		/// 
		/// </summary>
		/// <param name="layoutType">
		/// </param>
		/// <param name="userID">
		/// </param>
		/// <param name="userName">
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// </exception>
		/// <exception cref="ArgumentException">
		/// </exception>
		public static IReport GetInstance(LayoutType layoutType, long userID, string userName)
		{
			return GetInstance(layoutType, userID, userName, ReportOptions.None);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="layoutType">
		/// </param>
		/// <param name="userID">
		/// </param>
		/// <param name="userName">
		/// </param>
		/// <param name="options">
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// </exception>
		/// <exception cref="ArgumentException">
		/// </exception>
		public static IReport GetInstance(LayoutType layoutType, long userID, string userName, ReportOptions options)
		{
			// The user ID must be positive; zero is rejected too.
			if (userID <= 0)
			{
				throw new ArgumentException("Argument can't be negative.", "userID");
			}

			if (userName == null)
			{
				throw new ArgumentNullException("userName");
			}
			else if (userName == string.Empty)
			{
				throw new ArgumentException("Argument can't be empty.", "userName");
			}

			IReport report;

			// Each layout maps to one concrete report class; any other layout throws a plain
			// Exception.
			switch (layoutType)
			{
				case LayoutType.Document:
					report = new ReportDocument(userID, userName);
					break;

				case LayoutType.Table:
					report = new ReportTable(userID, userName);
					break;

				case LayoutType.Viewless:
					report = new ViewlessReport(userID, userName);
					break;

				default:
					throw new Exception("This layout type is not supported.");
			}

			report.Options = options;
			return report;
		}
	}
}
