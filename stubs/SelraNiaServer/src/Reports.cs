// Stands in for the SelraNia server's reports: reports kept as ReportDataSets whose criteria are a
// search (CSearchDataSet XML); their data is read from the stored items, one row per item and one
// cell per report field, and the Excel report is the Excel add-in's workbook of those items.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml.XPath;
using SelraNia.Common.ClientDataSets;
using Newtonsoft.Json;
using SelraNia.Common.DataSets;
using SelraNia.Common.Excel;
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
        private const string ExcelDateFormat = "dd/MM/yyyy";
        private const string DocsXPath = "//Docs[1]/";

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

        /// <summary>
        /// The XPath of a field of Fields.xml (ReportHelper's basic fields) by the ID the client stores it under; null
        /// for a custom field and for a Docs column the server's own exports name (ID 0).
        /// </summary>
        private static string FieldXPath(ReportDataSet.ReportFieldsRow field)
        {
            if (field.FieldID <= 0 || (!field.IsNull("IsCustom") && field.IsCustom))
            {
                return null;
            }
            ReportField basic = ReportHelper.GetBasicField(field.FieldID, false);
            return basic == null ? null : basic.XPath;
        }

        /// <summary>
        /// The Docs column a field reads: the one its Fields.xml XPath names (//Docs[1]/Subject), else its name.
        /// </summary>
        private static string DocsColumn(ReportDataSet.ReportFieldsRow field)
        {
            string xpath = FieldXPath(field);
            return xpath != null && xpath.StartsWith(DocsXPath) ? xpath.Substring(DocsXPath.Length) : Text(field, "FieldName");
        }

        private static ReportCell FieldCell(CDocDataSet view, ReportDataSet.ReportFieldsRow field)
        {
            string name = DocsColumn(field);
            if (!field.IsNull("IsCustom") && field.IsCustom)
            {
                CDocDataSet.CustomFieldsRow[] values = view.CustomFields.Where(c => c.FieldID == field.FieldID).ToArray();
                string text = string.Join("; ", values.Select(ValueText));
                return Cell(name, text, CellDataType.Text);
            }
            string path = FieldXPath(field);
            if (path != null && !path.StartsWith(DocsXPath))
            {
                // Another part of the item (its users, rights, activities): the XPath's nodes over the item's XML.
                CDocDataSet plain = (CDocDataSet)view.Copy();
                plain.Namespace = string.Empty;
                XPathNavigator item = new XPathDocument(new StringReader(plain.GetXml())).CreateNavigator();
                return Cell(name, string.Join("; ", item.Select(path).Cast<XPathNavigator>().Select(n => n.Value)), CellDataType.Text);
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

        private static string ValueText(CDocDataSet.CustomFieldsRow v)
        {
            return !v.IsNull("FieldDisplayString") ? v.FieldDisplayString :
                !v.IsNull("StringValue") ? v.StringValue : !v.IsNull("DateValue") ? v.DateValue.ToString("d", CultureInfo.InvariantCulture) :
                !v.IsNull("FloatValue") ? v.FloatValue.ToString(CultureInfo.InvariantCulture) : !v.IsNull("IntValue") ? v.IntValue.ToString(CultureInfo.InvariantCulture) : string.Empty;
        }

        private static ReportCell Cell(string name, string text, CellDataType type)
        {
            return new ReportCell(name, new object[] { text }, new[] { new[] { text } }, type, CellDataKind.None, CellWidth);
        }

        /// <summary>
        /// The report's items as the workbook the Excel add-in works on, Base64-encoded as the
        /// client saves it. Sheet "Data": row 1 the column keys (ID, TO, Status, a Docs column's
        /// name or a custom field's ID), row 2 the report's name, row 3 the captions, from row 4
        /// one item per row with its ExcelItem JSON in column A. Sheet "Info": A1 the export's
        /// ExcelInfo, A2 the ReportInfo JSON, below them each lookup list as JSON in a cell named
        /// Field&lt;key&gt;JSON.
        /// </summary>
        public static string Excel(ReportDataSet report, IEnumerable<long> entityIDs, long accountID, long callerID)
        {
            ReportDataSet.ABReportsRow reportRow = report.ABReports[0];
            ReportDataSet.ReportFieldsRow[] fields = report.ReportFields.OrderBy(f => f.IsNull("SortIndex") ? 0 : f.SortIndex).ToArray();
            List<ExcelField> columns = fields.Select(Column).ToList();
            List<string> captions = fields.Select(f => f.IsCustom ? Text(S.Fields.ABFields.FindByFieldID(f.FieldID), "Name")
                : SelraNia.Shared.Resources.Lists.ReportFields.ResourceManager.GetString(Text(f, "FieldName")) ?? Text(f, "FieldName")).ToList();
            if (!reportRow.IsNull("StatusColumn") && reportRow.StatusColumn)
            {
                columns.Add(new ExcelField { Key = "Status", Value = ((int)FieldDataTypeEnum.TEXT).ToString() });
                captions.Add("Status");
            }
            columns.Add(new ExcelField { Key = "UpdateStatus", Value = ((int)FieldDataTypeEnum.TEXT).ToString() });
            captions.Add("Update status");
            columns.Add(new ExcelField { Key = "Comment", Value = ((int)FieldDataTypeEnum.TEXT).ToString() });
            captions.Add("Comment");

            List<string[]> data = new List<string[]>
            {
                new[] { string.Empty }.Concat(columns.Select(c => c.Key)).ToArray(),
                new[] { string.Empty, Text(reportRow, "Name") },
                new[] { string.Empty }.Concat(captions).ToArray()
            };
            foreach (long id in entityIDs)
            {
                CDocDataSet item = Items.Find(id);
                if (item == null || Items.RightOf(item, accountID) == DocRightsEnum.NONE)
                {
                    continue;
                }
                CDocDataSet view = Items.View(item, accountID);
                ExcelItem excelItem = ToExcelItem(view);
                List<string> cells = new List<string> { JsonConvert.SerializeObject(excelItem) };
                for (int c = 0; c < columns.Count; c++)
                {
                    ReportCell cell = c < fields.Length ? FieldCell(view, fields[c]) : null;
                    cells.Add(columns[c].Key == "TO" ? string.Join(", ", excelItem.TO.Select(t => t.Name).ToArray())
                        : columns[c].Key == "Status" ? ((StatusEnum)excelItem.Status).ToString()
                        : cell == null ? string.Empty
                        : cell.DataType == CellDataType.Date ? ((DateTime)cell.RawValues[0]).ToString(ExcelDateFormat, CultureInfo.InvariantCulture)
                        : cell.DisplayValue);
                }
                data.Add(cells.ToArray());
            }

            ExcelInfo info = new ExcelInfo();
            info.Add("ABDoc", "true");
            info.Add("UserID", callerID.ToString(CultureInfo.InvariantCulture));
            info.Add("AsDelegateID", accountID.ToString(CultureInfo.InvariantCulture));
            info.Add("ID", (-reportRow.ReportID).ToString(CultureInfo.InvariantCulture));
            ReportInfo reportInfo = new ReportInfo { PrincipalID = callerID, DelegateID = accountID, ExportType = ReportExportType.Report, DateFormat = ExcelDateFormat,
                Columns = columns, Rows = data.Count, Cols = columns.Count + 1 };
            List<string[]> infoRows = new List<string[]> { new[] { info.Serialize() }, new[] { JsonConvert.SerializeObject(reportInfo) } };
            List<string> names = new List<string>();
            foreach (string key in new[] { "Status" }.Concat(columns.Select(c => c.Key)).Distinct())
            {
                object[] list = Lookup(key, columns.First(c => c.Key == key || key == "Status"), accountID);
                if (list != null)
                {
                    infoRows.Add(new[] { JsonConvert.SerializeObject(list) });
                    names.Add("<definedName name=\"Field" + key + "JSON\">Info!$A$" + infoRows.Count + "</definedName>");
                }
            }

            using (MemoryStream stream = new MemoryStream())
            {
                using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
                {
                    Part(zip, "[Content_Types].xml", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" +
                        "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">" +
                        "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>" +
                        "<Default Extension=\"xml\" ContentType=\"application/xml\"/>" +
                        "<Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/>" +
                        "<Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/>" +
                        "<Override PartName=\"/xl/worksheets/sheet2.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
                    Part(zip, "_rels/.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" +
                        "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">" +
                        "<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
                    Part(zip, "xl/workbook.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" +
                        "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\">" +
                        "<sheets><sheet name=\"Data\" sheetId=\"1\" r:id=\"rId1\"/><sheet name=\"Info\" sheetId=\"2\" state=\"hidden\" r:id=\"rId2\"/></sheets>" +
                        "<definedNames>" + string.Concat(names) + "</definedNames></workbook>");
                    Part(zip, "xl/_rels/workbook.xml.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" +
                        "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">" +
                        "<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/>" +
                        "<Relationship Id=\"rId2\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet2.xml\"/></Relationships>");
                    Part(zip, "xl/worksheets/sheet1.xml", Sheet(data));
                    Part(zip, "xl/worksheets/sheet2.xml", Sheet(infoRows));
                }
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>
        /// A report field as the add-in's column: its key and its data type (a custom field's
        /// type; the item ID, dates and recipients by their own).
        /// </summary>
        private static ExcelField Column(ReportDataSet.ReportFieldsRow field)
        {
            string name = DocsColumn(field);
            if (!field.IsNull("IsCustom") && field.IsCustom)
            {
                FieldDataSet.ABFieldsRow definition = S.Fields.ABFields.FindByFieldID(field.FieldID);
                return new ExcelField { Key = field.FieldID.ToString(CultureInfo.InvariantCulture), Value = definition == null || definition.IsNull("DataType") ? "4" : definition.DataType.ToString(CultureInfo.InvariantCulture) };
            }
            DataColumn column = new CDocDataSet().Docs.Columns[name];
            string key = name == "DocID" ? "ID" : name == "Recipients" ? "TO" : name == "CustomTemplateName" ? "TemplateName" : name;
            int type = name == "DocID" ? 100 : name == "Recipients" ? (int)FieldDataTypeEnum.USER
                : column != null && column.DataType == typeof(DateTime) ? (int)FieldDataTypeEnum.DATE : (int)FieldDataTypeEnum.TEXT;
            return new ExcelField { Key = key, Value = type.ToString(CultureInfo.InvariantCulture) };
        }

        /// <summary>
        /// The choices of a column, as the add-in's LookupValue list: statuses, priorities, the
        /// templates, the account's folders, a lookup field's values; null for other columns.
        /// </summary>
        private static object[] Lookup(string key, ExcelField column, long accountID)
        {
            switch (key)
            {
                case "Status":
                    return Enum.GetValues(typeof(StatusEnum)).Cast<StatusEnum>().Select(s => Choice((int)s, s.ToString(), 0, 0)).ToArray();
                case "Priority":
                    return Enum.GetValues(typeof(PriorityEnum)).Cast<PriorityEnum>().Select(p => Choice((int)p, p.ToString(), 0, 0)).ToArray();
                case "TemplateName":
                    return S.Templates.Where(t => !Templates.Disabled(t)).Select(t => Choice(t.Template[0].TemplateID, t.Template[0].Name, 0, 0)).ToArray();
                case "FolderName":
                    return Folders.Of(accountID).Select(f => Choice((long)f["FolderID"], Users.Text(f, "Name"), 0, 0)).ToArray();
            }
            if (column.FieldID > 0 && (column.DataType == (int)FieldDataTypeEnum.LOOKUP || column.DataType == (int)FieldDataTypeEnum.MULTILOOKUP))
            {
                return S.LookupValues.ABLookupValues.Where(v => v.FieldID == column.FieldID && (v.IsNull("Enabled") || v.Enabled))
                    .Select(v => Choice(v.LookupID, v.LookupValue, v.IsNull("ParentLookupID") ? 0 : v.ParentLookupID, column.FieldID)).ToArray();
            }
            return null;
        }

        private static object Choice(long id, string value, long parentID, long fieldID)
        {
            return new { ID = id, Value = value, ParentID = parentID, IsDefault = false, FieldID = fieldID };
        }

        /// <summary>
        /// The item as the add-in keeps it in its row (the account's view of it).
        /// </summary>
        private static ExcelItem ToExcelItem(CDocDataSet view)
        {
            CDocDataSet.DocsRow doc = view.PrimaryDoc;
            long from = doc.IsNull("FromUser") ? 0 : doc.FromUser;
            Func<string, DateTime?> date = column => doc.IsNull(column) ? (DateTime?)null : (DateTime)doc[column];
            return new ExcelItem
            {
                DocID = doc.DocID,
                Subject = Text(doc, "Subject"),
                Description = Text(doc, "DescriptionText"),
                From = new IDNameItem(from, Users.Name(from)),
                TO = view.Rights.Where(r => r.Right == (int)DocRightsEnum.RECIPIENT)
                    .Select(r => new IDNameItemWithStatus { ID = r.PrincipalID, Name = Users.Name(r.PrincipalID), Status = r.IsNull("UserStatus") ? 0 : r.UserStatus }).ToList(),
                CreatedOn = date("CreatedOn"),
                StartDate = date("StartDate"),
                DueDate = date("DueDate"),
                Priority = doc.IsNull("Priority") ? (int)PriorityEnum.Normal : doc.Priority,
                Status = doc.IsNull("UserStatus") ? doc.Status : doc.UserStatus,
                Template = new IDNameItem(doc.IsNull("CustomTemplateID") ? 0 : doc.CustomTemplateID, Text(doc, "CustomTemplateName")),
                DocType = doc.DocType,
                Reference = Text(doc, "Reference"),
                Folder = new IDNameItem(doc.IsNull("FolderID") ? 0 : doc.FolderID, Text(doc, "FolderName")),
                FieldsValues = view.CustomFields.Select(v => new FieldValue { DocID = doc.DocID, FieldID = v.FieldID, PrincipalID = v.IsNull("PrincipalID") ? 0 : v.PrincipalID,
                    Key = !v.IsNull("IntValue") ? v.IntValue.ToString(CultureInfo.InvariantCulture) : Text(v, "StringValue"), Value = ValueText(v) }).ToList()
            };
        }

        private static string Text(DataRow row, string column)
        {
            return row == null || row.IsNull(column) ? string.Empty : Convert.ToString(row[column], CultureInfo.InvariantCulture);
        }

        private static string Sheet(IEnumerable<string[]> rows)
        {
            StringBuilder sheet = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" +
                "<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>");
            int r = 0;
            foreach (string[] row in rows)
            {
                sheet.Append("<row r=\"").Append(++r).Append("\">");
                for (int c = 0; c < row.Length; c++)
                {
                    if (!string.IsNullOrEmpty(row[c]))
                    {
                        sheet.Append("<c r=\"").Append(ColumnName(c)).Append(r).Append("\" t=\"inlineStr\"><is><t xml:space=\"preserve\">")
                            .Append(SecurityElement.Escape(row[c])).Append("</t></is></c>");
                    }
                }
                sheet.Append("</row>");
            }
            return sheet.Append("</sheetData></worksheet>").ToString();
        }

        /// <summary>
        /// A zero-based column's letters: 0 is A, 26 is AA.
        /// </summary>
        private static string ColumnName(int index)
        {
            return (index >= 26 ? ColumnName(index / 26 - 1) : string.Empty) + (char)('A' + index % 26);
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
