// Stands in for the SelraNia server's template (type) logic: templates kept as CTemplateDatasets with
// their fields, each with a state machine (SelraNia.Shared.StateMachines definition) for the statuses
// of its items.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.StateMachines;
using SelraNia.Common.Types;
using SelraNia.Shared.StateMachines;

namespace SelraNia.Server
{
    /// <summary>
    /// Template reads; callers hold the store's lock.
    /// </summary>
    internal static class Templates
    {
        private static readonly Dictionary<string, IStateMachine> s_machines = new Dictionary<string, IStateMachine>();

        private static Store S
        {
            get { return Store.Instance; }
        }

        public static CTemplateDataset Find(long templateID)
        {
            return S.Templates.FirstOrDefault(t => t.Template[0].TemplateID == templateID);
        }

        public static CTemplateDataset Get(long templateID)
        {
            CTemplateDataset template = Find(templateID);
            if (template == null)
            {
                throw ServiceBase.Fail(SelraNia.Common.Logging.ServerErrorCodes.TEMPLATE_DOESNT_EXIST, "Template #" + templateID + " does not exist.");
            }
            return template;
        }

        /// <summary>
        /// The account's default template of the type (its settings), else the first enabled one.
        /// </summary>
        public static CTemplateDataset Default(long accountID, DocTypeEnum docType)
        {
            CSettingsDataSet settings = Settings.Find(accountID);
            if (settings != null && settings.Documents.Count > 0)
            {
                string column = docType == DocTypeEnum.Task ? "TaskTemplate" : docType == DocTypeEnum.Meeting ? "MeetingTemplate" : "DecisionTemplate";
                DataRow documents = settings.Documents[0];
                CTemplateDataset chosen = documents.IsNull(column) ? null : Find((long)documents[column]);
                if (chosen != null)
                {
                    return chosen;
                }
            }
            return S.Templates.FirstOrDefault(t => t.Template[0].DocType == (int)docType && !Disabled(t));
        }

        public static bool Disabled(CTemplateDataset template)
        {
            return !template.Template[0].IsNull("Disabled") && template.Template[0].Disabled;
        }

        /// <summary>
        /// The state machine of the item's template: the template's own definition, else the one
        /// for its type (TemplateID = -DocType in the StateMachines table).
        /// </summary>
        public static IStateMachine Machine(CDocDataSet.DocsRow doc)
        {
            DataRow row = S.StateMachines.Select("TemplateID = " + doc.CustomTemplateID).FirstOrDefault() ??
                S.StateMachines.Select("TemplateID = " + (-doc.DocType)).FirstOrDefault();
            if (row == null)
            {
                throw new InvalidOperationException("No state machine for template #" + doc.CustomTemplateID + ".");
            }
            string definition = (string)row["Definition"];
            IStateMachine machine;
            if (!s_machines.TryGetValue(definition, out machine))
            {
                machine = new SimpleStateMachine(definition, new EntityStateFactory());
                s_machines[definition] = machine;
            }
            return machine;
        }

        /// <summary>
        /// The template as the account sees it: its rights, whether it is a favourite, the lookup
        /// values of its fields and the principals it names.
        /// </summary>
        public static CTemplateDataset View(CTemplateDataset template, long accountID)
        {
            CTemplateDataset view = (CTemplateDataset)template.Copy();
            view.EnforceConstraints = false;
            CTemplateDataset.TemplateRow row = view.Template[0];
            bool owner = !row.IsNull("OwnerID") && row.OwnerID == accountID;
            row.CanEdit = owner || row.IsNull("OwnerID") || row.OwnerID == 0;
            row.CanUse = !Disabled(template);
            row.IsFavorite = Favorites.Contains(accountID, "Template", row.TemplateID);
            if (row.IsNull("RulesJSON"))
            {
                // A template without rules is sent with an empty rule list.
                row.RulesJSON = "[]";
            }
            view.LookupValues.Clear();
            foreach (CTemplateDataset.FieldsRow field in view.Fields)
            {
                foreach (DataRow value in S.LookupValues.ABLookupValues.Select("FieldID = " + field.FieldID, "SortOrder"))
                {
                    CTemplateDataset.LookupValuesRow lookup = view.LookupValues.NewLookupValuesRow();
                    lookup.LookupID = (long)value["LookupID"];
                    lookup.FieldID = field.FieldID;
                    lookup.Value = Users.Text(value, "LookupValue");
                    lookup.OriginalValue = Users.Text(value, "OriginalValue");
                    lookup.SortOrder = Users.Int(value, "SortOrder");
                    lookup.Enabled = value.IsNull("Enabled") || (bool)value["Enabled"];
                    lookup.IsDefault = !value.IsNull("IsDefault") && (bool)value["IsDefault"];
                    if (!value.IsNull("ParentLookupID"))
                    {
                        lookup.ParentLookupID = (long)value["ParentLookupID"];
                    }
                    view.LookupValues.AddLookupValuesRow(lookup);
                }
            }
            HashSet<long> principals = new HashSet<long>(view.TemplateRights.Select(r => r.PrincipalID));
            if (!row.IsNull("OwnerID"))
            {
                principals.Add(row.OwnerID);
            }
            foreach (long id in principals.Where(Users.Exists))
            {
                if (view.Principals.FindByPrincipalID(id) == null)
                {
                    DataRow principal = Users.Principal(id);
                    view.Principals.AddPrincipalsRow(id, Users.Int(principal, "TStamp"), Users.Name(id), Users.Int(principal, "PrincipalType"),
                        Users.JobTitle(id), Users.Department(id), Users.Email(id));
                }
            }
            view.AcceptChanges();
            return view;
        }

        /// <summary>
        /// Stores a template the account sends (new when its ID is not the server's), with its
        /// fields added to the server's field list.
        /// </summary>
        public static CTemplateDataset Save(CTemplateDataset incoming, long accountID)
        {
            CTemplateDataset template = (CTemplateDataset)incoming.Copy();
            template.EnforceConstraints = false;
            CTemplateDataset.TemplateRow row = template.Template[0];
            CTemplateDataset stored = Find(row.TemplateID);
            if (stored != null)
            {
                if (!View(stored, accountID).Template[0].CanEdit)
                {
                    throw ServiceBase.Fail(SelraNia.Common.Logging.ServerErrorCodes.NO_PERMISSION, "User #" + accountID + " may not edit template #" + row.TemplateID + ".");
                }
                row.TStamp = stored.Template[0].TStamp + 1;
                S.Templates.Remove(stored);
            }
            else
            {
                long id = S.NextID("Template");
                foreach (CTemplateDataset.FieldsDefaultsRow value in template.FieldsDefaults)
                {
                    value.TemplateID = id;
                }
                row.TemplateID = id;
                row.TStamp = 1;
                row.OwnerID = accountID;
                row.CreatedBy = accountID;
                row.CreatedOn = DateTime.Now;
            }
            foreach (CTemplateDataset.FieldsRow field in template.Fields)
            {
                Fields.Save(template, field, accountID);
            }
            template.AcceptChanges();
            S.Templates.Add(template);
            return template;
        }
    }
}
