using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Globalization;
using System.Diagnostics;
using SelraNia.Common.Helpers;
using System.Collections.Generic;

// SELRANIA CLIENT API
using SelraNia.Client.API;
using SelraNia.Client.Common.Enums;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Client.Common.IPC;
using SelraNia.Client.Common.IPC.Exceptions;
using SelraNia.Common;
using SelraNia.Common.Logging;
using SelraNia.Office.OutlookAddIn.UI.Resx;

using SelraNia.Office.OutlookAddIn.Managers;
using System.Resources;
using SelraNia.Client.Common.Interfaces;
using Microsoft.Win32;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Core;
using Exception = System.Exception;

namespace SelraNia.Office.OutlookAddIn
{
	/// <summary>
	/// The object for implementing an Add-in.
	/// </summary>
	/// <seealso class='IDTExtensibility2' />
	[GuidAttribute("4D0B2260-AD3D-4EC4-B2AC-5563B2837D34"), ProgId("SelraNia.OutlookAddIn.Connect")]
	public class Connector : Extensibility.IDTExtensibility2, IRibbonExtensibility, IReflect
	{
		#region Reflection properties - initial support if the Ribbon methods

		public delegate object AppointmentAction(Microsoft.Office.Core.IRibbonControl control);
		AppointmentItem appointmentItem;

		/// <summary>
		/// Outlook creates this class through COM, so it needs a public parameterless constructor.
		/// </summary>
		public Connector()
		{
		}

		/// <summary>
		/// Every host callback forwards to the AddInManager singleton and only logs exceptions, so
		/// a failure never reaches Outlook.
		/// </summary>
		public void OnConnection(object application, Extensibility.ext_ConnectMode connectMode, object addInInst, ref Array custom)
		{
			try
			{
				AddInManager.Instance.AddIn_OnConnection(application, connectMode, addInInst, ref custom);
			}
			catch (Exception ex)
			{
				Log.ClientLog.Error(ex.Message, ex);
			}
		}

		public void OnStartupComplete(ref Array custom)
		{
			try
			{
				AddInManager.Instance.AddIn_OnStartupComplete(ref custom);
			}
			catch (Exception ex)
			{
				Log.ClientLog.Error(ex.Message, ex);
			}
		}

		public void OnDisconnection(Extensibility.ext_DisconnectMode disconnectMode, ref Array custom)
		{
			try
			{
				AddInManager.Instance.AddIn_OnDisconnection(disconnectMode, ref custom);
			}
			catch (Exception ex)
			{
				Log.ClientLog.Error(ex.Message, ex);
			}
		}

		public void OnAddInsUpdate(ref Array custom)
		{
			try
			{
				AddInManager.Instance.AddIn_OnAddInsUpdate();
			}
			catch (Exception ex)
			{
				Log.ClientLog.Error(ex.Message, ex);
			}
		}

		public void OnBeginShutdown(ref Array custom)
		{
			try
			{
				AddInManager.Instance.AddIn_OnBeginShutdown(ref custom);
			}
			catch (Exception ex)
			{
				Log.ClientLog.Error(ex.Message, ex);
			}
		}

		/// <summary>
		/// Runs during COM registration of the assembly to add the add-in to Outlook's
		/// registration.
		/// </summary>
		[System.Runtime.InteropServices.ComRegisterFunction]
		public static void Register(Type t)
		{
			SelraNia.Common.Helpers.RegistrationHelper.RegisterOutlookAddIn();
		}

		[System.Runtime.InteropServices.ComUnregisterFunction]
		public static void Unregister(Type t)
		{
			SelraNia.Common.Helpers.RegistrationHelper.UnregisterOutlookAddIn();
		}

		#region IRibbonExtensibility Members

		/// <summary>
		/// Outlook asks for the ribbon XML of each kind of window it opens (explorer, appointment
		/// inspector, ...). The XML comes from the add-in manager; null means no custom UI.
		/// </summary>
		public string GetCustomUI(string RibbonID)
		{
			try
			{
				AddInManager.RibbonXmlRequested = true;
				return AddInManager.Instance.GetRibbonXml(RibbonID);
			}
			catch (Exception ex)
			{
				HandleInvokeError(ex);
				return null;
			}
		}

