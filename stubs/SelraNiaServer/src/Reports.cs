// Stands in for the SelraNia server's reports: reports kept as ReportDataSets whose criteria are a
// search (CSearchDataSet XML); their data is read from the stored items, one row per item and one
// cell per report field, and the Excel report is a workbook of those rows.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using System.Text;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.ReportService;
using SelraNia.Common.Types;

namespace SelraNia.Server
{
    /// <summary>
    /// Reports and their data; callers hold the store's lock.
    /// </summary>
    internal static class Reports
    {
        private const int CellWidth = 20;

        private static Store S
        {
            get { return Store.Instance; }
        }

        #region Saved reports

        public static ReportDataSet Find(long reportID)
        {
            return S.Reports.FirstOrDefault(r => r.ABReports[0].ReportID == reportID);
        }

        public static ReportDataSet Get(long reportID, long accountID)
        {
            ReportDataSet report = Find(reportID);
            if (report == null)
            {
                throw ServiceBase.Fail(ServerErrorCodes.REPORT_DOESNT_EXIST, "Report #" + reportID + " does not exist.");
            }
            if (RightOf(report, accountID) == ReportAccessRight.None)
            {
                throw ServiceBase.Fail(ServerErrorCodes.NO_PERMISSION, "User #" + accountID + " may not use report #" + reportID + ".");
            }
            return report;
        }

        public static ReportAccessRight RightOf(ReportDataSet report, long accountID)
        {
            ReportDataSet.ABReportsRow row = report.ABReports[0];
            if (!row.IsNull("OwnerID") && row.OwnerID == accountID)
            {
                return ReportAccessRight.Administrator;
            }
            HashSet<long> principals = new HashSet<long>(Users.GroupsOf(accountID));
            principals.Add(accountID);
            return (ReportAccessRight)report.Rights.Where(r => principals.Contains(r.PrincipalID)).Select(r => r.Right).DefaultIfEmpty(0).Max();
        }

        public static IEnumerable<ReportDataSet> Available(long accountID)
        {
            return S.Reports.Where(r => RightOf(r, accountID) != ReportAccessRight.None);
        }

        /// <summary>
        /// Stores a new report of the account or the changes to one it administers.
        /// </summary>
        public static ReportDataSet Save(ReportDataSet incoming, long accountID)
        {
            ReportDataSet report = (ReportDataSet)incoming.Copy();
            report.EnforceConstraints = false;
            if (report.ABReports.Count == 0)
            {
                throw ServiceBase.Fail(ServerErrorCodes.INVALID_DATA, "The report has no ABReports row.");
            }
            ReportDataSet.ABReportsRow row = report.ABReports[0];
            ReportDataSet stored = row.ReportID > 0 ? Find(row.ReportID) : null;
            if (stored != null)
            {
                if (RightOf(stored, accountID) != ReportAccessRight.Administrator)
                {
                    throw ServiceBase.Fail(ServerErrorCodes.NO_PERMISSION, "User #" + accountID + " may not change report #" + row.ReportID + ".");
                }
                row.TStamp = stored.ABReports[0].TStamp + 1;
                row.OwnerID = stored.ABReports[0].OwnerID;
                row.CreatedBy = stored.ABReports[0].CreatedBy;
                S.Reports.Remove(stored);
            }
            else
            {
                row.ReportID = S.NextID("Report");
                row.TStamp = 1;
                row.OwnerID = row.CreatedBy = accountID;
                row.CreatedOn = DateTime.Now;
            }
            row.ModifiedBy = accountID;
            report.AcceptChanges();
            S.Reports.Add(report);
            return report;
        }

