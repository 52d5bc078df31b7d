/*
 * Calendar combo that shows only a date: it replaces the base's full date-time pattern with the
 * current UI culture's short date pattern.
 */
namespace SelraNia.Client.UI.CommonControls
{
	/// <summary>
	/// Summary description for ABDateOnlyCalendarCombo.
	/// </summary>
	public class ABDateOnlyCalendarCombo : ABDateTimeCalendarCombo
	{
		#region Ctor
		public ABDateOnlyCalendarCombo()
		{
			this.CustomFormat = System.Threading.Thread.CurrentThread.CurrentUICulture.DateTimeFormat.ShortDatePattern;
		}
		#endregion Ctor
	}
}
