/*
 * Abstract core of the publish flow, holding the publish data, the owning document logic and a
 * reload flag that validations and type removal raise. RunValidations stops when the server
 * connection is not Connected, then runs every registered document-validator exit point.
 * Subclasses supply the step hooks and call the shared helpers ValidateSingleCDoc,
 * ValidateTypePermissions and RemoveUnauthorizedTypes. ValidateTypePermissions fills an id list
 * owned by the caller and passes it to HandleUnauthorizedTypes, which may in turn call
 * RemoveUnauthorizedTypes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using SelraNia.Client.API;
using SelraNia.Client.Common;
using SelraNia.Client.Common.Commands;
using SelraNia.Client.Common.ExitPoints;
using SelraNia.Client.Common.IPC;
using SelraNia.Client.Common.IPC.Exceptions;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.ExitPoints;
using SelraNia.Common.Helpers;
using SelraNia.Common.Meeting;
using SelraNia.Common.Types;
using SelraNia.Common.Validation;
using SelraNia.Document.Logic.Helpers;
using SelraNia.Document.Logic.Properties;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;
using Log = SelraNia.Common.Logging.Log;
using activeX = Microsoft.Office.Interop.Word;

namespace SelraNia.Document.Logic.Publish {
	public abstract class BasePublish {
		protected PublishMeetingData _publishData;
		protected DocumentLogic _docLogic;
		/// <summary>
		/// Raised to ReloadState.All when an exit point reports modified data or when a type is
		/// removed from an item; this class sets it but does not read it.
		/// </summary>
		protected ReloadState _reloadState;

		public PublishMeetingData PublishData {
			get { return _publishData; }
			set { _publishData = value; }
		}

		public BasePublish( DocumentLogic documentLogic ) {
			_docLogic = documentLogic;
			// Every instance starts with empty publish data; CreateDataForPublish fills it, and
			// the setter lets callers replace it.
			_publishData = new PublishMeetingData();
		}

		public abstract void PrepareForPublish( DocSendActionEnum sendAction );
		public abstract bool SaveDocument();
		public abstract void EndPublish();

		public abstract bool CreateDataForPublish();

		public abstract void Publish( long userID, PublishMeetingData publishData );

		protected abstract bool ValidateCDocs();

		protected abstract bool HandleUnauthorizedTypes( List<DocumentItem> docs, List<long> docsWithUnauthorizedTypes );

		public virtual bool RunValidations( DocSendActionEnum sendAction ) {
			// An offline client gets a message and a false result before any exit point runs.
			if ( ABClientAPI.IpcProxy.ServerAvailabilityStatusAndError.Status != ConnectionStatus.Connected ) {
				LocalizedMessageBox.Show( WindowHelper.GetCurrentMainWindow(), Messages.Errors.PublishOffline, Captions.SelraNia );
				return false;
			}

			#region ExitPoint for RunValidations

			return RunExternalValidations();

			#endregion ExitPoint for RunValidations
		}

		public virtual bool RunExternalValidations() {
			// Item statuses are refreshed before the validators see the data.
			_docLogic.UpdateItemStatuses();
			bool returnValue = true;
			var stopwatch = new Stopwatch();
			IList<IExitPointModule<IDocumentValidatorEvents>> modules = ExitPointsManager.Instance.LoadModules<IDocumentValidatorEvents>();
			ExitPointContext context = ExitPointsAssistant.CreateContext( ABClientAPI.IpcProxy.DelegateAgentAPI.UserAccountId, _docLogic.UserID );

			stopwatch.Start();
			// All modules run even after one cancels, so the result depends on the order of
			// statuses: if A returns Canceled and then B returns Modified, the value goes false
			// and then true, and the call returns true; in the reverse order it returns false.
			foreach ( IExitPointModule<IDocumentValidatorEvents> module in modules ) {
				try {
					IExitPointResult<DataSet[]> result;
					CDocDataSet[] items = _docLogic.DocExtender.DocVariableFacade.DocData.getUnderlyingDataSets();
					result = module.Instance.Validate( context, ref items );

					ExitPointsAssistant.TraceExitPointResult( module, result );

					if ( result != null && result.Status == ExitPointStatus.Canceled ) {
						returnValue = false;
					}

					if ( result != null && result.Status == ExitPointStatus.Modified ) {
						_reloadState = ReloadState.All;
						returnValue = true;
					}
				} catch ( Exception ex ) {
					// A throwing module is passed to the assistant's error handler and leaves
					// returnValue as it was.
					ExitPointsAssistant.HadleExitPointError( module, ex );
				}
			}
			stopwatch.Stop();
			ExitPointsAssistant.TraceExitPointTiming( modules, stopwatch.ElapsedMilliseconds );
			return returnValue;
		}

		public virtual void FixData() {
		}

		protected bool ValidateSingleCDoc( CDocDataSet doc ) {
			CTemplateDataset template = null;

			// Get custom template if we have one
			if ( doc.PrimaryDoc.CustomTemplateID > 0 ) {
				long customTemplateId = doc.PrimaryDoc.CustomTemplateID;
				Exception ex = null;

				try {
					// Only the first data set returned is used.
					template = ABClientAPI.IpcProxy.TypesAPI.GetClientTemplate( _docLogic.UserID, customTemplateId )[0];
				} catch ( CommandUnavailableException ipcEx ) {
					ex = ipcEx;
				} catch ( IpcUnavailableException ipcEx ) {
					ex = ipcEx;
				}
				catch ( Exception e ) {
					string name = doc.PrimaryDoc.CustomTemplateName;
					ex = new Exception(
						string.Format( Resources.ActionTypeNoAccess, name ), e );
				}

				if ( ex != null ) {
					Log.ClientLog.Error( "No template", ex );
					LocalizedMessageBox.Show(WindowHelper.GetCurrentMainWindow(), ex.Message, Toolbar.Title, MessageBoxExButtons.OK, MessageBoxIcon.Error );
					return false;
				}
			}

			try {
				ValidatorFactory.GetValidator( doc.PrimaryDoc.FromUser, doc, template, true ).Validate();
			} catch ( ValidationException val ) {
				try {
					EntityFormActionsHelper.Instance.DisplayValidationExceptionWarnings( doc.PrimaryDoc.Subject, val, WindowHelper.GetCurrentMainWindow() );
				} catch ( Exception ) {
					return false;
				}
				return true;
			}
			return true;
		}

		protected bool ValidateTypePermissions( List<DocumentItem> docs, long userID, List<long> docsWithUnauthorizedTypes ) {
			docsWithUnauthorizedTypes.Clear();
			foreach ( DocumentItem item in docs ) {
				// Only unsaved items (DocID zero or below) that are not deleted and carry a custom
				// template are checked, and their ItemID values are collected.
				if ( item.Datasource.PrimaryDoc.DocID <= 0 && item.Status != DocumentItemStatus.Deleted && item.Datasource.PrimaryDoc.CustomTemplateID > 0 ) {
					CTemplateDataset template = ABClientAPI.IpcProxy.TypesAPI.GetClientTemplate( userID, item.Datasource.PrimaryDoc.CustomTemplateID )[0];

					if ( !template.Template[0].CanUse ) {
						docsWithUnauthorizedTypes.Add( item.ItemID );
					}
				}
			}

			// Returns true, meaning the caller should stop, only when unauthorized items exist and
			// HandleUnauthorizedTypes says so; an empty list returns false without asking.
			if ( docsWithUnauthorizedTypes.Count > 0 ) {
				if ( HandleUnauthorizedTypes( docs, docsWithUnauthorizedTypes ) ) {
					return true;
				}
			}

			return false;
		}

		protected void RemoveUnauthorizedTypes( List<DocumentItem> docs, List<long> docsWithUnauthorizedTypes ) {
			foreach ( DocumentItem item in docs ) {
				// The list holds ids collected from ItemID, so it is matched here against ItemID.
				if ( docsWithUnauthorizedTypes.Contains( item.ItemID ) ) {
					CDocHelper.RemoveTypeFromCDoc( item.Datasource );
					Log.ClientLog.Debug( "5 settling All reload" );
					// Combined with |= so that reload flags already set are kept.
					_reloadState |= ReloadState.All;
				}
			}
		}

		public virtual void SetDocumentSubject() {
		}

		public abstract void RenderDocumentAndUpdateDescription();
	}
}
