/*
 * Provides a base window for document forms. It holds the user ID, the document dataset and the
 * template that DataBind receives, and walks the whole control tree recursively to switch display
 * modes, bind data, end edits, detect dirty controls and merge child ribbons into the form's own
 * ribbon. It saves and restores window size, state, location and layout through local storage,
 * behind static caches shared by every form in the process. Edits follow a fixed order: DataBind
 * begins an edit on each row, and SaveChanges or CancelEdit later closes it. Redraw is suspended
 * when the form is minimized and resumed on the next paint.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using SelraNia.Client.Common;
using SelraNia.Client.Common.Commands;
using SelraNia.Client.Common.Interfaces;
using SelraNia.Client.Common.Spelling;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Common.View;
using SelraNia.Client.Logic;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.Logic.Utils;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI.Help;
using SelraNia.Client.UI.Utils;
using SelraNia.Client.View.Dialogs;
using SelraNia.Client.View.Helpers;
using SelraNia.Client.View.Spelling;
using SelraNia.Common;
using SelraNia.Common.Utilities.Checksum;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.ExitPoints;
using SelraNia.Common.Helpers;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Common.Utilities;
using SelraNia.Shared.Resources;

using Janus.Windows.Ribbon;


namespace SelraNia.Client.View
{
	public class BaseForm : Form, ILogicalModes
	{
		/// <summary>
		/// Rebuilt on each HandleChildControlsRibbons call and filled depth-first with the ribbons
		/// of child containers that allow merging.
		/// </summary>
		protected List<Ribbon> ribbonsList = new List<Ribbon>();
		/// <summary>
		/// Backing cache for WebSitePath; the empty string means it has not been built yet.
		/// </summary>
		protected string webSitePath = string.Empty;

		#region Constants
		#region Default Window size and Position

		/// <summary>
		/// Fallback top coordinate, used when the form is off-screen or has no stored location.
		/// </summary>
		private const int DEFAULT_FORM_TOP_POSITION = 50;
		private const int DEFAULT_FORM_LEFT_POSITION = 50;

		#endregion

		/// <summary>
		/// Default size applied by LoadWindowSize, through m_height and m_width, when no stored
		/// size can be read.
		/// </summary>
		private const int FORM_HEIGHT = 550;
		private const int FORM_WIDTH = 750;

		/// <summary>
		/// Standard Win32 activation message and RedrawWindow flags; WndProc combines the three
		/// flags to repaint the frame while the spell check dialog is raised.
		/// </summary>
		private const int WM_ACTIVATE = 0x0006;
		private const uint RDW_INVALIDATE = 0x0001;
		private const uint RDW_UPDATENOW = 0x0100;
		private const uint RDW_FRAME = 0x0400;
		#endregion

		#region Members

		#region Parents information

		/// <summary>
		/// Set by the instance DataBind and used by later storage, dialog and influencing-field
		/// calls.
		/// </summary>
		protected long userID;
		protected CDocDataSet data;
		protected CTemplateDataset m_template;

		#endregion

		#region Other fields

		protected EntityViewOptions m_viewOptions = new EntityViewOptions();
		protected string ab = string.Empty;
		protected bool UseDateTime;
		protected List<ISpellCheck> spellCheckableList;
		/// <summary>
		/// Hidden text box made by CreateDummyFocusObject; EndEdit moves focus to it, so it must
		/// exist before EndEdit runs.
		/// </summary>
		protected Control dummyFocusControl;
		protected bool ignoreChanges;
		/// <summary>
		/// Stays false until VerifyInfluencingField runs; until then UpdateInfluencingValues
		/// returns at once.
		/// </summary>
		protected bool allowInfluencingFieldChanges;
		/// <summary>
		/// Last state seen by BaseForm_Resize, so WindowStateChanged fires only when the state
		/// really changes.
		/// </summary>
		protected FormWindowState m_prevWindowState;
		/// <summary>
		/// Guards SuspendRedraw and ResumeRedraw so calls do not stack: a second suspend is
		/// refused, and a resume without a suspend does nothing.
		/// </summary>
		protected bool m_redrawSuspended;
		protected FormWindowState m_windowLastState;
		/// <summary>
		/// Determine if spell check is running for this form.
		/// </summary>
		protected bool spellCheckRunning;
		/// <summary>
		/// Fallback height and width for LoadWindowSize; a subclass can change them before loading.
		/// </summary>
		protected int m_height = FORM_HEIGHT;
		protected int m_width = FORM_WIDTH;

		#endregion
		#endregion

		#region Events

		public event WindowStateChangedEventHandler WindowStateChanged;
		/// <summary>
		/// Explicit backing delegate for OnExitPointCommand, so OnExitPointCommandClick can test
		/// for subscribers and invoke them directly.
		/// </summary>
		private EventHandler<ExitPointCommandArgs> onExitPointCommand;
		public event EventHandler ViewOptionsChanged;
		public event EventHandler<ExitPointCommandArgs> OnExitPointCommand { add { onExitPointCommand += value; } remove { onExitPointCommand -= value; } }

		#endregion Events

		/// <summary>
		/// Built once from the GeneralAPI URL's scheme, host, port and first path segment, then
		/// cached. An empty URL path would make Segments[1] throw.
		/// </summary>
		protected string WebSitePath { get { if (string.IsNullOrEmpty(webSitePath)) { Uri serviceUri = new Uri(ClientProxy.Instance.ABSettings.Urls.GeneralAPI); webSitePath = serviceUri.Scheme + "://" + serviceUri.Host + ":" + serviceUri.Port + "/" + serviceUri.Segments[1]; } return webSitePath; } }

		/// <summary>
		/// A null value is replaced with a fresh options object, so the getter never returns null,
		/// and each set raises ViewOptionsChanged.
		/// </summary>
		public EntityViewOptions ViewOptions { get { return m_viewOptions; } set { if (value == null) { value = new EntityViewOptions(); } m_viewOptions = value; OnViewOptionsChanged(); } }

		public SelraNia.Client.Common.View.EntityLogicalMode LogicalMode { get { return logicalMode; } set { logicalMode = value; } }

		/// <summary>
		/// When a subclass returns true, SaveLayoutSizeAndLocation skips saving.
		/// </summary>
		protected virtual bool HasExpandedPanels { get { return false; } }

		private EntityLogicalMode logicalMode = EntityLogicalMode.View;


		/// <summary>
		/// Wires the state, paint and activation handlers before the exit point toolbar is built; a
		/// failure while building the toolbar is logged and does not stop construction.
		/// </summary>
		public BaseForm()
		{
			InitializeComponent();
			allowInfluencingFieldChanges = false;

			m_prevWindowState = this.WindowState;

			this.Paint += new PaintEventHandler(BaseForm_Paint);
			// WindowStateChanged is raised from BaseForm_Resize; this handler suspends redraw on
			// minimize, and BaseForm_Paint resumes it.
			this.WindowStateChanged += new WindowStateChangedEventHandler(BaseForm_WindowStateChanged);

			this.Activated += BaseForm_Activated;
			try
			{
				CreateExitPointsToolbar();
			}
			catch (Exception ex)
			{
				Log.ClientLog.Error("Failed to create exit points toolbar.", ex);
			}

			this.InitHelpProvider();
		}


		/// <summary>
		/// Logs the activated form's type; an error while logging goes only to Trace.
		/// </summary>
		void BaseForm_Activated(object sender, EventArgs e)
		{
			try
			{
				Log.ClientLog.DebugFormat("'{0}' was activated.", sender.GetType());
			}
			catch (Exception ex)
			{
				Trace.TraceError(ex.Message);
			}
		}

		/// <summary>
		/// Creates the native window handle without showing the form, and returns whether a handle
		/// now exists.
		/// </summary>
		public bool ForceCreateHandle()
		{
			if (this.IsHandleCreated)
				return true;
			this.CreateHandle();
			return this.IsHandleCreated;
		}

		/// <summary>
		/// Zero-size box placed at (-100, -100) with TabStop off, so it can take focus without
		/// being seen or reached with Tab.
		/// </summary>
		protected void CreateDummyFocusObject()
		{
			dummyFocusControl = new TextBox();
			dummyFocusControl.TabStop = false;
			dummyFocusControl.Size = new Size(0, 0);
			dummyFocusControl.Location = new Point(-100, -100);

			Controls.Add(dummyFocusControl);
		}

		/// <summary>
		/// Static caches keyed by storage key, shared by all forms in the process; each one is
		/// locked on its own SyncRoot.
		/// </summary>
		private static Dictionary<string, string> _locations = new Dictionary<string, string>();

		private static Dictionary<string, string> _layouts = new Dictionary<string, string>();

		private static Dictionary<string, string> _states = new Dictionary<string, string>();

		private static Dictionary<string, string> _sizes = new Dictionary<string, string>();

		string ReadFormLocation(string key)
		{
			return ReadCache(_locations, key);
		}

		string ReadFormLayout(string key)
		{
			return ReadCache(_layouts, key);
		}

		string ReadFormState(string key)
		{
			return ReadCache(_states, key);
		}

		string ReadFormSize(string key)
		{
			return ReadCache(_sizes, key);
		}

		/// <summary>
		/// Double-checked read: a hit outside the lock returns at once. On a miss the lock is taken
		/// and the key checked again, so only one thread reads storage for that key. Whatever
		/// storage returns is cached, so the key is not read from storage again in this process.
		/// </summary>
		string ReadCache(Dictionary<string, string> cache, string key)
		{
			string value;
			if (!cache.TryGetValue(key, out value))
			{
				object syncRoot = ((ICollection)cache).SyncRoot;
				Monitor.Enter(syncRoot);
				try
				{
					if (!cache.TryGetValue(key, out value))
					{
						value = ClientProxy.Instance.LocalStorageAPI.Read(key, string.Empty);
						cache[key] = value;
					}
				}
				finally
				{
					Monitor.Exit(syncRoot);
				}
			}

			return value;
		}

		void WriteFormLocation(string key, string value)
		{
			WriteCache(_locations, key, value);
		}

		void WriteFormLayout(string key, string value)
		{
			WriteCache(_layouts, key, value);
		}

		void WriteFormState(string key, string value)
		{
			WriteCache(_states, key, value);
		}

		void WriteFormSize(string key, string value)
		{
			WriteCache(_sizes, key, value);
		}

		/// <summary>
		/// Storage is written before the cache while holding the lock; if the storage write throws,
		/// the cache keeps its old value.
		/// </summary>
		void WriteCache(Dictionary<string, string> cache, string key, string value)
		{
			object syncRoot = ((ICollection)cache).SyncRoot;
			Monitor.Enter(syncRoot);
			try
			{
				ClientProxy.Instance.LocalStorageAPI.Write(key, value);
				cache[key] = value;
			}
			finally
			{
				Monitor.Exit(syncRoot);
			}
		}

		/// <summary>
		/// Copying the collection into an array first lets a control's Edit add or remove controls
		/// without breaking the loop. Every descendant is visited, not only IEditable ones.
		/// </summary>
		protected virtual void Edit(ICollection controls)
		{
			
			Control[] list = new Control[controls.Count];
			controls.CopyTo(list, 0);
			foreach (Control ctl in list)
			{
				if (ctl is IEditable)
					((IEditable)ctl).Edit(false);
				Edit(ctl.Controls);
			}
		}

		protected virtual void View(ICollection controls)
		{
			Control[] list = new Control[controls.Count];
			controls.CopyTo(list, 0);
			foreach (Control ctl in list)
			{
				if (ctl is IViewable)
					((IViewable)ctl).View();
				View(ctl.Controls);
			}
		}

		/// <summary>
		/// Applies the mode to each IViewable in the tree, depth-first. logicalMode changes only
		/// when at least one IViewable is found, so a tree without one keeps the old mode.
		/// </summary>
		protected virtual void ChangeView(ICollection controls, EntityLogicalMode viewType)
		{
			Control[] list = new Control[controls.Count];
			controls.CopyTo(list, 0);
			foreach (Control ctl in list)
			{
				// Set logicalMode for this form
				if (ctl is IViewable) {
					logicalMode = viewType;
				}

				switch (viewType)
				{
					case EntityLogicalMode.View:
						if (ctl is IViewable)
							((IViewable)ctl).View();
						break;
					case EntityLogicalMode.Attachments:
						if (ctl is IViewable)
							((IViewable)ctl).AttachmentsView();
						break;
					case EntityLogicalMode.ProcessExplorer:
						if (ctl is IViewable)
							((IViewable)ctl).ProcessExplorerView();
						break;
					case EntityLogicalMode.GraphicProcessExplorer:
						if (ctl is IViewable)
							((IViewable)ctl).GraphicProcessExplorerView();
						break;
					case EntityLogicalMode.BestPractice:
						if (ctl is IViewable)
							((IViewable)ctl).BestPracticeView();
						break;
					case EntityLogicalMode.Edit:
						if (ctl is IViewable)
							((IEditable)ctl).Edit(false);
						break;
					case EntityLogicalMode.Responses:
						if (ctl is IViewable)
							((IViewable)ctl).ResponsesView();
						break;
				}
				ChangeView(ctl.Controls, viewType);
			}
		}

		/// <summary>
		/// Stores the parent data, then chooses UseDateTime. For a custom template (ID above 0)
		/// that was passed in, it is true when the template's Duration equals 2; otherwise the
		/// user's settings decide. BeginEdit then opens an edit on every row, so CancelEdit can
		/// roll back.
		/// </summary>
		public virtual void DataBind(long userID, CDocDataSet data, CTemplateDataset template)
		{
			this.userID = userID;
			this.data = data;
			this.m_template = template;

			UseDateTime = data.PrimaryDoc.CustomTemplateID > 0 && (template != null)
				? template.Template[0].Duration == 2
				: ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(userID, false).UseDateTime;

			BeginEdit();
		}

		/// <summary>
		/// Binds the controls from the last index to the first and recurses into every control's
		/// children, bindable or not. A failing control is logged and the rest still bind. setData
		/// runs at every level of the recursion, before this collection's controls are bound.
		/// </summary>
		public static void DataBind(long userID, CDocDataSet data, CTemplateDataset template, Control.ControlCollection controls)
		{
			setData(userID, data, template);
			Control[] list = new Control[controls.Count];
			controls.CopyTo(list, 0);
			if (list == null || list.Length == 0)
				return;
			for (int i = list.Length - 1; i >= 0; i--)
			{
				Control ctl = list[i];
				if (ctl is ICDocBindable)
                {
                    try
                    {
                        // Debug bind time of each control
                        LoggingTimer logger = new LoggingTimer();
                        ((ICDocBindable)ctl).DataBind(userID, data, template);
                        Log.ClientLog.Debug(logger.End("========= (DataBind) control.DataBind finished. ") + ctl.Name);
                    }
                    catch (Exception ex)
                    {
						Log.ClientLog.Error(string.Format("Failed to bind control '{0}'.", ctl.Name), ex);
                    }
				}
				//Execute the operation recursively for all child controls
				DataBind(userID, data, template, ctl.Controls);
			}
		}

		/// <summary>
		/// For a template marked SelfTask, the document is assigned to the given user before
		/// binding; with no template nothing changes.
		/// </summary>
		private static void setData(long userID, CDocDataSet data, CTemplateDataset template)
		{
			if (template != null)
			{
				if (template.Template[0].SelfTask)
					CDocHelper.SetAsToUser(data, userID);
			}

		}

		/// <summary>
		/// Binds only the direct children of one control in forward order, then hands each child's
		/// own children to the static DataBind, which walks them in reverse order.
		/// </summary>
		public static void ControlDataBind(long userID, CDocDataSet data, CTemplateDataset template, Control specificControl)
		{

			Control[] list = new Control[specificControl.Controls.Count];
			specificControl.Controls.CopyTo(list, 0);

			foreach (Control ctl in list)
			{
				if (ctl is ICDocBindable)
                {
                    try
                    {
					    ((ICDocBindable)ctl).DataBind(userID, data, template);
                    }
                    catch (Exception ex)
                    {
                        Log.ClientLog.Error(string.Format("Failed to bind control '{0}'.", ctl.Name), ex);
                    }
				}

				DataBind(userID, data, template, ctl.Controls);
			}
		}

		/// <summary>
		/// get triggered after datasets are set to form - template use case
		/// </summary>
		/// <param name="template"></param>
		public virtual void CustomFieldsDataBind(CTemplateDataset template)
		{
		}

		/// <summary>
		/// get triggered after datasets are set to form - template use case
		/// </summary>
		/// <param name="template"></param>
		public virtual void InfluencingFieldsDataBind(CTemplateDataset template, long fieldID, long lookupID)
		{
		}

		/// <summary>
		/// Pushes a template's default values for the chosen value of an influencing field into
		/// every Iinfluencable control. Lookup fields match on FieldID and LookupID. Float fields,
		/// passed with a lookupID below zero and a range value, match on FieldID alone, and each
		/// row is then kept only if its Range bounds contain the value. Rows are grouped by
		/// CustomFieldID into lists of name and value pairs.
		/// </summary>
		public void UpdateInfluencingValues(
			long userID, CDocDataSet data, CTemplateDataset template,
			long fieldID, long lookupID, Control.ControlCollection controls,
			float? range = null)
		{
			if (!this.allowInfluencingFieldChanges)
				return;
			string filter = string.Format("TemplateID = {0} AND FieldID = {1} AND LookupID = {2}", template.Template.Rows[0]["TemplateID"], fieldID, lookupID);
			if (lookupID < 0 && range.HasValue) // if lookupid == -1 then its custom
				filter = string.Format("TemplateID = {0} AND FieldID = {1}", template.Template.Rows[0]["TemplateID"], fieldID);

			DataRow[] dataRows = template.FieldsDefaults.Select(filter);
			if (dataRows.Length != 0)
			{
				long customFieldID;
				KeyValuePair<string, string> defaultValue;
				Dictionary<long, List<KeyValuePair<string, string>>> values =
					new Dictionary<long, List<KeyValuePair<string, string>>>();
				foreach (CTemplateDataset.FieldsDefaultsRow row in dataRows)
				{
					customFieldID = row.CustomFieldID;
					// Custom field values for different ranges are stored in separate rows,
					// so check whether the influencing field has range values.
					if (lookupID < 0 && range.HasValue && !String.IsNullOrEmpty(row.Range))
					{
						try
						{
							// Reads the bounds straight from the JSON text. With Range
							// {"Lower":1.5,"Upper":10}, Upper is the text after "Upper": up to the
							// first }, giving 10, and Lower is the text up to the next ,", giving
							// 1.5. A value of 5 falls inside, since both ends are inclusive. If
							// either marker is missing, the parse throws and the row is logged and
							// skipped.
							string helperString = row.Range.Substring(row.Range.IndexOf("\"Upper\":") + "\"Upper\":".Length);
							float upper = float.Parse(helperString.Substring(0, helperString.IndexOf("}")));
							helperString = row.Range.Substring(row.Range.IndexOf("\"Lower\":") + "\"Lower\":".Length);
							float lower = float.Parse(helperString.Substring(0, helperString.IndexOf(",\"")));
							if (range >= lower && range <= upper)
							{
								// we have the correct row
							}
							else
							{
								continue; // run the foreach loop for the next rows.
							}
						}
						catch (Exception ex)
						{
							Log.ClientLog.Error("Can't parse json range: " + row.Range + " from fieldID : " + fieldID + " with customFieldID: " + customFieldID, ex);
							continue;
						}
					}
					defaultValue = new KeyValuePair<string, string>(row.Name, row.Value);
					
					// Several rows for the same custom field add to one list rather than replacing
					// it.
					if (values.ContainsKey(customFieldID))
						values[customFieldID].Add(defaultValue);
					else
						values.Add(customFieldID, new List<KeyValuePair<string, string>> { defaultValue });
				}

				ControlValueUpdate(userID, values, controls);
			}
		}

		/// <summary>
		/// Recursive and forward-order; a failure in one control is logged and does not stop
		/// updates to the rest.
		/// </summary>
		public static void ControlValueUpdate(long userID, Dictionary<long, List<KeyValuePair<string, string>>> fieldValues, Control.ControlCollection controls)
		{
			Control[] list = new Control[controls.Count];
			controls.CopyTo(list, 0);

			foreach (Control ctl in list)
			{
				if (ctl is Iinfluencable)
                {
                    try
                    {
					    ((Iinfluencable)ctl).UpdateValues(userID, fieldValues);
				    }
                    catch (Exception ex)
                    {
                        Log.ClientLog.Error(string.Format("Failed to update influencing value in control '{0}'.", ctl.Name), ex);
                    }
				}

				ControlValueUpdate(userID, fieldValues, ctl.Controls);
			}
		}

		public virtual void UndoDataBind()
		{

		}

		protected virtual void UndoDataBind(Control.ControlCollection controls)
		{
			Control[] list = new Control[controls.Count];
			controls.CopyTo(list, 0);

			foreach (Control ctl in list)
			{
				if (ctl is ICDocBindable)
					((ICDocBindable)ctl).UndoDataBind();

				UndoDataBind(ctl.Controls);
			}
		}

		/// <summary>
		/// Deleted rows are skipped, since an edit cannot begin on them.
		/// </summary>
		protected virtual void BeginEdit()
		{
			foreach (DataTable table in data.Tables)
				foreach (DataRow r in table.Rows)
					if (r.RowState != DataRowState.Deleted)
						r.BeginEdit();

		}

		/// <summary>
		/// Walks each table backwards because deleting an Added row removes it from Rows at once,
		/// which would shift later indexes. Added rows are dropped; Unchanged and Modified rows
		/// have their current edit cancelled.
		/// </summary>
		protected virtual void CancelEdit()
		{
			foreach (DataTable table in data.Tables)
				for (int i = table.Rows.Count - 1; i >= 0; i--)
				{
					DataRow r = table.Rows[i];
					switch (r.RowState)
					{
						case DataRowState.Added:
							r.Delete();
							break;
						case DataRowState.Unchanged:
						case DataRowState.Modified:
							r.CancelEdit();
							break;

					}
				}
		}

		/// <summary>
		/// Turns on influencing updates and, only for an unsaved document (DocID 0 or below)
		/// created within the last 30 seconds, applies the defaults implied by each influencing
		/// field's current value.
		/// </summary>
		protected void VerifyInfluencingField()
		{
			this.allowInfluencingFieldChanges = true;
			bool isNewDoc = data.PrimaryDoc.CreatedOn > DateTime.Now.AddSeconds(-30);
			if (data.PrimaryDoc.DocID <= 0 && isNewDoc)
			{
				// some influencing field not selected:
				if (this.m_template != null)
				{
					foreach (CTemplateDataset.FieldsRow field in this.m_template.Fields)
					{
						if (field.IsInfluencing)
						{
							DataRow[] rows = data.CustomFields.Select("FieldID = " + field.FieldID);
							long test;
							// Float fields go by their FloatValue as a range with lookup -1. Other
							// fields use IntValue, or -1 when the row is missing or the cast
							// throws.
							float? range = null;
							try
							{
								long aftetParsing;
								if (field.DataType == (int)SelraNia.Common.Types.FieldDataTypeEnum.FLOAT)
								{
									aftetParsing = -1;
									if (rows != null && rows.Length > 0)
										range = Convert.ToSingle(rows[0]["FloatValue"]);
								}
								else
									aftetParsing = rows != null && rows.Length > 0 ? (long)rows[0]["IntValue"] : -1;
								test = aftetParsing;
							}
							catch (Exception)
							{
								test = -1;
							}

							if (field.DataType == (int)SelraNia.Common.Types.FieldDataTypeEnum.FLOAT && range.HasValue)
								UpdateInfluencingValues(userID, data, this.m_template, field.FieldID, test, this.Controls, range);
							else if (test == -1)
							{
								foreach (CTemplateDataset.LookupValuesRow value in this.m_template.LookupValues)
								{
									if (value.FieldID == field.FieldID && value.IsDefault)
										test = value.LookupID;
								}
							}

							// A float with a range keeps test at -1, so it updates only through
							// the range call above; a float without a value falls through to the
							// default lookup.
							if (test != -1)
								UpdateInfluencingValues(userID, data, this.m_template, field.FieldID, test, this.Controls);
						}
					}
				}
			}

		}

		/// <summary>
		/// Moving focus to the hidden box first makes the focused editor lose focus before the
		/// IEndEditable controls end their edits.
		/// </summary>
		protected virtual void EndEdit(EndEditMode endEditMode, bool cancelable)
		{
			dummyFocusControl.Focus();
			this.EndEdit(this.Controls, endEditMode, cancelable);
		}

		protected virtual void Resolve(ICollection controls)
		{
			Control[] list = new Control[controls.Count];
			controls.CopyTo(list, 0);

			foreach (Control ctl in list)
			{
				if (ctl is IEndEditable)
					((IEndEditable)ctl).Resolve();
				Resolve(ctl.Controls);
			}
		}

		protected void EndEdit(ICollection controls, EndEditMode endEditMode, bool cancelable)
		{
			Control[] list = new Control[controls.Count];
			controls.CopyTo(list, 0);

			foreach (Control ctl in list)
			{
				if (ctl is IEndEditable)
					((IEndEditable)ctl).EndEdit(endEditMode, cancelable);

				EndEdit(ctl.Controls, endEditMode, cancelable);
			}
		}

		#region Ribbons

		/// <summary>
		/// Unmerges first so ribbons merged earlier are detached before the list is rebuilt and
		/// merged again.
		/// </summary>
		protected virtual void HandleChildControlsRibbons(Control.ControlCollection controls)
		{
			// initialize list
			ribbonsList = new List<Ribbon>();
			// unmerge ribbon
			this.UnmergeRibbon();
			// collect all ribbons
			this.CollectChildControlsRibbons(controls);
			//merge ribbons
			this.MergeAllToMainRibbon();
		}

		/// <summary>
		/// Unmerge all the Ribbon controls of the child controls.
		/// </summary>
		protected virtual void UnmergeRibbon()
		{
			this.ribbon1.UnmergeRibbon();
			UnmergeRibbon(this.Controls);
		}

		/// <summary>
		/// Recursive Method which unmerges the ribbon objects of a given control collection.
		/// </summary>
		/// <param name="controls"></param>
		protected virtual void UnmergeRibbon(ICollection controls)
		{

			foreach (Control ctl in controls)
			{
				if (ctl is IRibbonContainer)
					((IRibbonContainer)ctl).Ribbon.UnmergeRibbon();
				// Execute the operation recursively for all child controls.
				UnmergeRibbon(ctl.Controls);
			}
		}

		/// <summary>
		/// Recursive Method which collects the ribbon objects from a given control and its children.
		/// </summary>
		/// <param name="controls"></param>
		protected virtual void CollectChildControlsRibbons(Control.ControlCollection controls)
		{
			foreach (Control ctl in controls)
			{
				if (ctl is IRibbonContainer)
					MergeRibbon((IRibbonContainer)ctl);

				// Execute the operation recursively for all child controls.
				CollectChildControlsRibbons(ctl.Controls);
			}
		}

		/// <summary>
		/// Merging a control into the main ribbon
		/// </summary>
		/// <param name="control"></param>
		protected virtual void MergeRibbon(IRibbonContainer control)
		{
			if (control.AllowMergeRibbon)
				ribbonsList.Add(control.Ribbon);
		}

		/// <summary>
		/// Merge all the collected ribbons into each other and then into the main ribbon.
		/// </summary>
		protected virtual void MergeAllToMainRibbon()
		{
			// Chains the collected ribbons from last to first and then into the main ribbon. With
			// A, B, C: B takes C, A takes B, and ribbon1 takes A.
			int i = 0;
			if (ribbonsList.Count == 0)
				return;
			else
			{
				if (ribbonsList.Count > 1)
				{
					i = ribbonsList.Count - 1;
					for (; i > 0; i--)
						ribbonsList[i - 1].MergeRibbon(ribbonsList[i]);
				}
				this.ribbon1.MergeRibbon(ribbonsList[0]);
			}
		}

		#endregion

		protected virtual void BindPriorityButtons()
		{
			// Normal priority leaves both buttons unchecked.
			this.btnHighPriority.Checked = data.PrimaryDoc.Priority == (int)PriorityEnum.High;
			this.btnLowPriority.Checked = data.PrimaryDoc.Priority == (int)PriorityEnum.Low;
		}


		protected void UpdatePriorityField(PriorityEnum priority)
		{
			data.PrimaryDoc.Priority = (int)priority;
		}

		/// <summary>
		/// Throws UserChangedException when the dataset reports edit-mode changes or any
		/// IChangeable control in the tree is dirty. CheckChangesModifiedOnly differs only in the
		/// dataset check it uses.
		/// </summary>
		protected void CheckChanges()
		{
			if (data.HasChangesEditMode())
				throw new UserChangedException();

			if (CheckChanges(this.Controls))
				throw new UserChangedException();
		}

		protected void CheckChangesModifiedOnly()
		{
			if (data.HasChangesEditModeModifiedOnly())
				throw new UserChangedException();

			if (CheckChanges(this.Controls))
				throw new UserChangedException();
		}

		/// <summary>
		/// Depth-first, and stops at the first dirty control.
		/// </summary>
		private bool CheckChanges(ICollection controls)
		{
			foreach (Control child in controls)
			{
				if (child is IChangeable && ((IChangeable)child).IsDirty)
					return true;

				if (CheckChanges(child.Controls))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Resets only the controls that are dirty, across the whole tree.
		/// </summary>
		protected void initializeDirtyState(ICollection controls)
		{
			foreach (Control child in controls)
			{
				if (child is IChangeable && ((IChangeable)child).IsDirty)
					((IChangeable)child).InitializeDirtyFlag();

				initializeDirtyState(child.Controls);
			}
		}

		/// <summary>
		/// Any answer other than Yes or No, such as closing the prompt, becomes Cancel.
		/// </summary>
		protected virtual DialogResult PromptSaveChanges()
		{
			switch (SelraNia.Client.Logic.ExceptionManagement.MessagesHandler.Instance.PromptSaving(SelraNia.Shared.Resources.Messages.Information.UnsavedChanges))
			{
				case SelraNia.Client.UI.MessageBoxExLib.DialogResultEx.Yes:
					return DialogResult.Yes;

				case SelraNia.Client.UI.MessageBoxExLib.DialogResultEx.No:
					return DialogResult.No;

				default:
					return DialogResult.Cancel;
			}
		}

		/// <summary>
		/// Rows still marked Unchanged but with field edits in progress commit through EndEdit; if
		/// no field changed, the edit is cancelled. Modified and Added rows always commit. The
		/// dataset's dirty flag is cleared last.
		/// </summary>
		protected virtual void SaveChanges()
		{
			foreach (DataTable table in data.Tables)
				foreach (DataRow r in table.Rows)
				{
					if (r.RowState == DataRowState.Unchanged)
					{
						if (DataSetExtentions.FieldsHasChangedInRow(r))
							r.EndEdit();
						else
							r.CancelEdit();
					}
					if (r.RowState == DataRowState.Modified)
						r.EndEdit();
					if (r.RowState == DataRowState.Added)
						r.EndEdit();
				}

			data.ClearDirtyProperty();
		}

		public static Boolean IsLockedItem(CDocDataSet data, CTemplateDataset template, out long lockingField)
		{
			bool ret = false;
			lockingField = -1;
			// Only template-based items (custom template ID above 0) can be locked. When no
			// template is passed, it is read from the cache; if that fails, the error is logged
			// and the item is reported as not locked.
			if (data != null && data.PrimaryDoc.CustomTemplateID > 0)
			{
				if (template == null)
				{
					// we don't have the template - so let's go and get it from the server
					try
					{
						long userid = ClientProxy.Instance.DelegateAgentAPI.UserAccountId; // default value for cache;
						Log.ClientLog.Info("IsLockedItem found userID: " + userid);
						template = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userid, data.PrimaryDoc.CustomTemplateID);
						if (template == null)
						{
							Log.ClientLog.Info("IsLockedItem didn't found template");
							throw new Exception();
						}
					}
					catch (Exception ex)
					{
						Log.ClientLog.Error("Failed getting template in order to check if item is locked - continuing anyway...", ex);
						return ret;
					}
				}

				// A single lookup with Lock set stops the whole scan. For a multi-lookup,
				// StringValue holds comma-separated IDs placed into an IN filter: "3,7" gives
				// "FieldID = 12 AND LookupID IN (3,7)".
				if (data.CustomFields != null && data.CustomFields.Count > 0)
				{
					foreach (var field in data.CustomFields)
					{
						// We are only looking for lookups - since those are the ones used for locking.
						if (field.FieldDataType == (int)FieldDataTypeEnum.LOOKUP && !field.IsIntValueNull())
						{
							Log.ClientLog.Debug("Checking locked item: Getting lookup " + field.IntValue + " for template " + template.Template[0].TemplateID);

							string filter = string.Format("FieldID = {0} AND LookupID = {1}", field.FieldID, field.IntValue);
							DataRow[] dataRows = template.LookupValues.Select(filter);

							if (dataRows.Length == 0)
								continue;

							CTemplateDataset.LookupValuesRow row = dataRows[0] as CTemplateDataset.LookupValuesRow;

							if (row != null && !row.IsLockNull())
							{
								if (row.Lock)
								{
									ret = true;
									lockingField = field.FieldID;
									break;
								}
							}
						}
						else if (field.FieldDataType == (int)FieldDataTypeEnum.MULTILOOKUP && !field.IsStringValueNull() && field.StringValue.Length > 0)
						{
							Log.ClientLog.Debug("Checking locked item: Getting multi lookups " + field.StringValue + " for template " + template.Template[0].TemplateID);

							string filter = string.Format("FieldID = {0} AND LookupID IN ({1})", field.FieldID, field.StringValue);
							DataRow[] dataRows = template.LookupValues.Select(filter);
							foreach (var dataRow in dataRows)
							{
								CTemplateDataset.LookupValuesRow row = dataRow as CTemplateDataset.LookupValuesRow;
								if (row != null && !row.IsLockNull())
								{
									if (row.Lock)
									{
										ret = true;
										lockingField = field.FieldID;
										// This break leaves only the inner loop, so the field scan
										// goes on and a later locked field can replace
										// lockingField.
										break;
									}
								}
							}
						}
					}
				}
			}

			return ret;
		}

		protected void OnOptionsButtonClick()
		{
			OptionsDialog dlg = new OptionsDialog();
			dlg.DataBind(userID, data, m_template);

			dlg.ShowDialog();
		}

		protected void OnLabelButtonClick()
		{
			// The label is written back only when the dialog returns OK.
			long label = data.PrimaryDoc.FolderID;
			LabelsDialog dialog = new LabelsDialog(userID, label, new List<long> { data.PrimaryDoc.DocID }, true);
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				label = dialog.GetLabel();
				data.PrimaryDoc.FolderID = label;
			}
		}

		/// <summary>
		/// Newlines are stripped from the subject. Template "Task" with subject "Fix\nroof" gives
		/// "Task - Fixroof", or "Fixroof - Task" under a right-to-left UI culture. A null subject
		/// leaves only the template name.
		/// </summary>
		protected virtual void SetFormTitle()
		{
			this.Text = data.PrimaryDoc.CustomTemplateName;
			if (data.PrimaryDoc.Subject != null)
			{
				string title = data.PrimaryDoc.Subject.Replace("\n", "");
				string formatMass = "{0} - {1}";
				if (System.Threading.Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft)
				{
					formatMass = "{1} - {0}";
				}

				string titleText = string.Format(formatMass, data.PrimaryDoc.CustomTemplateName, title);

				this.Text = titleText;
			}
		}

		protected virtual void SetRibbonTitle()
		{
			// Set Home Ribbontab Title
			this.ribbon1.Tabs[0].Text = Captions.Home;
		}

		/// <summary>
		/// The list is replaced, not appended to, so each call starts fresh from the given
		/// controls.
		/// </summary>
		protected virtual void HandleChildControlsSpellCheck(Control.ControlCollection controls)
		{
			// initialize list
			spellCheckableList = new List<ISpellCheck>();

			// collect all spell checkables
			this.CollectChildControlsSpellCheckables(controls);
		}

		protected void CollectChildControlsSpellCheckables(Control.ControlCollection controls)
		{
			foreach (Control ctl in controls)
			{
				if (ctl is ISpellCheckable)
					this.CollectSpellCheckable((ISpellCheckable)ctl);

				CollectChildControlsSpellCheckables(ctl.Controls);
			}
		}

		/// <summary>
		/// Only controls that allow spell check add their checkables, in the depth-first order of
		/// the tree.
		/// </summary>
		protected void CollectSpellCheckable(ISpellCheckable control)
		{
			if (control.AllowSpellCheck)
				spellCheckableList.AddRange(control.SpellCheckables);
		}

		protected void OnCheckSpelling()
		{
			spellCheckableList.Reverse(); // subject needs to be first
			// The first exception of either kind is handled and ends the loop.
			bool spellResultWindowInvoked = false;
			foreach (ISpellCheck s in spellCheckableList)
			{
				try
				{
					if (s.CheckSpelling() == SpellingResult.Ignored)
					{
						spellResultWindowInvoked = true;
					}
				}
				catch (SpellingException spException)
				{
					SpellingChecker.HandleSpellCheckError(spException);
					// Any failure stops the remaining checks; the completion message is shown only
					// if some check returned Ignored before the failure.
					break;
				}
				catch (Exception ex)
				{
					UIExceptionHandler.HandleException(ex);
					break;
				}
			}

			if (spellResultWindowInvoked) { SpellingChecker.DisplaySpellCheckComplete(); }
		}

		/// <summary>
		/// Stored as "Height,Width", e.g. "550,750". The size is written only in the Normal state,
		/// so maximized bounds never replace it. The state is written as its enum number (Normal 0,
		/// Maximized 2); a minimized state is never stored. No size key from GetFormSizeConst means
		/// nothing is saved.
		/// </summary>
		private void SaveWindowSize(CDocDataSet cdoc)
		{
			string val = string.Format("{0},{1}", this.Height, this.Width);
			string constant = GetFormSizeConst(cdoc);
			if (constant == null)
				return;


			string state_key = GetFormStateKey(cdoc);
			if (state_key == null)
				return;

			try
			{
				if (this.WindowState == FormWindowState.Normal)
					WriteFormSize(constant, val);

				if (this.WindowState == FormWindowState.Maximized || this.WindowState == FormWindowState.Normal)
				{
					string state = ((int)this.WindowState).ToString();
					WriteFormState(state_key, state);
				}
			}
			catch (Exception ex)
			{
				Log.ClientLog.Error("Failed to save form size and state.", ex);
			}
		}

		protected void LoadWindowSize() { LoadWindowSize(null); }

		/// <summary>
		/// Restores the state first; a stored Maximized state ends the method, as size does not
		/// matter then. The size is read through LocalStorageHelper rather than the cache, and
		/// falls back to m_height and m_width. Any failure is logged.
		/// </summary>
		protected void LoadWindowSize(CDocDataSet cdoc)
		{
			string constant = GetFormSizeConst(cdoc);
			if (constant == null)
				return;

			string state_key = GetFormStateKey(cdoc);
			if (state_key == null)
				return;

			try
			{
				string state = ReadFormState(state_key);
				if (!string.IsNullOrEmpty(state))
				{
					int formState = Convert.ToInt32(state, 10);
					this.WindowState = (FormWindowState)formState;
					if (this.WindowState == FormWindowState.Maximized)
						return; // in a maximized state size is irrelevant
				}
				else
					Log.ClientLog.Info("Form state was not restored from local database");

				int height;
				int width;
				if (LocalStorageHelper.GetIntegerPairFromLocalStorage(constant, out height, out width))
				{
					this.Height = height;
					this.Width = width;
				}
				else
				{
					this.Height = m_height;
					this.Width = m_width;
					Log.ClientLog.Info("Form size was restored to default values");
				}
			}
			catch (Exception ex)
			{
				Log.ClientLog.Error("Failed to load form size and state .", ex);
			}
		}

		/// <summary>
		/// Null by default, which turns off size and state saving and loading until a subclass
		/// supplies a key.
		/// </summary>
		protected virtual string GetFormSizeConst(CDocDataSet cdoc)
		{
			return null;
		}

		protected virtual string GetFormStateKey(CDocDataSet cdoc)
		{
			return this.Name + "StateKey";
		}

		/// <summary>
		/// A form lying entirely above or left of the screen origin is moved back first. Top -600
		/// with Height 550 gives -50, below 0, so Top becomes 50. The value is stored as
		/// "Top,Left".
		/// </summary>
		private void SaveWindowLocation(CDocDataSet cdoc)
		{
			if ((this.Top + this.Height) < 0)
			{
				this.Top = DEFAULT_FORM_TOP_POSITION;
			}

			if ((this.Left + this.Width) < 0)
			{
				this.Left = DEFAULT_FORM_LEFT_POSITION;
			}

			string val = string.Format("{0},{1}", this.Top, this.Left);
			string constant = GetFormLocationConst(cdoc);
			if (constant == null)
				return;

			try
			{
				WriteFormLocation(constant, val);
			}
			catch (Exception ex)
			{
				Log.ClientLog.Error("Failed to save form location.", ex);
			}
		}

		protected void LoadWindowLocation(CDocDataSet cdoc)
		{
			string constant = GetFormLocationConst(cdoc);
			if (constant == null)
				return;

			try
			{
				int xPos;
				int yPos;
				// The pair is read in the same "Top,Left" order that SaveWindowLocation writes.
				// With no stored pair, only coordinates at or below zero are moved to the
				// defaults.
				if (LocalStorageHelper.GetIntegerPairFromLocalStorage(constant, out yPos, out xPos))
				{
					this.Top = yPos;
					this.Left = xPos;
				}
				else
				{
					Log.ClientLog.Info("Form location was not restored from local database");

					if (this.Top <= 0)
					{
						this.Top = DEFAULT_FORM_TOP_POSITION;
					}

					if (this.Left <= 0)
					{
						this.Left = DEFAULT_FORM_LEFT_POSITION;
					}
				}
			}
			catch (Exception ex)
			{
				Log.ClientLog.Error("Failed to load form location.", ex);
			}
		}

		protected virtual string GetFormLocationConst(CDocDataSet cdoc)
		{
			return null;
		}

		protected virtual string Layout_GetStorageKey(string culture, out bool rtl, CDocDataSet cdoc)
		{
			rtl = false;
			return null;
		}

		/// <summary>
		/// The reader is created before the subclass writes into the memory stream; the stream is
		/// then rewound and read back as text, and stored under the key for the current culture.
		/// </summary>
		private void Layout_Save(CDocDataSet cdoc)
		{
			try
			{
				string culture = ClientProxy.Instance.DelegateAgentAPI.GetCurrentCulture.IetfLanguageTag;
				bool rtl;
				string constant = Layout_GetStorageKey(culture, out rtl, cdoc);
				using (Stream s = new MemoryStream())
				{
					StreamReader reader = new StreamReader(s);
					Layout_SaveToStream(s);
					s.Flush();
					s.Position = 0;
					string layout = reader.ReadToEnd();
					WriteFormLayout(constant, layout);
				}
			}
			catch (Exception ex)
			{
				Log.ClientLog.Error("Error saving form layout.", ex);
			}
		}

		protected virtual void Layout_SaveToStream(Stream s)
		{
		}

		protected virtual void Layout_SaveBoundData()
		{
		}

		/// <summary>
		/// Writes the stored text into a memory stream, rewinds it and lets the subclass load from
		/// it, then restores bound data. RTL settings apply whenever the key lookup reports
		/// right-to-left, even when no layout is stored.
		/// </summary>
		private void Layout_Load(CDocDataSet cdoc)
		{
			try
			{
				string culture = ClientProxy.Instance.DelegateAgentAPI.GetCurrentCulture.IetfLanguageTag;
				bool rtl;
				string constant = Layout_GetStorageKey(culture, out rtl, cdoc);
				string layout = ReadFormLayout(constant);
				if (!string.IsNullOrEmpty(layout))
				{
					using (Stream s = new MemoryStream(layout.Length))
					{
						StreamWriter writer = new StreamWriter(s);
						writer.Write(layout);
						writer.Flush();
						s.Position = 0;
						Layout_LoadStream(s);
					}

					Layout_RestoreBoundData();
				}
				if (rtl)
					Layout_ApplyInitialRTLSettings();
			}
			catch (Exception ex)
			{
				Log.ClientLog.Error("Error loading form layout.", ex);
			}
		}

		protected virtual void Layout_RestoreBoundData()
		{
		}

		protected virtual void Layout_ApplyInitialRTLSettings()
		{
		}

		protected virtual void Layout_LoadStream(Stream s)
		{
		}

		protected virtual void HandleException(Exception ex)
		{
			HandleException(null, ex);
		}

		/// <summary>
		/// Shows the form first if it is hidden. Unavailable commands show only their message;
		/// validation failures and user cancellations are silently ignored; everything else goes to
		/// the shared exception handler.
		/// </summary>
		protected virtual void HandleException(IWin32Window owner, Exception ex)
		{
			if (!this.Visible) this.Show();

			if (ex is CommandUnavailableException)
			{
				MessagesHandler.Instance.ShowException(ex.Message);
			}
			else if (!(ex is CDocValidationFailureException || ex is UserCanceledException))
			{
				ExceptionHandler.Instance.Publish(owner, ex);
			}
		}

		protected void OnWindowStateChanged(FormWindowState state)
		{
			if (this.WindowStateChanged != null)
				WindowStateChanged(this, new EventArgs<FormWindowState>(state));
		}

		protected void DBG(string text) { Log.ClientLog.Debug("> " + text); }

		public virtual void RefreshForm() { }

		/// <summary>
		/// Suspend redraw of the form
		/// </summary>
		/// <returns>
		/// True  - if suspend redraw was executed. 
		/// False - if suspend redraw is already in progress.
		/// </returns>
		protected virtual bool SuspendRedraw()
		{
			// Returns false when already suspended. Otherwise it stops ribbon painting through a
			// window message and suspends ribbon and form layout, then sets the flag.
			if (m_redrawSuspended) { return false; }
			else
			{
				Win32ApiHelper.SendMessage_SuspendRedraw(this.ribbon1.Handle);
				if (this.ribbon1 != null) this.ribbon1.SuspendLayout();
				this.SuspendLayout();
				m_redrawSuspended = true;
			}
			return true;
		}

		/// <summary>
		/// Resume redraw of the form
		/// </summary>
		/// <returns>
		/// True  - if resume redraw was executed.
		/// False - if redraw was not suspended.
		/// </returns>
		protected virtual bool ResumeRedraw()
		{
			// Undoes SuspendRedraw in reverse: ribbon painting and layout first, then the form's
			// layout, then clears the flag.
			if (m_redrawSuspended)
			{
				if (this.ribbon1 != null)
				{
					Win32ApiHelper.SendMessage_ResumeRedraw(this.ribbon1.Handle);
					this.ribbon1.ResumeLayout();
				}
				this.ResumeLayout();
				m_redrawSuspended = false;
			}
			else { return false; }

			return true;
		}

		protected void InitHelpProvider()
		{
			helpProvider.AddControl(this);
		}

		protected virtual void OpenAttachmentsDetails()
		{
			// Starts the URL through the shell so the default handler opens it.
			ProcessStartInfo sInfo = new ProcessStartInfo
			{
				FileName = ViewURLs.GetAttachmentViewUrl(this.WebSitePath, this.userID, this.data.Docs[0].DocID, false)
			};
			System.Diagnostics.Process.Start(sInfo);
		}

		protected virtual void OpenSubItemDetails()
		{
			ProcessStartInfo sInfo = new ProcessStartInfo
			{
				FileName = string.Format("{0}WebPages/SubItemsView.aspx?userID={1}&docID={2}", WebSitePath, this.userID, this.data.Docs[0].DocID)
			};
			System.Diagnostics.Process.Start(sInfo);
		}

		protected void OnViewOptionsChanged()
		{
			if (this.ViewOptions != null && this.ViewOptionsChanged != null)
			{
				this.ViewOptionsChanged(this, EventArgs.Empty);
			}
		}

		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				case WM_ACTIVATE:
					{
						// IS SPELL CHECK ACTIVE?
						try
						{
							// While a spell check runs, activating the form repaints its frame and
							// raises the spell check dialog above it. The message still reaches
							// the base handler afterwards.
							if (this.spellCheckRunning)
							{
								Log.ClientLog.Info("Spell check is running for current window:" + this.Handle.ToString() + " - bringing spell check dialog to front");

								IntPtr spellCheckerDialogHandle = SpellCheckDialogReference.Instance.Handle;

								if (spellCheckerDialogHandle != IntPtr.Zero)
								{
									Win32ApiHelper.RedrawWindow(this.Handle, IntPtr.Zero, IntPtr.Zero,
										RDW_INVALIDATE | RDW_UPDATENOW | RDW_FRAME);
									Win32ApiHelper.SetForegroundWindow(spellCheckerDialogHandle);
									Log.ClientLog.Info("SpellCheck dialog -> to front.");
								}
							}
						}
						catch (Exception ex)
						{
							Log.ClientLog.Error("Failed settle spellcheck dialog to front.", ex);
						}
					}
					break;
				default:
					break;
			}
			base.WndProc(ref m);
		}

		/// <summary>
		/// With no toolbar modules loaded, no group is added and _exitPointRibbon stays null.
		/// Otherwise each module gets a button carrying the module in its Tag, which
		/// OnExitPointCommandClick reads back. MergeOrder Int32.MaxValue sorts the group after all
		/// others when ribbons merge.
		/// </summary>
		protected void CreateExitPointsToolbar()
		{
			// Create a dynamic ribbon group
			var modules = ExitPointsManager.Instance.LoadModules<SelraNia.Common.ExitPoints.IToolbarCommand>();
			if (modules.Count == 0) return;

			_exitPointRibbon = new RibbonGroup();
			_exitPointRibbon.Key = "exitPointRibbon";
			_exitPointRibbon.Name = "exitPointRibbon";
			_exitPointRibbon.MergeOrder = Int32.MaxValue; // Last tab
			_exitPointRibbon.Text = SelraNia.Client.View.Properties.Resources.ExitPointsToolbarText;
			this.ribbonTab1.Groups.Add(_exitPointRibbon);

			foreach (var module in modules)
			{
				var command = new ButtonCommand();
				command.Icon = module.Instance.GetButtonIcon();
				command.Text = module.Instance.GetButtonText();
				command.SuperTipSettings.HeaderText = command.Text;
				command.SuperTipSettings.Text = module.Instance.GetButtonTooltip();
				command.Click += OnExitPointCommandClick;
				command.Tag = module;
				_exitPointRibbon.Commands.Add(command);
			}
		}

		void OnExitPointCommandClick(object sender, CommandEventArgs e)
		{
			// With no subscribers, neither hook runs. Otherwise CallBeforeExitPoint runs,
			// subscribers receive the form's handle and module, and CallAfterExitPoint runs only
			// when the result status is Modified.
			if (onExitPointCommand == null) return;

			var module = (IExitPointModule<SelraNia.Common.ExitPoints.IToolbarCommand>)e.Command.Tag;

			CallBeforeExitPoint();
			var args = new ExitPointCommandArgs(this.Handle, module);
			onExitPointCommand(this, args);

			if (args.Result.Status == ExitPointStatus.Modified)
				CallAfterExitPoint();

		}

		protected virtual void CallBeforeExitPoint() { }

		protected virtual void CallAfterExitPoint() { }

		private void btnHighPriority_Click(object sender, CommandEventArgs e)
		{
			try
			{
				HandlePriorityButtonClick(PriorityEnum.High);
			}
			catch (Exception ex)
			{
				UIExceptionHandler.HandleException(ex);
			}
		}

		private void btnLowPriority_Click(object sender, CommandEventArgs e)
		{
			try
			{
				HandlePriorityButtonClick(PriorityEnum.Low);
			}
			catch (Exception ex)
			{
				UIExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Toggles: clicking the priority already set resets it to Normal. From High, clicking High
		/// gives Normal and clicking Low gives Low. Rebinding then keeps at most one button
		/// checked.
		/// </summary>
		private void HandlePriorityButtonClick(PriorityEnum priority)
		{
			if (data.PrimaryDoc.Priority == (int)priority)
				this.UpdatePriorityField(PriorityEnum.Normal);
			else
				this.UpdatePriorityField(priority);

			this.BindPriorityButtons();
		}

		private void btnOptions_Click(object sender, CommandEventArgs e)
		{
			if (!this.DesignMode)
				OnOptionsButtonClick();
		}

		#region EventHandlers

		/// <summary>
		/// Raises WindowStateChanged only when the state differs from the last one recorded, then
		/// records the new state.
		/// </summary>
		private void BaseForm_Resize(object sender, EventArgs e)
		{
			if (!this.DesignMode && WindowState != m_prevWindowState)
			{
				OnWindowStateChanged(WindowState);
				m_prevWindowState = WindowState;
			}
		}

		protected virtual void HandleResize() { }

		#region Suspend / Resume drawing

		protected void SaveLayoutSizeAndLocation()
		{
			// A minimized form's bounds are not worth keeping, so nothing is saved then, nor while
			// expanded panels are reported.
			if (this.WindowState == FormWindowState.Minimized || this.HasExpandedPanels)
				return;

			Layout_Save(data);
			SaveWindowSize(data);
			SaveWindowLocation(data);
		}

		protected void LoadLayoutAndBoundData(CDocDataSet cdoc)
		{
			// When a stored layout exists, Layout_Load also restores bound data, so
			// RestoreBoundData runs both there and on the next line.
			this.Layout_SaveBoundData();
			Layout_Load(cdoc);
			this.Layout_RestoreBoundData();
		}

		protected void LoadLayoutSizeAndLocation(CDocDataSet cdoc)
		{
			LoadWindowLocation(cdoc);
			LoadWindowSize(cdoc);
		}

		void BaseForm_WindowStateChanged(object sender, EventArgs<FormWindowState> args)
		{
			// Only minimizing suspends redraw here; the next Paint event resumes it.
			if (args.Argument == FormWindowState.Minimized)
				SuspendRedraw();
		}

		void BaseForm_Paint(object sender, PaintEventArgs e)
		{
			try
			{
				if (!this.DesignMode)
				{
					Log.ClientLog.Debug("BaseForm_Paint called");
					ResumeRedraw();
				}
			}
			catch (Exception ex)
			{
				Log.GetLog().Error("Error in BaseForm_Paint.", ex);
			}
		}

		#endregion Suspend / Resume drawing

		#endregion Event handlers

		#region ILogicalModes Members

		// This Method - should return (type of Control) + Logicalmode
		// in order to differentiate between Edit/View

		public virtual string GetModeName()
		{
			// Placeholder returned when a subclass does not override the method.
			return "NotImplemented";
		}
		#endregion

		#region object overrides.

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseForm));
			this.officeFormAdorner1 = new Janus.Windows.Ribbon.OfficeFormAdorner(this.components);
			this.ribbon1 = new Janus.Windows.Ribbon.Ribbon();
			this.ribbonTab1 = new Janus.Windows.Ribbon.RibbonTab();
			this.grpProperties = new Janus.Windows.Ribbon.RibbonGroup();
			this.btnOptions = new Janus.Windows.Ribbon.ButtonCommand();
			this.btnHighPriority = new Janus.Windows.Ribbon.ButtonCommand();
			this.btnLowPriority = new Janus.Windows.Ribbon.ButtonCommand();
			this.helpProvider = new SelraNia.Client.UI.Help.ABHelpProvider(this.components);
			((System.ComponentModel.ISupportInitialize)(this.officeFormAdorner1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ribbon1)).BeginInit();
			this.SuspendLayout();
			// 
			// officeFormAdorner1
			// 
			this.officeFormAdorner1.EnableGlassEffect = false;
			this.officeFormAdorner1.Form = this;
			this.officeFormAdorner1.Office2007CustomColor = System.Drawing.Color.Empty;
			// 
			// ribbon1
			// 
			this.ribbon1.ControlBoxMenu.SuperTipSettings.ImageListProvider = this.ribbon1.ControlBoxMenu;
			this.ribbon1.EnableGlassEffect = false;
			resources.ApplyResources(this.ribbon1, "ribbon1");
			this.ribbon1.Name = "ribbon1";
			this.ribbon1.SuperTipComponent.AutoPopDelay = 2000;
			this.ribbon1.SuperTipComponent.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.ribbon1.SuperTipComponent.ImageList = null;
			this.ribbon1.Tabs.AddRange(new Janus.Windows.Ribbon.RibbonTab[] {
            this.ribbonTab1});
			// 
			// ribbonTab1
			// 
			this.ribbonTab1.Groups.AddRange(new Janus.Windows.Ribbon.RibbonGroup[] {
            this.grpProperties});
			this.ribbonTab1.Key = "ribbonTab1";
			this.ribbonTab1.Name = "ribbonTab1";
			resources.ApplyResources(this.ribbonTab1, "ribbonTab1");
			// 
			// grpProperties
			// 
			this.grpProperties.Commands.AddRange(new Janus.Windows.Ribbon.CommandBase[] {
            this.btnOptions,
            this.btnHighPriority,
            this.btnLowPriority});
			this.grpProperties.DialogButtonSuperTipSettings.ImageListProvider = this.grpProperties;
			this.grpProperties.Key = "grpProperties";
			resources.ApplyResources(this.grpProperties, "grpProperties");
			this.grpProperties.Name = "grpProperties";
			this.grpProperties.SuperTipSettings.ImageListProvider = this.grpProperties;
			// 
			// btnOptions
			// 
			resources.ApplyResources(this.btnOptions, "btnOptions");
			this.btnOptions.Key = "btnOptions";
			this.btnOptions.Name = "btnOptions";
			this.btnOptions.SizeStyle = Janus.Windows.Ribbon.CommandSizeStyle.Large;
			this.btnOptions.Style = Janus.Windows.Ribbon.CommandStyle.ImageAndText;
			this.btnOptions.SuperTipSettings.ImageListProvider = this.btnOptions;
			this.btnOptions.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.btnOptions_Click);
			// 
			// btnHighPriority
			// 
			resources.ApplyResources(this.btnHighPriority, "btnHighPriority");
			this.btnHighPriority.Key = "btnHighPriority";
			this.btnHighPriority.Name = "btnHighPriority";
			this.btnHighPriority.SizeStyle = Janus.Windows.Ribbon.CommandSizeStyle.Large;
			this.btnHighPriority.Style = Janus.Windows.Ribbon.CommandStyle.ImageAndText;
			this.btnHighPriority.SuperTipSettings.ImageListProvider = this.btnHighPriority;
			this.btnHighPriority.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.btnHighPriority_Click);
			// 
			// btnLowPriority
			// 
			resources.ApplyResources(this.btnLowPriority, "btnLowPriority");
			this.btnLowPriority.Key = "btnLowPriority";
			this.btnLowPriority.Name = "btnLowPriority";
			this.btnLowPriority.SizeStyle = Janus.Windows.Ribbon.CommandSizeStyle.Large;
			this.btnLowPriority.Style = Janus.Windows.Ribbon.CommandStyle.ImageAndText;
			this.btnLowPriority.SuperTipSettings.ImageListProvider = this.btnLowPriority;
			this.btnLowPriority.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.btnLowPriority_Click);
			// 
			// BaseForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.ribbon1);
			this.Name = "BaseForm";
			this.Resize += new System.EventHandler(this.BaseForm_Resize);
			((System.ComponentModel.ISupportInitialize)(this.officeFormAdorner1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ribbon1)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private System.ComponentModel.IContainer components;
		protected Ribbon ribbon1;
		protected RibbonTab ribbonTab1;
		protected RibbonGroup grpProperties;
		protected ButtonCommand btnOptions;
		protected ButtonCommand btnHighPriority;
		protected ButtonCommand btnLowPriority;
		protected OfficeFormAdorner officeFormAdorner1;
		private ABHelpProvider helpProvider;
		/// <summary>
		/// Group holding one button per loaded exit point module; null when no modules were found.
		/// </summary>
		protected RibbonGroup _exitPointRibbon;
		protected bool m_skipAcceptChangesAfterExitPoint;

	}
}