        public static ReportDataSet View(ReportDataSet report, long accountID)
        {
            ReportDataSet view = (ReportDataSet)report.Copy();
            view.EnforceConstraints = false;
            ReportDataSet.ABReportsRow row = view.ABReports[0];
            ReportAccessRight right = RightOf(report, accountID);
            row.CanUse = right != ReportAccessRight.None;
            row.CanEdit = row.CanDelete = right == ReportAccessRight.Administrator;
            HashSet<long> ids = new HashSet<long>(view.Rights.Select(r => r.PrincipalID));
            ids.Add(row.OwnerID);
            ids.Add(row.CreatedBy);
            foreach (long id in ids.Where(i => i > 0 && Users.Exists(i) && view.Principals.FindByPrincipalID(i) == null))
            {
                DataRow principal = Users.Principal(id);
                view.Principals.AddPrincipalsRow(id, Users.Int(principal, "TStamp"), Users.Name(id), Users.Int(principal, "PrincipalType"),
                    Users.JobTitle(id), Users.Department(id), Users.Email(id));
            }
            view.AcceptChanges();
            return view;
        }

        public static CEntityList List(IEnumerable<ReportDataSet> reports, long accountID)
        {
            CEntityList list = new CEntityList();
            foreach (ReportDataSet report in reports)
            {
                ReportDataSet.ABReportsRow row = report.ABReports[0];
                ReportAccessRight right = RightOf(report, accountID);
                bool administrator = right == ReportAccessRight.Administrator;
                list.List.AddListRow(row.ReportID, row.TStamp, row.Name, Users.Name(row.OwnerID), Users.IsGroup(row.OwnerID),
                    Favorites.Contains(accountID, "Report", row.ReportID), administrator, administrator, true, administrator,
                    (int)right, row.IsNull("LayoutType") ? 0 : row.LayoutType, true);
            }
            list.AcceptChanges();
            return list;
        }

        #endregion

        #region Data

        /// <summary>
        /// The items the report's criteria find for the account.
        /// </summary>
        public static long[] EntityIDs(ReportDataSet report, long accountID)
        {
            ReportDataSet.ABReportsRow row = report.ABReports[0];
            CSearchDataSet search = new CSearchDataSet();
            if (!row.IsNull("Criterias") && row.Criterias.Trim().Length > 0)
            {
                search.ReadXml(new StringReader(row.Criterias), XmlReadMode.IgnoreSchema);
            }
            if (search.Search.Count == 0)
            {
                search.Search.AddSearchRow(search.Search.NewSearchRow());
            }
            return Searches.Run(search, accountID);
        }

        /// <summary>
        /// One row per item the account sees, one cell per report field (in SortIndex order), plus
        /// a status cell when the report has a status column; the header row names the cells.
        /// </summary>
        public static ReportCell[][] Data(ReportDataSet report, IEnumerable<long> entityIDs, long accountID, bool includeHeaderCells)
        {
            ReportDataSet.ReportFieldsRow[] fields = report.ReportFields.OrderBy(f => f.IsNull("SortIndex") ? 0 : f.SortIndex).ToArray();
            ReportDataSet.ABReportsRow reportRow = report.ABReports[0];
            bool statusColumn = !reportRow.IsNull("StatusColumn") && reportRow.StatusColumn;
            List<ReportCell[]> rows = new List<ReportCell[]>();
            if (includeHeaderCells)
            {
                List<ReportCell> header = fields.Select(f => Cell("Header", f.FieldName, CellDataType.Text)).ToList();
                if (statusColumn)
                {
                    header.Add(Cell("Header", "Status", CellDataType.Text));
                }
                rows.Add(header.ToArray());
            }
            foreach (long id in entityIDs)
            {
                CDocDataSet item = Items.Find(id);
                if (item == null || Items.RightOf(item, accountID) == DocRightsEnum.NONE)
                {
                    continue;
                }
                CDocDataSet view = Items.View(item, accountID);
                List<ReportCell> cells = fields.Select(f => FieldCell(view, f)).ToList();
                if (statusColumn)
                {
                    cells.Add(Cell("Status", ((StatusEnum)view.PrimaryDoc.Status).ToString(), CellDataType.Text));
                }
                rows.Add(cells.ToArray());
            }
            return rows.ToArray();
        }

