#region Namespaces

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;
using SelraNia.Client.Common.View;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.ClientDataSets;

#endregion

namespace SelraNia.Client.View.CustomFieldsControls
{
	/// <summary>
	/// Base for the controls that show one custom field of an item: it holds the field's row, the
	/// item and its type, the mandatory and read-only flags, the tooltip, and the context menu that
	/// keeps the user's personal default value for the field.
	/// </summary>
	public class BaseTypeFieldControl : BaseControl
	{
		#region Fields

		protected bool m_Mandatory;
		private bool m_readOnly;
		private List<ICustomFieldLink> m_linkList = new List<ICustomFieldLink>();

		/// <summary>
		/// Header and text of the field's tooltip; filled in DataBind from Text and ToolTipText.
		/// </summary>
		protected SuperTipSettings settings = new SuperTipSettings();
		protected JanusSuperTip janusSuperTip1;

		#endregion

		#region Properties

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public long FieldId { get; set; }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public long UserId { get; private set; }

		/// <summary>
		/// The item the field belongs to, as given to the last DataBind.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CDocDataSet DataSet { get; private set; }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CTemplateDataset TemplateDataSet { get; set; }

		/// <summary>
		/// The item's row for this field; the derived controls read and write its values.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CDocDataSet.CustomFieldsRow CustomFieldRow { get; set; }

		public virtual bool IsMandatory
		{
			get { return m_Mandatory; }
			set { m_Mandatory = value; }
		}

		/// <summary>
		/// A read-only field keeps its label but its editors are disabled and it has no default
		/// value menu.
		/// </summary>
		public virtual bool IsReadOnly
		{
			get { return m_readOnly; }
			set
			{
				m_readOnly = value;
				foreach (Control control in Controls)
				{
					SetEditorsEnabled(control, !value);
				}
			}
		}

		public string ToolTipText { get; set; }

		/// <summary>
		/// The text the spelling checker reads and writes back. Fields without free text have none.
		/// </summary>
		public virtual string EditBoxText
		{
			get { return string.Empty; }
			set { }
		}

		/// <summary>
		/// The connected drop downs that fill this field's values.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<ICustomFieldLink> LinkList
		{
			get { return m_linkList; }
			set { m_linkList = value ?? new List<ICustomFieldLink>(); }
		}

		#endregion

		#region CTOR

		public BaseTypeFieldControl()
		{
			janusSuperTip1 = new JanusSuperTip();
		}

		#endregion

		#region Binding

		/// <summary>
		/// Keeps the user, the item and its type, sets up the tooltip and the default value menu.
		/// </summary>
		public virtual void DataBind(long userID, CDocDataSet data, CTemplateDataset template)
		{
			DataBindPartial(userID, data, template);

			settings.HeaderText = Text;
			settings.Text = ToolTipText;

			if (!m_readOnly)
			{
				createContextMenu(this);
			}
		}

		/// <summary>
		/// Keeps the user, the item and its type only; used by the date fields bound to the item's
		/// own dates, which have no field row.
		/// </summary>
		protected void DataBindPartial(long userID, CDocDataSet data, CTemplateDataset template)
		{
			UserId = userID;
			DataSet = data;
			if (template != null)
			{
				TemplateDataSet = template;
			}
		}

		/// <summary>
		/// Loads the item's type from the cache when none was given.
		/// </summary>
		protected void ValidateTemplate()
		{
			if (TemplateDataSet == null && DataSet != null)
			{
				TemplateDataSet = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(UserId, DataSet.PrimaryDoc.CustomTemplateID);
			}
		}

		#endregion

		#region Layout

		/// <summary>
		/// Widens the control so the whole label is shown.
		/// </summary>
		protected void SetDefaultControlSize(Label label)
		{
			int width = label.Left + label.PreferredWidth;
			if (Width < width)
			{
				Width = width;
			}
		}

		private static void SetEditorsEnabled(Control control, bool enabled)
		{
			if (control is Label)
			{
				return;
			}
			if (control.Controls.Count > 0 && !(control is UserControl))
			{
				foreach (Control child in control.Controls)
				{
					SetEditorsEnabled(child, enabled);
				}
				return;
			}
			control.Enabled = enabled;
		}

		#endregion

		#region Default value menu

		/// <summary>
		/// Gives the control and every control in it a menu to keep or clear the user's own default
		/// value for the field.
		/// </summary>
		protected virtual void createContextMenu(Control control)
		{
			control.ContextMenu = new ContextMenu();
			control.ContextMenu.MenuItems.Add(new MenuItem(Properties.Resources.DefaultValueSet, new EventHandler(DefaultClick_Click)));
			control.ContextMenu.MenuItems.Add(new MenuItem(Properties.Resources.DefaultValueRemove, new EventHandler(RemoveDefaultClick_Click)));

			foreach (Control child in control.Controls)
			{
				if (child.ContextMenu == null)
				{
					createContextMenu(child);
				}
			}
		}

		/// <summary>
		/// Keeps the field's text as the user's default; the other fields keep their own value.
		/// </summary>
		protected virtual void DefaultClick_Click(object sender, EventArgs e)
		{
			if (CustomFieldRow != null && !CustomFieldRow.IsStringValueNull())
			{
				ClientProxy.Instance.LocalStorageAPI.Write(GetPersonalDefaultValueKey(), CustomFieldRow.StringValue);
			}
		}

		/// <summary>
		/// An empty personal default falls back to the type's default.
		/// </summary>
		private void RemoveDefaultClick_Click(object sender, EventArgs e)
		{
			if (CustomFieldRow != null)
			{
				ClientProxy.Instance.LocalStorageAPI.Write(GetPersonalDefaultValueKey(), string.Empty);
			}
		}

		/// <summary>
		/// Lets a user who may update the type add values to the field's list, one value a line.
		/// </summary>
		protected void AddValuesClick_Click(object sender, EventArgs e)
		{
			using (var dialog = new SelraNia.Client.View.Dialogs.TextEditDialog(string.Empty, Properties.Resources.AddValues, true))
			{
				if (dialog.ShowDialog() != DialogResult.OK)
				{
					return;
				}
				var values = new List<string>();
				foreach (string line in dialog.EditedText.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
				{
					if (line.Trim().Length > 0)
					{
						values.Add(line.Trim());
					}
				}
				if (values.Count == 0)
				{
					return;
				}
				try
				{
					ClientProxy.Instance.LookupValueAPI.AddLookupValueMulti(UserId, FieldId, -1, values.ToArray());
				}
				catch (Exception ex)
				{
					SelraNia.Common.Logging.Log.ClientLog.Error("Could not add values to field " + FieldId, ex);
					MessageBox.Show(this, Properties.Resources.AddValuesError, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		private string GetPersonalDefaultValueKey()
		{
			long templateId = DataSet != null && DataSet.PrimaryDoc != null ? DataSet.PrimaryDoc.CustomTemplateID : 0;
			return CustomCommandsHelper.GetPersonalDefaultValueKey(CustomFieldRow.FieldID, templateId, UserId);
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && janusSuperTip1 != null)
			{
				janusSuperTip1.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