		#endregion

		private void OpenAppointmentToMeetingDialog_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref System.Boolean CancelDefault)
		{
			if (appointmentItem != null)
				OutlookCalendarManager.OpenAppointmentToMeetingDialog(ref appointmentItem);
		}



		#region IReflect Members

		/// <summary>
		/// Return the Field that matches the supplied name and binding attributes.
		/// This method is called when the Ribbon is initializing.
		///  Passes the call to the ribbon reflection invoker.
		/// </summary>
		/// <param name="name">Field name to match</param>
		/// <param name="bindingAttr">Binding Attributes to match</param>
		/// <returns>Matched System.Reflection.FieldInfo</returns>
		public FieldInfo GetField(string name, BindingFlags bindingAttr)
		{
			try
			{
				// Without ribbon support the reflection calls return null, so Outlook finds no
				// ribbon members on this object.
				if (!RibbonSupport && !RibbonInspectorSupport)
				{
					return null;
				}

				return AddInManager.Instance.RibbonReflectionInvoker.GetField(name, bindingAttr);
			}
			catch (Exception ex)
			{
				// The exception is logged and then rethrown, so the host still sees the failure.
				HandleInvokeError(ex);
				throw;
			}
		}

		/// <summary>
		/// Return an array of qualifying Fields. This method is called when the Ribbon is initializing.
		///  Passes the call to the ribbon reflection invoker.
		/// </summary>
		/// <param name="bindingAttr">Binding Attr to match</param>
		/// <returns>System.Reflection.FieldInfo[]</returns>
		public FieldInfo[] GetFields(BindingFlags bindingAttr)
		{
			try
			{
				if (!RibbonSupport && !RibbonInspectorSupport)
				{
					return null;
				}

				return AddInManager.Instance.RibbonReflectionInvoker.GetFields(bindingAttr);
			}
			catch (Exception ex)
			{
				HandleInvokeError(ex);
				throw;
			}
		}

		/// <summary>
		/// Return MemberInfo[] that matches the supplied name and binder attribute.
		/// this method is called when the Ribbon is initializing.
		/// Passes the call to the ribbon reflection invoker.
		/// </summary>
		/// <param name="name">name of member to match</param>
		/// <param name="bindingAttr">Binding Attributes</param>
		/// <returns>System.Reflection.MemberInfo[]</returns>
		public MemberInfo[] GetMember(string name, BindingFlags bindingAttr)
		{
			try
			{
				if (!RibbonSupport && !RibbonInspectorSupport)
				{
					return null;
				}

				return AddInManager.Instance.RibbonReflectionInvoker.GetMember(name, bindingAttr);
			}
			catch (Exception ex)
			{
				HandleInvokeError(ex);
				throw;
			}
		}

		/// <summary>
		/// Return MemberInfo[] that matches the supplied Binder attribute.
		/// this method is called when the Ribbon is initializing.
		/// Passes the call to the ribbon reflection invoker.
		/// </summary>
		/// <param name="bindingAttr">Binding Attributes</param>
		/// <returns>System.Reflection.MemberInfo[]</returns>
		public MemberInfo[] GetMembers(BindingFlags bindingAttr)
		{
			try
			{
				if (!RibbonSupport && !RibbonInspectorSupport)
				{
					return null;
				}

				return AddInManager.Instance.RibbonReflectionInvoker.GetMembers(bindingAttr);
			}
			catch (Exception ex)
			{
				HandleInvokeError(ex);
				throw;
			}
		}

