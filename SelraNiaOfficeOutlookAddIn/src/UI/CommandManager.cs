/*
 * Abstract base for the objects that show SelraNia commands in an Outlook explorer, either on
 * command bars or on a ribbon as IsRibbon reports. Subclasses supply the UI work, such as enabling
 * commands, filling type lists, applying filters and setting visibility. The shared code turns a
 * CmdType into a Command through CommandFactory and runs it, mapping each kind of failure to a
 * published error or a message box. Static helpers ask the proxy's EntityAPI about an item's open
 * dialog or parent status, give default type names and filter keys, and build sorted type views.
 */
using System;
using SelraNia.Client.API;
using SelraNia.Client.Common.IPC.Exceptions;
using SelraNia.Client.Common.Roles;
using SelraNia.Common.Types;
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;
using System.Windows.Forms;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Common.ClientDataSets;
using System.Data;
using SelraNia.Office.OutlookAddIn.Helpers;
using SelraNia.Office.OutlookAddIn.UICommands;
using SelraNia.Common.Logging;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using System.Net;

namespace SelraNia.Office.OutlookAddIn.UI
{
	abstract internal class CommandManager : IDisposable
	{
		protected bool _disposing;

		/// <summary>
		/// Each manager owns one SelectedTypeMemory, created with the instance and never replaced.
		/// </summary>
		protected readonly SelectedTypeMemory _selectedTypeMemory = new SelectedTypeMemory();
		public SelectedTypeMemory SelectedTypeMemory
		{
			get { return _selectedTypeMemory; }
		}

		protected CommandManager()
		{
			
		}
		protected CommandManager(OutlookExplorer oe)
		{
		}

		public abstract bool CommandBarsVisible { get; set; }

		public abstract bool IsRibbon { get; }

		/// <summary>
		/// Applies the same enabled state to each listed command in order; an empty list does
		/// nothing.
		/// </summary>
		public void EnableCommands(bool enabled, params CmdType[] commands)
		{
			foreach (CmdType command in commands)
			{
				EnableCommand(command, enabled);
			}
		}
		public abstract void EnableCommand(CmdType cmd, bool enabled);

		public abstract void SetSelectedTypeCaption(DocTypeEnum docType, string value);

		public abstract void AddTypeEntry(long userID, long templateID, string templateName, DocTypeEnum docType);

		public abstract void UpdateTypeName(long userID, long templateID, string templateName, DocTypeEnum docType);

		public abstract void PopulateTypeList(long userID, ref CEntityList itemTypeList,
											  ref CEntityList docTypeList, long selectedItemType,
											  long selectedDocType, bool allowNonTypeItems);

		public abstract void PopulateRelationFilter(string userName);


		virtual public string GetXml()
		{
			return null;
		}

		public abstract void RemoveCommandBar();

		public abstract void ApplyViewFilter();


		public abstract void EnableAllButtons(bool enabled, bool ignoreExceptions);

		public abstract void SetStandardCommandBarVisibility(bool visible);

		/// <summary>
		/// Only the three item-creation commands receive typeId, typeName and saveType. For any
		/// other command those arguments are dropped and the shorter factory overload is used;
		/// CreateNewDoc with typeId 12 passes 12 on, while a non-creation command ignores it.
		/// </summary>
		protected void InvokeCommand(CmdType cmdType, long typeId, string typeName, bool saveType, OutlookExplorer exp)
		{
			Command cmd;
			if (IsItemCreationCommand(cmdType))
			{
				cmd = CommandFactory.CreateCommand(cmdType, this, exp, typeId, typeName, saveType);
			}
			else
			{
				cmd = CommandFactory.CreateCommand(cmdType, this, exp);
			}

			ExecuteCommand(cmd);
		}

		protected void ExecuteCommand(Command cmd)
		{
			// A null command is skipped without any message. The specific exception types below
			// are handled before the final general catch.
			if (cmd != null)
			{
				try
				{
					cmd.Execute();
				}
				catch (RoleUnAuthorizedException re)
				{
					SelraNia.Client.API.ABClientAPI.ExceptionHandler.Publish(re, GetExceptionStringForRoleUnAuthorizedOperation(re));
				}
				catch (IpcUnavailableException ipcEx)
				{
					SelraNia.Client.API.ABClientAPI.ExceptionHandler.Publish(ipcEx, ipcEx.Message);
				}
				catch (WebException webex)
				{
					// A web timeout is turned into an IpcUnavailableException with the
					// NetworkTimeout reason so it is published like other IPC failures. Any other
					// web status publishes the command's own ErrorMessage.
					if (webex.Status == WebExceptionStatus.Timeout)
					{
						IpcUnavailableException ipcEx = IpcUnavailableException.Create(Client.Common.Commands.IpcUnavailableReason.NetworkTimeout);
						SelraNia.Client.API.ABClientAPI.ExceptionHandler.Publish(ipcEx, ipcEx.Message);
					}
					else
					{
						SelraNia.Client.API.ABClientAPI.ExceptionHandler.Publish(webex, cmd.ErrorMessage);
					}
				}
				catch (SelraNia.Common.Logging.LogicException logicEx)
				{
				    // When the message contains the text LogicException and HelpLink is set,
				    // HelpLink is shown as the message text; otherwise a generic try-again error
				    // is shown. This path shows a message box instead of publishing.
				    System.Windows.Forms.MessageBox.Show(
				        logicEx.Message.Contains("LogicException") && !string.IsNullOrEmpty(logicEx.HelpLink)
				            ? logicEx.HelpLink
				            : Messages.Errors.CouldNotPerformActionOpenItemTryAgain, Messages.Errors.ErrorOccured);
				}
				catch (Exception exc)
				{
					SelraNia.Client.API.ABClientAPI.ExceptionHandler.Publish(exc, cmd.ErrorMessage);
				}
			}
		}

