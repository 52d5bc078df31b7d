/*
 * Drives the report field selection dialog. Building the controller loads the available templates
 * of the chosen document type into a name-to-ID map and shows their names. A caller passes the
 * current field list through SetReportFields, then Open fills the dialog's basic fields; choosing
 * a template loads that template's enabled fields as custom fields. Closing with OK keeps the
 * checked basic and custom fields, and any other result discards them. GetReportFields then merges
 * what was kept into the caller's list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI;
using SelraNia.Client.UI.Report;
using SelraNia.Client.UI.Report.Dialogs;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.ReportService;
using SelraNia.Common.Types;

namespace SelraNia.Client.Logic.Controllers.Report
{
	internal class ReportFieldsController : BaseDialogController
	{
		private List<ReportFieldListItem> basicFields;
		private List<ReportFieldListItem> customFields;
		private DocTypeEnum docType;
		private List<ReportFieldListItem> reportFields;
		private Dictionary<String, Int64> templates;
		private DocTypeEnum selectedTemplateType;

		public DocTypeEnum SelectedTemplateType
		{
			get { return this.selectedTemplateType; }
			// Changing the type reloads the template list; assigning the current value does
			// nothing.
			set
			{
				if (this.selectedTemplateType != value)
				{
					this.selectedTemplateType = value;
					this.PopulateTemplates();
				}
			}
		}

		public ReportFieldsController(Int64 userID, DocTypeEnum templatesType)
			: base(userID, new ReportFieldsDialog())
		{
			// Sets the type and fills the template list when the controller is built.
			this.selectedTemplateType = templatesType;
			this.PopulateTemplates();
		}

		/// <summary>
		/// Clears and refills the same list object that was given to SetReportFields, with basic
		/// fields first, so SetReportFields must run before this. After the dialog closes without
		/// OK, the result is empty.
		/// </summary>
		public List<ReportFieldListItem> GetReportFields()
		{
			ReportFieldsDialog myForm = (ReportFieldsDialog)this.Dialog;
			this.reportFields.Clear();
			this.GatherFields(this.basicFields);
			this.GatherFields(this.customFields);

			return this.reportFields;
		}

		public void SetReportFields(List<ReportFieldListItem> fields, DocTypeEnum docType)
		{
			this.reportFields = fields;
			this.docType = docType;
		}

		private void GatherFields(List<ReportFieldListItem> fields)
		{
			if (fields == null)
			{
				return;
			}

			for (Int32 i = 0; i < fields.Count; i++)
			{
				this.reportFields.Add(fields[i]);
			}
		}

		internal override Boolean Open()
		{
			(this.Dialog as ReportFieldsDialog).SetBasicFields(this.GetBasicFields(), this.reportFields, this.docType);
			return base.Open();
		}

		protected override void RegisterEvents()
		{
			base.RegisterEvents();

			((ReportFieldsDialog)this.Dialog).TemplateChanged += 
				new ReportFieldsDialog.TemplateChangedDelegate(myForm_TemplateChanged);
		}

		protected override void Dialog_Closing(Object sender, FormClosingEventArgs e)
		{
			// Only an OK result keeps the checked lists; null lists are skipped later by
			// GatherFields.
			ReportFieldsDialog myForm = (ReportFieldsDialog) this.Dialog;
			if (myForm.DialogResult == DialogResult.OK)
			{
				this.basicFields = myForm.GetCheckedBasicFields();
				this.customFields = myForm.GetCheckedCustomFields();
			}
			else
			{
				this.basicFields = null;
				this.customFields = null;
			}
		}

		public override void Dispose()
		{
			// Disposes the dialog unless it is already disposing.
			if (this.Dialog != null && !Dialog.Disposing)
			{
				Dialog.Dispose();
			}
		}

		private List<ReportFieldListItem> GetBasicFields()
		{
			ReportFieldCollection fields = ReportHelper.GetBasicFields();
			List<ReportFieldListItem> list = new List<ReportFieldListItem>(fields.Count);
			// Fields whose IDs are in ReportHelper.ActivityFieldIDs get the activity count, and
			// every other basic field gets zero.
			Int32 activityCount = ReportFieldListItem.GetActivityCount();
			foreach (ReportField field in fields)
			{
				list.Add(new ReportFieldListItem(field, false, false,
					ReportHelper.ActivityFieldIDs.Contains(field.ID) ? activityCount : 0));
			}

			return list;
		}

		private void PopulateTemplates()
		{
			CEntityList templatesList = null;
			this.templates = new Dictionary<String, Int64>();

			// Any failure while loading templates leaves the map empty, so the dialog shows no
			// templates instead of an error.
			try
			{
				templatesList = this.GetAllTemplates();
			}
			catch
			{
			}

			if (templatesList != null)
			{
				for (Int32 i = 0; i < templatesList.List.Rows.Count; i++)
				{
					// When templates share a name, the first one's ID is kept.
					if (!this.templates.ContainsKey(templatesList.List[i].Name))
					{
						this.templates.Add(templatesList.List[i].Name, templatesList.List[i].EntityID);
					}
				}
			}

			((ReportFieldsDialog)this.Dialog).SetTemplates(this.templates.Keys);
		}

		private List<ReportFieldListItem> GetTemplateFields(Int64 templateID)
		{
			List<ReportFieldListItem> result = new List<ReportFieldListItem>();

			// A template that is not in the cache yields an empty list.
			CTemplateDataset template = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(this.UserID, templateID);
			if (template != null)
			{
				foreach(CTemplateDataset.FieldsRow row in template.Fields)
				{
					if (row.Enabled)
					{
						// Recipient (response) usage marks the field with the second flag; template
						// fields get zero for the activity count.
						result.Add(new ReportFieldListItem(new ReportField(row.FieldID, row.Name, ""), true, 
							row.Usage == (Int32) FieldUsageEnum.RECIPIENTS_PUBLIC || row.Usage == (Int32) FieldUsageEnum.RECIPIENTS_PRIVATE, 0));
					}
				}
			}

			return result;
		}

		private CEntityList GetAllTemplates()
		{
			return ClientProxy.Instance.TypesAPI.GetAllAvailableTemplatesListFromLocal(this.UserID, this.selectedTemplateType);
		}

		private Int64 GetTemplateID(String name)
		{
			// An unknown name maps to ID 0, which is then looked up in the cache like any other
			// ID.
			if (!this.templates.ContainsKey(name))
			{
				return 0;
			}
			return this.templates[name];
		}

		private void SetTemplateFields(String templateName)
		{
			Int64 iD = this.GetTemplateID(templateName);
			List<ReportFieldListItem> templateFields = this.GetTemplateFields(iD);
			if (templateFields == null)
				return;
			(this.Dialog as ReportFieldsDialog).SetCustomFields(templateFields, this.reportFields);
		}

		#region EVENT HANDLERS

		private void myForm_TemplateChanged(String templateName)
		{
			SetTemplateFields(templateName);
		}

		#endregion
	}
}