		/// <summary>
		/// Return System.Reflection.MethodInfo that matches the supplied name and Binder Attributes.
		/// this method is called when the Ribbon is initializing.
		///  Passes the call to the ribbon reflection invoker.
		/// </summary>
		/// <param name="name">name of method to match</param>
		/// <param name="bindingAttr">Binding attribute to match</param>
		/// <returns>System.Reflection.MethodInfo</returns>
		public MethodInfo GetMethod(string name, BindingFlags bindingAttr)
		{
			try
			{
				if (!RibbonSupport && !RibbonInspectorSupport)
				{
					return null;
				}

				return AddInManager.Instance.RibbonReflectionInvoker.GetMethod(name, bindingAttr);
			}
			catch (Exception ex)
			{
				HandleInvokeError(ex);
				throw;
			}
		}

		/// <summary>
		/// Return the System.Reflection.MethodInfo that matches with name/binder attr/Binder object/Types/ParameterModifiers
		/// this method is called when the Ribbon is initializing. Passes the call to the ribbon reflection invoker.
		/// </summary>
		/// <param name="name">name of Method</param>
		/// <param name="bindingAttr">Binder Attributes</param>
		/// <param name="binder">Binder object</param>
		/// <param name="types">Array of method parameters</param>
		/// <param name="modifiers">parameter modifiers</param>
		/// <returns>matched System.Reflection.MethodInfo </returns>
		public MethodInfo GetMethod(string name, BindingFlags bindingAttr, Binder binder, Type[] types, ParameterModifier[] modifiers)
		{
			try
			{
				if (!RibbonSupport && !RibbonInspectorSupport)
				{
					return null;
				}

				return AddInManager.Instance.RibbonReflectionInvoker.GetMethod(name, bindingAttr, binder, types, modifiers);
			}
			catch (Exception ex)
			{
				HandleInvokeError(ex);
				throw;
			}
		}

		/// <summary>
		/// Return the System.Reflection.MethodInfo Binder object matching binding attributes
		/// this method is called when the Ribbon is initializing.
		///  Passes the call to the ribbon reflection invoker.
		/// </summary>
		/// <param name="bindingAttr">Binding Attributes</param>
		/// <returns>System.Reflection.MethodInfo[]</returns>
		public MethodInfo[] GetMethods(BindingFlags bindingAttr)
		{
			try
			{
				if (!RibbonSupport && !RibbonInspectorSupport)
				{
					return null;
				}

				return AddInManager.Instance.RibbonReflectionInvoker.GetMethods(bindingAttr);
			}
			catch (Exception ex)
			{
				HandleInvokeError(ex);
				throw;
			}
		}

		/// <summary>
		/// Return the PropertyInfo array matching the supplied binder attr.
		/// this method is called when the Ribbon is initializing.
		///  Passes the call to the ribbon reflection invoker.
		/// </summary>
		/// <param name="bindingAttr">Binder attributes to match</param>
		/// <returns>System.Reflection.PropertyInfo[]</returns>
		public PropertyInfo[] GetProperties(BindingFlags bindingAttr)
		{
			try
			{
				if (!RibbonSupport && !RibbonInspectorSupport)
				{
					return null;
				}

				return AddInManager.Instance.RibbonReflectionInvoker.GetProperties(bindingAttr);
			}
			catch (Exception ex)
			{
				HandleInvokeError(ex);
				throw;
			}
		}

		/// <summary>
		/// Return PropertyInfo matching name, binding attr, binder, return type and parameter array.
		/// this method is called when the Ribbon is initializing.
		///  Passes the call to the ribbon reflection invoker.
		/// </summary>
		/// <param name="name">name of property to match</param>
		/// <param name="bindingAttr">Binder attributes</param>
		/// <param name="binder">Binder object</param>
		/// <param name="returnType">Return type of property</param>
		/// <param name="types">Array of types that define parameters</param>
		/// <param name="modifiers">Array of parameter modifiers</param>
		/// <returns>System.Reflection.PropertyInfo</returns>
		public PropertyInfo GetProperty(string name, BindingFlags bindingAttr, Binder binder, Type returnType, Type[] types,
										ParameterModifier[] modifiers)
		{
			try
			{
				if (!RibbonSupport && !RibbonInspectorSupport)
				{
					return null;
				}

				return AddInManager.Instance.RibbonReflectionInvoker.GetProperty(name, bindingAttr, binder, returnType, types, modifiers);
			}
			catch (Exception ex)
			{
				HandleInvokeError(ex);
				throw;
			}
		}

