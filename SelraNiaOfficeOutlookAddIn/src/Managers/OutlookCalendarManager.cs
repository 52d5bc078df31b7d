using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.View;
using SelraNia.Client.View.Properties;
using SelraNia.Common.Entities.Objects.Appointment;
using SelraNia.Client.UI.MessageBoxExLib;
using Microsoft.Office.Interop.Outlook;
using System.Text;
using Application = Microsoft.Office.Interop.Outlook.Application;
using SelraNia.Client.View.Forms;

#pragma warning disable 1587
/// <summary> 
/// Outlook Manager for working with Appointments (Calendar Items).
/// Allows: 
///     CreateNotification (Send Appointment to Meeting Dialog)
///     Open (Open Meeting by Outlook Appointment(Calendar Item))
///     Copy/Paste (Copy Appointment info to SelraNia Application as plain text + html)
/// </summary>
#pragma warning restore 1587
/// 
namespace SelraNia.Office.OutlookAddIn.Managers
{
	public static partial class OutlookCalendarManager
	{
		/// <summary>
		/// Opens the related existing meeting (contains the given calendar reference).
		/// If there exist more than one meeting with the same calendar reference,
		/// we will open the related meeting list containing the given calendar reference.
		/// </summary>
		/// <param name="appointmentItem">
		/// The Writeable Outlook Appointment (Calendar Item) Object that need be opened.
		/// </param>
		/// <returns>
		/// Nothing.
		/// </returns>
		public static object OpenDocsByCalendarReference(ref AppointmentItem appointmentItem)
		{
			// A ref parameter cannot be used inside the anonymous method, so it works on a copy.
			AppointmentItem appointment = appointmentItem;
			return (M2O.One2M(delegate()
            {					
							string calendarReference = GetCalendarReference(ref appointment);
							long userAccountID =  ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
							List<CalendarReferenceItem> calendarList = ClientProxy.Instance.EntityAPI.GetDocsByCalendarReference(userAccountID, calendarReference);
							// An empty list opens nothing; exactly one match opens that meeting,
							// and several matches open a list dialog instead.
							if (calendarList.Count >= 1)
							{
								long userID = userAccountID;
								try
								{
									// The DELEGATE property may be missing or unparsable; any
									// exception falls back to the current account. If TryParse
									// fails it writes zero into userID.
									if (appointment.ItemProperties["DELEGATE"] != null)
									{
										long.TryParse(appointment.ItemProperties["DELEGATE"].Value.ToString(), out userID);
									}
								}
								catch (System.Exception exp)
								{
									//Expected Exception---it's ok.
									userID = userAccountID;
								}
							    if (calendarList.Count == 1)
								{
									// The user to open as must be one of the meeting's delegates:
									// the delegate from the appointment first, then the current
									// account, otherwise the user chooses one in a dialog.
									if (!calendarList[0].DelegatesIDs.Contains(userID))
									{
										if (calendarList[0].DelegatesIDs.Contains(userAccountID))
										{
											userID = userAccountID;
										}
										else
										{
											AddInManager.Instance.ClientAPI.GetDelegateFromDelegateChooserDialog(calendarList[0].DelegatesIDs, ref userID);
										}
									}
									AddInManager.Instance.ClientAPI.Open(userID, calendarList[0].ID);
								}
								else
								{
									AddInManager.Instance.ClientAPI.OpenMeetingListDialog(calendarList,userID);
								}                             
							}
                            return null;
        }));
	}
	
	/// <summary>
	/// Opens the Appointment (calendar item) that has a representative meeting in SelraNia.
	/// This method use to show an appointment that already has representative meeting (only).
	/// </summary>
	/// <param name="appointmentItem">
	/// The Writeable Outlook Appointment (Calendar Item) Object that need be opened.
	/// </param>
	/// <returns>
	/// The result of the appointment to meeting dialog, or null if the appointment is not saved.
	/// </returns>
	
	public static object OpenAppointmentToMeetingDialog(ref AppointmentItem appointmentItem)
	{
			// An unsaved appointment is refused, because the meeting needs the saved item's data.
			if (appointmentItem.Saved == false)
			{
					// "The appointment need be saved before creation of meeting";
					LocalizedMessageBox.Show(Resources.AppointmentNotSaved);
					return null;
			}	
			Appointment appointment = GetAppointment(ref appointmentItem);
			return AddInManager.Instance.ClientAPI.OpenAppointmentToMeetingDialog(appointment);            
	}
	