		/// <summary>
		/// Operations other than ActionDocCreation and QuickDocCreation get the generic unexpected error
		/// text.
		/// </summary>
		static string GetExceptionStringForRoleUnAuthorizedOperation(RoleUnAuthorizedException re)
		{
			string exceptionString = string.Empty;
			switch (re.UnAuthorizedOperation)
			{
				case RoleUnAuthorizedOperation.ActionDocCreation:
					exceptionString = Messages.Errors.ErrorNotAllowedCreateActionDoc;
					break;
				case RoleUnAuthorizedOperation.QuickDocCreation:
					exceptionString = Messages.Errors.ErrorNotAllowedCreateQuickDoc;
					break;
				default:
					exceptionString = Messages.Errors.UnexpectedError;
					break;
			}
			return exceptionString;
		}

		static bool IsItemCreationCommand(CmdType cmdType)
		{
			// CreateNewItem, CreateNewDoc and CreateNewDecision are the only commands treated as
			// creating items.
			if (cmdType == CmdType.CreateNewItem || cmdType == CmdType.CreateNewDoc || cmdType == CmdType.CreateNewDecision)
			{
				return true;
			}

			return false;
		}

		public static bool IsItemDialogOpen(long userID, long docID)
		{
			// Returns true after telling the user when the proxy reports an open view of this
			// document for the user.
			bool isDialogOpen = AddInManager.Instance.Proxy.EntityAPI.isViewExist(userID, docID);
			if (isDialogOpen)
			{
				LocalizedMessageBox.Show(Resx.MiscResx.CannotPerformWhenDialogIsOpened, Captions.GeneralInformation,
										 MessageBoxExButtons.OK);
			}

			return isDialogOpen;

		}

		public static bool IsParentStatus(long userID, long docID)
		{
			// Returns true only when the item has parent status and the user confirms with OK;
			// Cancel returns false, the same as when there is no parent status.
			bool isParentStatus = AddInManager.Instance.Proxy.EntityAPI.isParentStatus(userID, docID);
			if (isParentStatus)
			{
				DialogResultEx result = LocalizedMessageBox.Show(Messages.Confirmations.CompletingParentItem,
																 Captions.GeneralInformation, 
																 Client.UI.MessageBoxExLib.MessageBoxExButtons.OKCancel);

				isParentStatus = result == Client.UI.MessageBoxExLib.DialogResultEx.OK;
			}
			return isParentStatus;
		}

		public static string GetDefaultTypeName(DocTypeEnum docType)
		{
			string typeName = string.Empty;

			// Only Decision, Meeting and Task have default names; any other doc type gives an
			// empty string.
			switch(docType)
			{
				case DocTypeEnum.Decision:
					typeName = Resx.MiscResx.DECISION;
					break;
				case DocTypeEnum.Meeting:
					typeName = Resx.MiscResx.MEETING;
					break;
				case DocTypeEnum.Task :
					typeName = Resx.MiscResx.TASK;
					break;
			}
			return typeName;
		}

		public static DataView CreateTypeView(CEntityList typeList)
		{
			// Builds a view of the list's current rows with no row filter, sorted ascending by its
			// name column.
			return new DataView(typeList.List, string.Empty, typeList.List.NameColumn.ColumnName + " ASC", DataViewRowState.CurrentRows);
		}

		public static string GetFiterKey(FilterEnum filterName)
		{
			string key = string.Empty;

			// Maps a filter to the settings key for its default value; an unmatched value gives an
			// empty string.
			switch (filterName)
			{
				case FilterEnum.DocType:
					key = "DefaultDocTypeFilter";
					break;
				case FilterEnum.RelatedToMe:
					key = "DefaultRelatedToMeFilter";
					break;
				case FilterEnum.Status:
					key = key = "DefaultStatusFilter";
					break;
			}
			return key;
		}

		public abstract void HandleABFolderSwitch(OutlookExplorer exp);

		public abstract void ActivateCommandBar(OutlookExplorer exp);

		public abstract void Dispose();
	}
}