		/// <summary>
		/// Return PropertyInfo based on name and Binding attribute.
		/// this method is called when the Ribbon is initializing.
		///  Passes the call to the ribbon reflection invoker.
		/// </summary>
		/// <param name="name">name of property to match</param>
		/// <param name="bindingAttr">Binding attribute</param>
		/// <returns>System.Reflection.Propertyinfo</returns>
		public PropertyInfo GetProperty(string name, BindingFlags bindingAttr)
		{
			try
			{
				if (!RibbonSupport && !RibbonInspectorSupport)
				{
					return null;
				}

				return AddInManager.Instance.RibbonReflectionInvoker.GetProperty(name, bindingAttr);
			}
			catch (Exception ex)
			{
				HandleInvokeError(ex);
				throw;
			}
		}

		/// <summary>
		/// Performs the appointment ribbon action of the given control
		/// </summary>
		/// <param name="control"></param>
		/// <returns>Result of the action</returns>
		object AppointmentOnAction(IRibbonControl control)
		{
			// The appointment comes from the open inspector, or otherwise from the first item
			// selected in the active explorer. Outlook selection indexes start at 1.
			string ctrlId = control.Id;
			AppointmentItem appointment = null;

			if (control.Context is Inspector)
				appointment = (control.Context as Inspector).CurrentItem as AppointmentItem;
			else
			{
				Explorer explorer = AddInManager.Instance.OutlookApplication.ActiveExplorer();

				if (explorer != null && explorer.Selection != null && explorer.Selection.Count > 0)
				{
					object o = explorer.Selection[1];

					// If the selection is not an appointment, such as a mail item, no action runs
					// and null is returned.
					if (o is AppointmentItem)
					{
						appointment = o as AppointmentItem;
					}
				}
			}

			if (appointment != null)
			{
				switch (ctrlId)
				{
					// The ribbon button and the context-menu button both open the same dialog.
					case "ABAppointmentCreateMeetingButton":
					case "ABAppointmentCreateMeetingContextMenuButton":
						return OutlookCalendarManager.OpenAppointmentToMeetingDialog(ref appointment);
					case "ABAppointmentOpenDocsButton":
						return OutlookCalendarManager.OpenDocsByCalendarReference(ref appointment);
					default:
						break;
				}
			}

			return null;

		}
		/// <summary>
		/// Returns the image of an appointment ribbon control
		/// </summary>
		/// <param name="control"></param>
		/// <returns></returns>
		public object AppointmentGetImage(Microsoft.Office.Core.IRibbonControl control)
		{
			switch (control.Id)
			{
				case "ABAppointmentCreateMeetingButton":
					return new Bitmap(SelraNia.Client.Resources.Graphics.ImagesByContext.OutlookRibbon.CreateNewDoc);
				case "ABAppointmentOpenDocsButton":
					return new Bitmap(SelraNia.Client.Resources.Graphics.ImagesByContext.OutlookRibbon.Reports);
				default:
					// Unknown control IDs fall back to the create-meeting image rather than
					// returning null.
					return new Bitmap(SelraNia.Client.Resources.Graphics.ImagesByContext.OutlookRibbon.CreateNewDoc);

			}
		}

		/// <summary>
		/// Determines whether an appointment ribbon control is enabled
		/// </summary>
		/// <param name="control"></param>
		/// <returns></returns>
		public object AppointmentGetEnabled(Microsoft.Office.Core.IRibbonControl control)
		{
			// Every branch returns true, so these controls are always enabled.
			switch (control.Id)
			{
				case "ABAppointmentCreateMeetingButton":
					return true;
				case "ABAppointmentOpenDocsButton":
					return true;
				default:
					return true;
			}
		}