	/// <summary>
	/// Returns the Appointment object for the selected Writeable Outlook Appointment (Calendar Item).
	/// </summary>
	/// <param name="appointmentItem">
	/// The Writeable Outlook Appointment (Calendar Item) Object that need be converted to Appointment.
	/// </param>
	/// <returns>
	/// The Appointment object that generated from the outlookAppointment.
	/// </returns>
	
	public static Appointment GetAppointment(ref AppointmentItem appointmentItem)
	{
			// On failure the error is shown and a partly filled Appointment is still returned,
			// with every field set before the failing line.
			Appointment appointment=new Appointment();
			try
			{
					appointment.CalendarReference = GetCalendarReference(ref appointmentItem);
					appointment.Recipients = GetRecipients(ref appointmentItem);
					appointment.Subject = appointmentItem.Subject;
					appointment.Description = appointmentItem.Body;
					appointment.Location = appointmentItem.Location;
					appointment.StartDate = appointmentItem.Start;
					appointment.DescriptionHTML = GetHtml(ref appointmentItem);
    #pragma warning disable 168
			}catch(System.Exception ex)
			{
					MessageBox.Show("Message=" + ex.Message + "\r\nStackTrace=" + ex.StackTrace);
			}
    #pragma warning restore 168
			return appointment;
	}	
	
	/// <summary>
	/// Get the Recipients of the given Writeable Outlook Appointment (Calendar Item).
	/// </summary>
	/// <param name="oAppointmentItem">
	/// The Writeable Outlook Appointment (Calendar Item) Object that need be converted.
	/// </param>
	/// <returns>
	/// String[] of the Recipients of the given appointment.
	/// </returns>
	
	private static string[] GetRecipients(ref AppointmentItem oAppointmentItem)
	{
			// Addresses are joined with "; " and split again, so empty entries drop out. A
			// recipient with no address yields no entry.
			string recipients="";
			
			Recipients outlookRecipients = oAppointmentItem.Recipients;
			if (outlookRecipients != null)
			{
					string separator="";
					foreach (Recipient recipient in outlookRecipients)
					{
							recipients += separator + recipient.Address;
							separator="; ";
					}
			}
			
			// An appointment with no recipients gives an empty array, never null.
			return recipients.Split(new[]{"; "}, StringSplitOptions.RemoveEmptyEntries);
	}	
	
	/// <summary>
	/// Get the Calendar Reference of the given Writeable Outlook Appointment (Calendar Item).
	/// </summary>
	/// <param name="appointmentItem">
	/// The Writeable Outlook Appointment (Calendar Item) Object that need be converted.
	/// the calendar reference.
	/// </param>
	/// <returns>
	/// String that contains the calendar reference of the given appointment.
	/// </returns>
	
	private static string GetCalendarReference(ref AppointmentItem appointmentItem)
	{
			// GlobalAppointmentID is the key that links an appointment to its meetings, so the
			// same value must be used when creating and when looking up.
			return appointmentItem.GlobalAppointmentID; // GlobalAppointmentID or ConversationID
	}
	
	/// <summary>
	/// Converts the Writeable Outlook Appointment (Calendar Items) that Stored in UTF-Encoding to Hebrew HTML.
	/// </summary>
	/// <param name="gibberish">
	/// The text that store in UTF-Encoding.
	/// </param>
	/// <returns>
	/// String of the Converted Text to Hebrew.
	/// </returns>
	
	private static string ToProperHebrew(string gibberish)
	{
			// Re-encodes the string's characters as code page 1255 bytes and decodes those bytes
			// as UTF-8. Bytes that are not valid UTF-8 become replacement characters.
			var wintohe = Encoding.GetEncoding(1255).GetBytes(gibberish);
			return Encoding.GetEncoding("UTF-8").GetString(wintohe);
	}
	
	/// <summary>
	/// Paste the Writeable Outlook Appointment (Calendar Items) to the new created meeting.
	/// </summary>
	/// <param name="oAppointmentItem">
	/// The Writeable Outlook Appointment (Calendar Item) Object for pasting the copied text inside the new created meeting.
	/// </param>
	/// <returns>
	/// nothing.
	/// </returns>
	
	public static void Paste(ref AppointmentItem oAppointmentItem)
	{
			PasteHtml(ref oAppointmentItem);
	}
		
	
	
}
}