        private static ReportCell FieldCell(CDocDataSet view, ReportDataSet.ReportFieldsRow field)
        {
            string name = field.IsNull("FieldName") ? string.Empty : field.FieldName;
            if (!field.IsNull("IsCustom") && field.IsCustom)
            {
                CDocDataSet.CustomFieldsRow[] values = view.CustomFields.Where(c => c.FieldID == field.FieldID).ToArray();
                string text = string.Join("; ", values.Select(v => !v.IsNull("FieldDisplayString") ? v.FieldDisplayString :
                    !v.IsNull("StringValue") ? v.StringValue : !v.IsNull("DateValue") ? v.DateValue.ToString("d", CultureInfo.InvariantCulture) :
                    !v.IsNull("FloatValue") ? v.FloatValue.ToString(CultureInfo.InvariantCulture) : !v.IsNull("IntValue") ? v.IntValue.ToString(CultureInfo.InvariantCulture) : string.Empty));
                return Cell(name, text, CellDataType.Text);
            }
            CDocDataSet.DocsRow doc = view.PrimaryDoc;
            if (!doc.Table.Columns.Contains(name) || doc.IsNull(name))
            {
                return Cell(name, string.Empty, CellDataType.Text);
            }
            object value = doc[name];
            if (value is DateTime)
            {
                return new ReportCell(name, new object[] { value }, new[] { new[] { ((DateTime)value).ToString("d", CultureInfo.InvariantCulture) } }, CellDataType.Date, CellDataKind.None, CellWidth);
            }
            if (name == "Status" || name == "UserStatus")
            {
                return Cell(name, ((StatusEnum)(int)value).ToString(), CellDataType.Text);
            }
            if (value is int || value is long || value is double)
            {
                return new ReportCell(name, new object[] { value }, new[] { new[] { Convert.ToString(value, CultureInfo.InvariantCulture) } }, CellDataType.Number, CellDataKind.None, CellWidth);
            }
            if (name == "CreatedBy" || name == "FromUser" || name == "ModifiedBy")
            {
                return Cell(name, Users.Name((long)value), CellDataType.Text);
            }
            return Cell(name, Convert.ToString(value, CultureInfo.InvariantCulture), CellDataType.Text);
        }

        private static ReportCell Cell(string name, string text, CellDataType type)
        {
            return new ReportCell(name, new object[] { text }, new[] { new[] { text } }, type, CellDataKind.None, CellWidth);
        }

        /// <summary>
        /// The report's data as an Excel workbook (one sheet, a header row and a row per item),
        /// Base64-encoded as the client saves it.
        /// </summary>
        public static string Excel(ReportDataSet report, IEnumerable<long> entityIDs, long accountID)
        {
            ReportCell[][] rows = Data(report, entityIDs, accountID, true);
            StringBuilder sheet = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" +
                "<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>");
            for (int r = 0; r < rows.Length; r++)
            {
                sheet.Append("<row r=\"").Append(r + 1).Append("\">");
                foreach (ReportCell cell in rows[r])
                {
                    sheet.Append("<c t=\"inlineStr\"><is><t>").Append(SecurityElement.Escape(cell.DisplayValue ?? string.Empty)).Append("</t></is></c>");
                }
                sheet.Append("</row>");
            }
            sheet.Append("</sheetData></worksheet>");

            using (MemoryStream stream = new MemoryStream())
            {
                using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
                {
                    Part(zip, "[Content_Types].xml", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" +
                        "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">" +
                        "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>" +
                        "<Default Extension=\"xml\" ContentType=\"application/xml\"/>" +
                        "<Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/>" +
                        "<Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
                    Part(zip, "_rels/.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" +
                        "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">" +
                        "<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
                    Part(zip, "xl/workbook.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" +
                        "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\">" +
                        "<sheets><sheet name=\"Report\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
                    Part(zip, "xl/_rels/workbook.xml.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" +
                        "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">" +
                        "<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
                    Part(zip, "xl/worksheets/sheet1.xml", sheet.ToString());
                }
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        private static void Part(ZipArchive zip, string name, string content)
        {
            using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
            {
                writer.Write(content);
            }
        }

        #endregion
    }
}