		public object AppointmentGetLabel(Microsoft.Office.Core.IRibbonControl control)
		{
			switch (control.Id)
			{
				case "ABAppointmentCreateMeetingButton":
					return SelraNia.Client.View.Properties.Resources.CreateMeeting;
				case "ABAppointmentOpenDocsButton":
					return SelraNia.Client.View.Properties.Resources.OpenItems;
				default:
					// Unknown control IDs get an empty label.
					return "";

			}
		}

		/// <summary>
		/// This method is invoked by the host thru the Ribbon object.
		/// control.Id represents buttons associated with SelraNia instance @ this host.
		/// </summary>
		/// <param name="name">call backs available : OnAction, GetEnabled, GetImage, GetLabel</param>
		/// <param name="invokeAttr"></param>
		/// <param name="binder"></param>
		/// <param name="target"></param>
		/// <param name="args">Array of RibbonControl</param>
		/// <param name="modifiers"></param>
		/// <param name="culture"></param>
		/// <param name="namedParameters"></param>
		/// <returns>Ribbon Action types are Images and enabling/disabling of controls</returns>
		public object InvokeMember(string name, BindingFlags invokeAttr, Binder binder, object target, object[] args,
							   ParameterModifier[] modifiers, CultureInfo culture, string[] namedParameters)
		{
			try
			{
				// With ribbon support missing, nothing is dispatched and null is returned.
				if (!RibbonSupport && !RibbonInspectorSupport)
				{
					Log.ClientLog.Debug("InvokeMember RibbonSupport:" + RibbonSupport.ToString());
					return null;
				}

				if (args != null && args.Length > 0)
				{
					// SelraNia Inspector Ribbon PageId
					Microsoft.Office.Core.IRibbonControl control = args[0] as Microsoft.Office.Core.IRibbonControl;

					// Controls whose ID starts with "ABAppointment" are handled here. Every other
					// control, and any unknown callback name, goes to the ribbon reflection
					// invoker.
					if (control != null && control.Id.StartsWith("ABAppointment"))
					{
						// The method table is rebuilt on every call; the keys must match the
						// callback names used in the ribbon markup.
						Dictionary<string, AppointmentAction> appointmentActionsDic = new Dictionary<string, AppointmentAction>()
                        {
                            {"OnAction",AppointmentOnAction},
                            {"GetImage",AppointmentGetImage},
                            {"GetLabel",AppointmentGetLabel},
                            {"GetEnabled",AppointmentGetEnabled}
                        };

						Log.ClientLog.Debug("InvokeMember appointmenActionsDic name:" + name);
						if (appointmentActionsDic.ContainsKey(name))
							return appointmentActionsDic[name](control);

					}
				}

				return AddInManager.Instance.RibbonReflectionInvoker.InvokeMember(name, invokeAttr, binder, target, args, modifiers, culture, namedParameters);
			}
			catch (Exception ex)
			{
				// Unlike the Get members, errors here are not rethrown; Outlook receives null
				// instead.
				HandleInvokeError(ex);
				return null;
			}
		}

		/// <summary>
		/// Returns Host (Underlying) Type
		/// </summary>
		public Type UnderlyingSystemType
		{
			get
			{
				try
				{
					if (!RibbonSupport && !RibbonInspectorSupport)
					{
						return null;
					}

					return AddInManager.Instance.RibbonReflectionInvoker.UnderlyingSystemType;
				}
				catch (Exception ex)
				{
					HandleInvokeError(ex);
					throw;
				}
			}
		}

		private static bool RibbonSupport
		{
			get { return AddInManager.Instance.OutlookCapabilities.RibbonSupport; }
		}

		private static bool RibbonInspectorSupport
		{
			get { return AddInManager.Instance.OutlookCapabilities.RibbonInspectorSupport; }
		}

		private static void HandleInvokeError(Exception ex)
		{
			// Errors during shutdown are not logged, because the Outlook application may already
			// be gone.
			if (AddInManager.Instance.AddInShutdownStarted) // on add-ins shutdown the Outlook application may already be gone
				return;

			Log.ClientLog.Error("Host invoke error", ex);
		}


		#endregion

		#endregion
	}
}
