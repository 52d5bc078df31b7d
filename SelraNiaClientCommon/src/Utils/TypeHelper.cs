/*
 * Turns settings data into other shapes: favorite-template rows become CEntityList rows, and a
 * template dataset's packed id|name defaults string becomes an ID-to-name dictionary. IDs of
 * templates whose CanEdit value could not be read are handed back through a ref list.
 */
using System;
using System.Collections.Generic;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;


namespace SelraNia.Client.Common.Utils
{
    public static class TypeHelper
    {
        /// <summary>
        /// Converts a FavoriteTemplatesDataTable to an CEntityList
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public static CEntityList FavoriteTemplatesDataTableToCEntityList(CSettingsDataSet.FavoriteTemplatesDataTable table)
        {
            // This overload throws away the list of templates whose CanEdit could not be read.
            List<long> dummy = new List<long>();
            return FavoriteTemplatesDataTableToCEntityList(table, ref dummy);
        }

        /// <summary>
        /// Builds one list row per table row. The ref list must not be null, because template IDs
        /// are appended to it when CanEdit cannot be read.
        /// </summary>
        public static CEntityList FavoriteTemplatesDataTableToCEntityList(CSettingsDataSet.FavoriteTemplatesDataTable table, ref List<long> listOfMissingTemplateData)
        {
            CEntityList entityList = new CEntityList();

            foreach (CSettingsDataSet.FavoriteTemplatesRow row in table)
            {
                CEntityList.ListRow listRow = entityList.List.NewListRow();
                long templateID = row.TemplateID;
                bool canEditValue = false;
                try
                {
                    // If reading CanEdit throws, the row is still added, with CanEdit and
                    // CanSetRight false, and its template ID is passed back to the caller.
                    canEditValue = row.CanEdit;
                }
                catch
                {
                    // If there was an error in the settings file, record this and remove the record
                    Log.ClientLog.Debug(string.Format("Error reading the 'CanEdit' information from template {0} from the settings file.", templateID));
                    listOfMissingTemplateData.Add(templateID);
                }
                listRow.CanEdit = listRow.CanSetRight = canEditValue;
                // These flags are fixed for every row: each favorite is usable, active and marked
                // as a favorite.
                listRow.CanUse = true;
                listRow.EntityID = templateID;
                listRow.IsActive = true;
                listRow.IsFavorite = true;
                listRow.Name = row.Name;
                listRow.TStamp = row.TStamp;
                listRow.EntitySubType = row.DocType;

                entityList.List.AddListRow(listRow);
            }

            return entityList;
        }


        /// <summary>
        /// This function, given a template dataset with fields defaults, provides a mapper of ids to names
        /// </summary>
        /// <param name="templateDS"></param>
        /// <returns></returns>
        public static Dictionary<long,string> GetNameIDMapperFromFieldDefaults(CTemplateDataset templateDS)
        {
            // Logs -1 as the template ID when the dataset is null or has no Template row.
            Log.ClientLog.Debug(string.Format("Entered GetNameFromFieldDefaults template ID: {0}", templateDS != null && templateDS.Template.Count > 0 ? templateDS.Template[0].TemplateID : -1));

            Dictionary<long, string> result = new Dictionary<long, string>();
            if (templateDS != null)
            {
                string idNameMapper = templateDS.IdNameFieldsDefaults;
                Log.ClientLog.Debug(string.Format("GetNameFromFieldDefaults idNameMapper: {0}", idNameMapper));
                if (!string.IsNullOrEmpty(idNameMapper))
                {
                    // Records are id|name pairs separated by semicolons. For example,
                    // "5|Title;7|Date;5|Other;x|Bad" gives {5: Title, 7: Date}: the repeated 5 is
                    // ignored, and x fails to parse, leaving id 0, which the id > 0 check drops.
                    string[] records = idNameMapper.Split(new char[] { ';' });
                    foreach (string record in records)
                    {
                        string[] data = record.Split(new char[] { '|' });
                        // Records without exactly one | are skipped, including those whose name
                        // itself contains a |.
                        if (data.Length == 2)
                        {
                            long id;
                            long.TryParse(data[0], out id);
                            string name = data[1];
                            if (id > 0 && !result.ContainsKey(id))
                            {
                                result.Add(id, name);
                            }
                        }
                    }
                }

            }
            return result;
        }
    }
}
