using System;
using System.Net;
using System.Windows.Forms;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Common.Logging;
using Microsoft.Office.Interop.Outlook;

namespace SelraNia.Office.OutlookAddIn.Managers
{
	/// <summary>
	/// The appointment text half of OutlookCalendarManager: the appointment body as HTML, and the
	/// step that runs an appointment action for a meeting lookup.
	/// </summary>
	public static partial class OutlookCalendarManager
	{
		/// <summary>
		/// Meeting to Outlook: runs an action that maps one Outlook appointment to its SelraNia
		/// meetings (one or many). A failure is logged and shown to the user, and gives null.
		/// </summary>
		private static class M2O
		{
			internal delegate object Mapping();

			internal static object One2M(Mapping mapping)
			{
				try
				{
					return mapping();
				}
				catch (System.Exception ex)
				{
					Log.ClientLog.Error("Error while opening the meetings of an appointment.", ex);
					LocalizedMessageBox.Show(ex.Message);
					return null;
				}
			}
		}

		/// <summary>
		/// The appointment's body as an HTML fragment: the text is encoded and its line breaks kept.
		/// </summary>
		private static string GetHtml(ref AppointmentItem appointmentItem)
		{
			string body = appointmentItem.Body ?? string.Empty;
			string encoded = WebUtility.HtmlEncode(body).Replace("\r\n", "\n").Replace("\n", "<br/>");
			return "<html><body>" + encoded + "</body></html>";
		}

		/// <summary>
		/// Puts the appointment's body on the clipboard as HTML and as text, ready to be pasted into
		/// the new meeting.
		/// </summary>
		private static void PasteHtml(ref AppointmentItem oAppointmentItem)
		{
			DataObject data = new DataObject();
			data.SetData(DataFormats.Html, GetHtml(ref oAppointmentItem));
			data.SetData(DataFormats.UnicodeText, oAppointmentItem.Body ?? string.Empty);
			Clipboard.SetDataObject(data, true);
		}
	}
}
