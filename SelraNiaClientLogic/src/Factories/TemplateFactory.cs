/*
 * Creates and duplicates template datasets. Both paths go through InitTemplate, which makes sure
 * the user's principal row exists and gives the template row a new key, owner and creation data.
 * DuplicateTemplate copies every table, then gives private fields and their lookup values new keys
 * from GeneralFactory.NextKey using the maps from CreateFieldAndValueIDs. Global fields keep their
 * keys, lose their lookup values and are reported to the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Utilities;

namespace SelraNia.Client.Logic.Factories
{
	public static class TemplateFactory
	{
        /// <summary>
        /// Creates new instance of template.
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        public static CTemplateDataset CreateTemplate(long userID)
		{
			var dataSet = new CTemplateDataset();

            InitTemplate(userID, dataSet, (int)SelraNia.Common.Types.DocTypeEnum.Task, false);

		    // Marks every seeded row Unchanged, so the new template starts with no pending
		    // changes.
		    dataSet.AcceptChanges();
			return dataSet;
		}

		/// <summary>
		/// duplicates already loaded template
		/// </summary>
		/// <param name="userID"></param>
		/// <param name="dsTemplate"></param>
        /// <param name="globalFields">all global field that were omited from the returned template.</param>
		/// <returns></returns>
        public static CTemplateDataset DuplicateTemplate(long userID, CTemplateDataset dsTemplate
            , out List<long> globalFields)
		{
		    globalFields = new List<long>();
		    var fieldIDs = new Dictionary<long, long>();
            var valueIDs = new Dictionary<long, long>();

			// merge all tables from template
			var newTemplate = new CTemplateDataset();

            // With constraints off, rows can be imported table by table in any order. Turning them
            // back on checks the complete copy and throws if it breaks a key or relation.
            newTemplate.EnforceConstraints = false;

		    foreach (DataTable table in dsTemplate.Tables)
		    {
		        foreach (DataRow row in table.Rows)
		        {
		            newTemplate.Tables[table.TableName].ImportRow(row);
		        }
		    }
            newTemplate.EnforceConstraints = true;

            // Used only when the source has no template row; InitTemplate applies it only to new
            // templates, so a copied row keeps its own DocType.
            int docType = (int)SelraNia.Common.Types.DocTypeEnum.Task; // default to Create task.
            if (dsTemplate.Template.Count > 0)
		        docType = dsTemplate.Template[0].DocType;

            // Overwrites the copied template row's key, name, owner and creation data, and keeps
            // its other settings.
            InitTemplate(userID, newTemplate, docType, true);

            // clear template rights
            ((DataTable)newTemplate.TemplateRights).Clear();
			// The maps send each old field ID and lookup value ID to its new one. Global entries
			// map to themselves.
			CreateFieldAndValueIDs(out fieldIDs, out valueIDs, newTemplate);

            //replace private field IDs
            foreach (CTemplateDataset.FieldsRow fieldsRow in newTemplate.Fields)
            {
                if (fieldsRow.IsPrivate)
                {
                    // Every field has an entry in the map, so this lookup always finds the new
                    // key.
                    long fieldID; fieldIDs.TryGetValue(fieldsRow.FieldID, out fieldID);
                    fieldsRow.FieldID = fieldID;

                    if (fieldsRow.DataType == (int)SelraNia.Common.Types.FieldDataTypeEnum.LOOKUP
                        || fieldsRow.DataType == (int)SelraNia.Common.Types.FieldDataTypeEnum.MULTILOOKUP)
                    {
                        foreach (var valuesRow in fieldsRow.GetLookupValuesRows())
                        {
                            long valueID; valueIDs.TryGetValue(valuesRow.LookupID, out valueID);
                            valuesRow.LookupID = valueID;

                            if (!valuesRow.IsParentLookupIDNull() && valuesRow.ParentLookupID > 0)
                            {
                                long pValueID; valueIDs.TryGetValue(valuesRow.ParentLookupID, out pValueID);
                                // A parent lookup value with no entry gives 0 from TryGetValue, so
                                // the old parent ID is kept.
                                valuesRow.ParentLookupID = pValueID == 0 ? valuesRow.ParentLookupID : pValueID;
                            }
                        }

                        if (!fieldsRow.IsLookupParentIDNull() && fieldsRow.LookupParentID > 0)
                        {
                            long pFieldID; fieldIDs.TryGetValue(fieldsRow.LookupParentID, out pFieldID);
                            // The parent field is remapped the same way and keeps its old ID when
                            // it is not in the map.
                            fieldsRow.LookupParentID = pFieldID == 0 ? fieldsRow.LookupParentID : pFieldID;
                        }
                    }
                }
                else
                {
                    // Remove all it's lookup values
                    foreach (var valuesRow in fieldsRow.GetLookupValuesRows())
                    {
                        newTemplate.LookupValues.RemoveLookupValuesRow(valuesRow);
                    }

                    // Global fields keep their own ID, and the caller gets the list of them.
                    globalFields.Add(fieldsRow.FieldID);
                }
            }

            // Accept the rights of global fields
            foreach (var fieldRightsRow in newTemplate.FieldRights)
            {
                CTemplateDataset.FieldsRow fieldRow = newTemplate.Fields.FindByFieldID(fieldRightsRow.FieldID);
                if (fieldRow != null && !fieldRow.IsPrivate)
                {
                    // Marks the copied rights of global fields Unchanged, so GetChanges on the new
                    // template leaves them out; rights of private fields keep their imported
                    // state.
                    fieldRightsRow.AcceptChanges();
                }
            }

			return newTemplate;
		}

        /// <summary>
        /// creates new field IDs and lookup value IDs for private fields; other fields keep their IDs
        /// </summary>
        private static void CreateFieldAndValueIDs(out Dictionary<long, long> fields, out Dictionary<long, long> values, CTemplateDataset dataSet)
        {
            // Collects the value IDs handed out in this call, so a private value never gets a key
            // already used for another value here.
            List<long> existingIDs = new List<long>();

            // create new field and lookup value IDs. 
            fields = new Dictionary<long, long>();
            values = new Dictionary<long, long>();

            foreach (CTemplateDataset.FieldsRow fieldRow in dataSet.Fields)
            {
                // Private field IDs come straight from NextKey without the duplicate check that
                // value IDs get.
                var newFieldID = fieldRow.IsPrivate ? GeneralFactory.NextKey() : fieldRow.FieldID;

                fields.Add(fieldRow.FieldID, newFieldID);

                if (fieldRow.DataType == (int)SelraNia.Common.Types.FieldDataTypeEnum.MULTILOOKUP
                    || fieldRow.DataType == (int)SelraNia.Common.Types.FieldDataTypeEnum.LOOKUP)
                {
                    foreach (CTemplateDataset.LookupValuesRow valueRow in fieldRow.GetLookupValuesRows())
                    {
                        long newValueID = fieldRow.IsPrivate ? GeneralFactory.NextKey() : valueRow.LookupID;
                        // Only private fields redraw a key; global values keep their ID but are
                        // still recorded, so later private values avoid it.
                        while (fieldRow.IsPrivate && existingIDs.Contains(newValueID))
                            newValueID = GeneralFactory.NextKey();
                        existingIDs.Add(newValueID);

                        // Dictionary.Add throws when the same lookup ID appears twice across
                        // fields.
                        values.Add(valueRow.LookupID, newValueID);
                    }
                }
            }
        }

	    /// <summary>
	    /// Inits new template
	    /// </summary>
	    /// <param name="dsTemplate"></param>
        private static void InitTemplate(long userId, CTemplateDataset dsTemplate, int docType, bool isDuplicate)
		{
			// principal first
            CTemplateDataset.PrincipalsRow principalRow = dsTemplate.Principals.FindByPrincipalID(userId);
			// A missing principal is added with only its ID set.
			if (principalRow == null)
			{
				principalRow = dsTemplate.Principals.NewPrincipalsRow();
				principalRow.PrincipalID = userId;

				dsTemplate.Principals.AddPrincipalsRow(principalRow);
			}

            CTemplateDataset.TemplateRow newTemplate = null;

            // Reuses the first existing template row, for example a copied one, or starts a
            // detached new one.
            if (dsTemplate.Template.Count > 0)
            {
                newTemplate = dsTemplate.Template[0];
            }
            else
            {
                newTemplate = dsTemplate.Template.NewTemplateRow();
            }

            // populate the template row, etc...
            newTemplate.TemplateID = GeneralFactory.NextKey();
            newTemplate.Name = string.Empty;
            newTemplate.OwnerID = userId;
            newTemplate.CreatedBy = userId;
            newTemplate.CreatedOn = DateTime.Now;
            newTemplate.Disabled = false;
            newTemplate.IsFavorite = true;
            newTemplate.CanEdit = newTemplate.CanUse = true;
            
            // Defaults and the requested doc type are set only for a brand-new template; a
            // duplicate keeps the values it copied.
            if (!isDuplicate)
            {
                newTemplate.Disabled = false;
                newTemplate.IsRightToLeft = false;
                newTemplate.RecipientForm = string.Empty;
                newTemplate.Description = string.Empty;
                newTemplate.TStamp = 0;

                newTemplate.IsFavorite = true;
                newTemplate.DocType = docType;

                newTemplate.HasDueDate = true;
                newTemplate.DefaultDuration = 0;
                newTemplate.AllowReject = true;
                newTemplate.AllowSkipPendingApproval = true;
                newTemplate.AllowForward = true;
                newTemplate.AllowModifyCCList = true;
                newTemplate.RequireResponseOnComplete = false;
            }
            
            // Only a new, detached row is added, since an existing row is already in the table.
            if (newTemplate.RowState == DataRowState.Detached)
                dsTemplate.Template.AddTemplateRow(newTemplate);

            dsTemplate.FullLifeCycle = true;
		}
	}
}
