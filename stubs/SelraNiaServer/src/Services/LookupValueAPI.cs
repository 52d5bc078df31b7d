// Stands in for the SelraNia server's LookupValueAPI.asmx (SOAP namespace http://selrania.com/webservices/).
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Services;
using SelraNia.Common.DataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;

namespace SelraNia.Server.Services
{
    /// <summary>
    /// The lookup value service: the values of the lookup fields, each under a parent value or none.
    /// </summary>
    [WebService(Namespace = Namespace)]
    [WebServiceBinding(Name = "LookupValueAPISoap", Namespace = Namespace)]
    public class LookupValueAPI : ServiceBase
    {
        private static LookupValueDataSet.ABLookupValuesDataTable Table
        {
            get { return S.LookupValues.ABLookupValues; }
        }

        private static IEnumerable<LookupValueDataSet.ABLookupValuesRow> Under(long fieldID, long parentLookupID)
        {
            return Table.Where(r => r.FieldID == fieldID && (parentLookupID <= 0 ? r.IsNull("ParentLookupID") || r.ParentLookupID <= 0 :
                !r.IsNull("ParentLookupID") && r.ParentLookupID == parentLookupID)).OrderBy(r => r.IsNull("SortOrder") ? 0 : r.SortOrder);
        }

        private static LookupValueDataSet Answer(IEnumerable<LookupValueDataSet.ABLookupValuesRow> rows)
        {
            LookupValueDataSet result = new LookupValueDataSet();
            foreach (DataRow row in rows)
            {
                result.ABLookupValues.ImportRow(row);
            }
            result.AcceptChanges();
            return result;
        }

        [WebMethod]
        public LookupValueDataSet GetLookupValuesByParent(long accountID, long fieldID, long parentLookupID)
        {
            Account(accountID);
            return Read(() => Answer(Under(fieldID, parentLookupID)));
        }

        [WebMethod]
        public LookupValueDataSet GetLookupValuesByString(long accountID, long fieldID, long parentLookupID, string like, LookupValueSearchEnum searchType)
        {
            Account(accountID);
            string text = like ?? string.Empty;
            return Read(() => Answer(Under(fieldID, parentLookupID).Where(r =>
            {
                string value = r.IsNull("LookupValue") ? string.Empty : r.LookupValue;
                return searchType == LookupValueSearchEnum.STARTS_WITH ? value.StartsWith(text, StringComparison.OrdinalIgnoreCase) :
                    value.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
            })));
        }

        [WebMethod]
        public int CountLookupValues(long accountID, long fieldID, long parentLookupID)
        {
            Account(accountID);
            return Read(() => Under(fieldID, parentLookupID).Count());
        }

        [WebMethod]
        public LookupValueDataSet AddLookupValue(long accountID, long fieldID, long parentLookupID, string lookupValue)
        {
            return AddLookupValueMulti(accountID, fieldID, parentLookupID, new[] { lookupValue });
        }

        /// <summary>
        /// Adds the values to the field (after its last one); a value the field already has fails
        /// with ALREADY_IN_LIST.
        /// </summary>
        [WebMethod]
        public LookupValueDataSet AddLookupValueMulti(long accountID, long fieldID, long parentLookupID, string[] lookupValues)
        {
            Account(accountID);
            return Change(() =>
            {
                if (S.Fields.ABFields.FindByFieldID(fieldID) == null)
                {
                    throw Fail(ServerErrorCodes.FIELD_DOESNT_EXIST, "Field #" + fieldID + " does not exist.");
                }
                List<LookupValueDataSet.ABLookupValuesRow> added = new List<LookupValueDataSet.ABLookupValuesRow>();
                foreach (string value in lookupValues ?? new string[0])
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        throw Fail(ServerErrorCodes.MISSING_REQUIRED_FIELDS, "A lookup value is empty.");
                    }
                    if (Under(fieldID, parentLookupID).Any(r => !r.IsNull("LookupValue") && string.Equals(r.LookupValue, value, StringComparison.OrdinalIgnoreCase)))
                    {
                        throw Fail(ServerErrorCodes.ALREADY_IN_LIST, "'" + value + "' is already a value of field #" + fieldID + ".");
                    }
                    LookupValueDataSet.ABLookupValuesRow row = Table.NewABLookupValuesRow();
                    row.LookupID = S.NextID("Lookup");
                    row.FieldID = fieldID;
                    row.SortOrder = Under(fieldID, parentLookupID).Select(r => r.IsNull("SortOrder") ? 0 : r.SortOrder).DefaultIfEmpty(0).Max() + 1;
                    row.LookupValue = row.OriginalValue = value;
                    if (parentLookupID > 0)
                    {
                        row.ParentLookupID = parentLookupID;
                    }
                    row.Enabled = true;
                    row.IsDefault = false;
                    row.Lock = false;
                    Table.Rows.Add(row);
                    added.Add(row);
                }
                S.LookupValues.AcceptChanges();
                return Answer(added);
            });
        }

        [WebMethod]
        public LookupValueDataSet SetEnabledState(long accountID, long lookupID, bool on)
        {
            return SetEnabledStateMulti(accountID, new[] { lookupID }, on);
        }

        [WebMethod]
        public LookupValueDataSet SetEnabledStateMulti(long accountID, long[] lookupIDs, bool on)
        {
            Account(accountID);
            return Change(() =>
            {
                List<LookupValueDataSet.ABLookupValuesRow> rows = new List<LookupValueDataSet.ABLookupValuesRow>();
                foreach (long id in lookupIDs ?? new long[0])
                {
                    LookupValueDataSet.ABLookupValuesRow row = (LookupValueDataSet.ABLookupValuesRow)Table.Rows.Find(id);
                    if (row == null)
                    {
                        throw Fail(ServerErrorCodes.ENTITY_DOESNT_EXIST, "Lookup value #" + id + " does not exist.");
                    }
                    row.Enabled = on;
                    rows.Add(row);
                }
                S.LookupValues.AcceptChanges();
                return Answer(rows);
            });
        }

        [WebMethod]
        public LookupValueDataSet GetLookupValue(long accountID, long lookupID)
        {
            return GetLookupValuesByIDs(accountID, new[] { lookupID });
        }

        [WebMethod]
        public LookupValueDataSet GetLookupValuesByIDs(long accountID, long[] lookupIDs)
        {
            Account(accountID);
            return Read(() => Answer((lookupIDs ?? new long[0]).Select(id => (LookupValueDataSet.ABLookupValuesRow)Table.Rows.Find(id)).Where(r => r != null)));
        }

        [WebMethod]
        public LookupValueDataSet GetLookupValues(long accountID, EntityIDDataSet idDS)
        {
            return GetLookupValuesByIDs(accountID, idDS == null ? new long[0] : idDS.IDS.Select(r => r.EntityID).ToArray());
        }
    }
}
