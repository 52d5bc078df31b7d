using SelraNia.Common.Utilities;using SelraNia.Common.Helpers;using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using SelraNia.Shared.Resources;
using Enums = SelraNia.Shared.Resources.Enums;
using Lists = SelraNia.Shared.Resources.Lists;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Config;
using SelraNia.Common.DocPreview;

namespace SelraNia.Common.ReportService
{
    /// <summary>
    /// Represents a report without any graphical output in MSOffice documents.
    /// </summary>
	public class ViewlessReport : ReportBase
    {
        private sealed class FieldDataTypeStrings
        {
            public static readonly string Date = 2.ToString();
        }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the ViewlessReport class.
        /// </summary>
        /// <param name="userID">ID of the account used for generating the report.</param>
        /// <param name="userName">Name of the user used for generating report (used for the "View as user..." feature.</param>
        public ViewlessReport(long userID, string userName)
            : base(Types.LayoutType.Table, userID, userName)
        { }

        #endregion

        #region Methods

          protected override XmlDocument  CreateIntermediateXml()
          {
          	return null;
          }
          
        /// <summary>
        /// Generates a report based on the specified parameters and saves it on the disk.
        /// </summary>
        /// <param name="report">Report layout to use when generating report. This parameter cannot be null.</param>
        /// <param name="documents">Documents which are used to fill the report. This parameter cannot be null, but can be empty.</param>
        /// <returns>True if the report was successfully generated; false otherwise.</returns>
        public override bool Generate(ReportDataSet report, CDocDataSet[] documents)
        {
            if (report == null)
            {
                throw new Exception("Report cannot be null.");
            }
            if (documents == null)
            {
                throw new Exception("Documents cannot be null.");
            }


            if (documents.Length == 0)
            {
                // There is nothing worth saving :)
                FireEvent(new ReportEventArgs(Captions.ReportNoDocuments, 0));
                return false;
            }

            bool ret = true;
            try
            {
                FireEvent(new ReportEventArgs(Captions.ReportInitializing, 0));
                Report = report;
                Documents = documents;

                // Row 0 holds the headers, so there is one more row than there are documents.
                cells = new ReportCell[documents.Length + 1][];
                cells[0] = new ReportCell[fields.Length];

                // Current headers implementation supports only one-dimensional headers,
                // that's why I made header as string[1][]. If it's decided to make them
                // multidimensional, just remove "new string[1][];" string and replace all
                // "headers[0]" references with "headers".
                string[][] headers = new string[1][];
                for (int i = 0; i < fields.Length; i++)
                {
                    // Initialize headers.
                    ReportDataSet.ReportFieldsRow row = (ReportDataSet.ReportFieldsRow)fields[i];
                    ReportField field = ReadField(row);
                    // A fresh array is made for each header cell so that no two ReportCells
                    // receive the same headers reference.
                    headers = new string[1][];
                    headers[0] = new string[1];
                    // Exclude similar logic from LocalReport, DO NOT REPLACE 'row.IsCustom' with 'IsCustom(field.Setting)'!
                    headers[0][0] = row.IsCustom ? row.FieldName : Lists.ReportFields.ResourceManager.GetString(field.Name, CultureHelper.CurrentCulture);
                    cells[0][i] = new ReportCell(field.Name, null, headers, GetCellDataType(field.RawDataType), CellDataKind.None, field.Width);
                }

                // Doc rows are driven by navigators, while cells was sized from documents. The two
                // arrays must be the same length, or rows go unfilled or the index goes out of
                // range.
                for (int row = 0; row < navigators.Length; row++)
                {
                    FireEvent(row);
                    cells[row + 1] = new ReportCell[fields.Length];
                    Microsoft.Xml.XQuery.XQueryNavigatorCollection collection = new Microsoft.Xml.XQuery.XQueryNavigatorCollection();
                    // The navigator is registered under XQUERY_DOCUMENT_NAME so that XQuery fields
                    // can refer to the document by that name through the string.Format
                    // placeholder.
                    collection.AddNavigator(navigators[row], XQUERY_DOCUMENT_NAME);

                    // moving on fields
                    for (int col = 0; col < fields.Length; col++)
                    {
                        ReportDataSet.ReportFieldsRow fieldRow = (ReportDataSet.ReportFieldsRow)fields[col];
                        ReportField field = ReadField(fieldRow);
                        CellDataType cdt = cells[0][col].DataType;
                        CellDataKind cellDataKind = CellDataKind.None;
                        string link = null;

                        // A field must define exactly one of XPath or XQuery. Defining both or
                        // neither throws, and the exception fails the whole report.
                        if (!string.IsNullOrEmpty(field.XPath) && string.IsNullOrEmpty(field.XQuery))
                        {
                            // XPath based evaluation

                            XPathExpression expression = navigators[row].Compile(field.XPath);
                            if (field.SortBy != null && field.SortOrder != 0)
                                expression.AddSort(field.SortBy, field.SortOrder, XmlCaseOrder.None, string.Empty, field.DataType);
                            if (expression.ReturnType == XPathResultType.NodeSet)
                                headers = ProcessIterator(navigators[row].Select(expression), fieldRow, ref cdt, out cellDataKind, out link);
                            else if (expression.ReturnType == XPathResultType.Number || expression.ReturnType == XPathResultType.String)
                            {
                                headers = new string[1][];
                                headers[0] = new string[1];
                                headers[0][0] = navigators[row].Evaluate(expression).ToString();
                            }
                            else
                                throw new Exception(string.Format("Unexpected return type: '{0}'.", expression.ReturnType));
                        }
                        else if (string.IsNullOrEmpty(field.XPath) && !string.IsNullOrEmpty(field.XQuery))
                        {
                            // XQuery based evaluation

                            Microsoft.Xml.XQuery.XQueryExpression expression = new Microsoft.Xml.XQuery.XQueryExpression(string.Format(field.XQuery, XQUERY_DOCUMENT_NAME));
                            headers = ProcessIterator(expression.Execute(collection).Select("*"), fieldRow, ref cdt, out cellDataKind, out link);
                        }
                        else
                        {
                            throw new Exception(string.Format("Wrong field definition: '{0}'.", field.Name));
                        }

                        // The header cell holds the column's current type. A date found in a later
                        // row retypes the header but not the cells already built for earlier rows.
                        if (cdt != cells[0][col].DataType)
                        {
                            cells[0][col].DataType = cdt;
                        }
                        cells[row + 1][col] = new ReportCell(field.Name, null, headers, cells[0][col].DataType, cellDataKind, field.Width, link);
                    }
                }

                FireEvent(new ReportEventArgs(Captions.ReportFinalizing, 100));
            }
            catch (Exception ex)
            {
                // Every failure is logged and turned into a false result, so callers never see the
                // exception itself.
                FireError();
                ReportLog.Instance.Write(ex, EventType.Error);
                ret = false;
            }

            // ReportFinished is only raised on success. On failure the progress stops after
            // FireError.
            if (ret)
            {
                FireEvent(new ReportEventArgs(Captions.ReportFinished, 100));
            }

            return ret;
        }

        /// <summary>
        /// Minimum client version which receives the reserved info, status and response columns.
        /// </summary>
        public static readonly Version VersionSupportsExcelResponse = new Version("6.7.0.0");

        /// <summary>
        /// Generates a report based on the specified parameters. Executed only on the server.
        /// </summary>
        /// <param name="report">Report layout to use when generating report.
        /// This parameter cannot be null.</param>
        /// <param name="docs">Documents which are used to fill the report.
        /// This parameter cannot be null and its length cannot be zero.</param>
        /// <returns>Instance of the ReporBase class, which contains information about the generated report.
        /// This class is serialized and returned to the client.</returns>
        public override bool Generate(ReportDataSet report, Doc[] docs)
        {
            if (!GlobalSettings.IsServer)
            {
                throw new InvalidOperationException("Operation can't be performed on client-side.");
            }

            // The session is captured before any work starts because its client version and
            // account ID later decide the hidden columns and allowed statuses.
            var cxtIncoming = Types.CommonSessionInfo.GetThreadSession();

            Logging.ExceptionHelper.ThrowIfArgumentNull(report, "report");
            Logging.ExceptionHelper.ThrowIfArgumentNull(docs, "docs");
            if (docs.Length == 0)
            {
                throw new ArgumentException("'docs' argument must contain at least 1 item.", "docs");
            }

            Report = report;

            int rows = docs.Length;
            int firstRow = 0;

            // With header cells, the header takes row 0 and doc rows shift down by one. Three docs
            // then give 4 rows, with doc 0 at row 1.
            if (includeHeaderCells)
            {
                rows++;
                firstRow = 1;
            }

            CellDataType[] dataTypes = new CellDataType[fields.Length];
            cells = new ReportCell[rows][];
            string[][] displayValues = null;
            if (includeHeaderCells)
            {
                cells[0] = new ReportCell[fields.Length];
                displayValues = new string[1][];
            }

            // Create report headers and initialize data type array.
            for (int i = 0; i < fields.Length; i++)
            {
                ReportDataSet.ReportFieldsRow rfr = (ReportDataSet.ReportFieldsRow)fields[i];
                ReportField field = ReadField(rfr);
                CellDataType dataType = GetCellDataType(field.RawDataType);
                dataTypes[i] = dataType;
                if (includeHeaderCells)
                {
                    // Fresh arrays are created for every header cell, because ReportCell
                    // receives the displayValues reference and would otherwise see later changes.
                    displayValues = new string[1][];
                    displayValues[0] = new string[1];
                    // Exclude similar logic from LocalReport, DO NOT REPLACE 'rfr.IsCustom' with 'IsCustom(field.Setting)'!
                    displayValues[0][0] = rfr.IsCustom ? rfr.FieldName : Lists.ReportFields.ResourceManager.GetString(field.Name, CultureHelper.CurrentCulture);
                    cells[0][i] = new ReportCell(field.Name, null, displayValues, dataType, CellDataKind.None, field.Width);
                }
            }

            // Create report rows.
            for (int row = 0; row < docs.Length; row++)
            {
                cells[row + firstRow] = new ReportCell[fields.Length];
                for (int col = 0; col < fields.Length; col++)
                {
                    ReportDataSet.ReportFieldsRow rfr = (ReportDataSet.ReportFieldsRow)fields[col];
                    ReportField field = ReadField(rfr);
                    CellDataType dataType = dataTypes[col];
                    CellDataKind dataKind;
                    string link = null;
                    object[] rawValues;

                    GetFieldValues(docs[row], rfr, ref dataType, out dataKind, out link, out rawValues, out displayValues);
                    // A field's data type can change while its values are read. The changed type
                    // carries over into the following rows, but cells already built keep the type
                    // they were given.
                    if (dataType != dataTypes[col])
                    {
                        dataTypes[col] = dataType;
                    }
                    cells[row + firstRow][col] = new ReportCell(field.Name, rawValues, displayValues, dataTypes[col], dataKind, field.Width, link);
                }
            }
            
			// The hidden columns are added only for clients at or above
			// VersionSupportsExcelResponse, and only when the layout has exactly one ABReports
			// row. Older clients receive only the field columns.
			if(cxtIncoming.ClientVersion >= VersionSupportsExcelResponse && report.ABReports.Count==1)
			{
				if(report.ABReports[0].ResponseColumn || report.ABReports[0].StatusColumn)
				{
					int resercount = 1;
					if(report.ABReports[0].StatusColumn) resercount++;
					if(report.ABReports[0].ResponseColumn) resercount++;
					
					// Grows every row, header included, by one info column plus one column per
					// enabled status/response flag. With both flags on, resercount is 3, so a row
					// of 8 field cells becomes 11 cells.
					for(int rowid=0; rowid < cells.GetLength(0); rowid++)
					{
						int lastcolumn = cells[rowid].GetLength(0);
						// Advances past the info column for each enabled flag, so status comes
						// before response. With only the response flag on, response lands at
						// lastcolumn + 1.
						int resercolumnoffset = 0;
						
						// Array.Resize allocates a new array and copies the existing cells, so the
						// original field cells keep their positions from 0 up to lastcolumn - 1.
						Array.Resize<ReportCell>(ref cells[rowid], lastcolumn + resercount);
						
						//put header
						if(includeHeaderCells && rowid == 0 )	//hdr
						{
							cells[rowid][lastcolumn] = new ReportCell("ReservedInfo", null, null, CellDataType.Number, CellDataKind.None, -1) { Reserved = true };
							if(report.ABReports[0].StatusColumn)
							{
								resercolumnoffset++;
								cells[rowid][lastcolumn + resercolumnoffset] = new ReportCell("ReservedStatus", null, null, CellDataType.Number, CellDataKind.None, -1) { Reserved = true };
							}
							if(report.ABReports[0].ResponseColumn)
							{
								resercolumnoffset++;
								cells[rowid][lastcolumn + resercolumnoffset] = new ReportCell("ReservedResponse", null, null, CellDataType.Text, CellDataKind.None, -1) { Reserved = true };
							}
						}
						else if(!includeHeaderCells )	//rows, no header
						{
							Doc doc = docs[rowid];
							// With no header row, a cell row maps to the doc at the same index.
							// The info cell holds the entity ID, timestamp and doc type, in that
							// order.
							ReportCell c0 = new ReportCell("ReservedInfo", new object[3], null, CellDataType.Number, CellDataKind.None, -1) { Reserved=true };
							c0.RawValues[0] = doc.EntityID;
							c0.RawValues[1] = doc.Timestamp;
							c0.RawValues[2] = doc.DocType;
							cells[rowid][lastcolumn] = c0;
							
							if(report.ABReports[0].StatusColumn)
							{
								resercolumnoffset++;
								// The raw values list the user's current status first, followed by
								// the statuses the user may still switch to (see
								// GetAllowedStatuses).
								cells[rowid][lastcolumn + resercolumnoffset] = new ReportCell("ReservedStatus", GetAllowedStatuses(cxtIncoming.AccountID, doc), null, CellDataType.Number, CellDataKind.None, -1) { Reserved = true };
							}
							if(report.ABReports[0].ResponseColumn)
							{
								resercolumnoffset++;
								// The response cell starts with one empty string as its raw value.
								cells[rowid][lastcolumn + resercolumnoffset] = new ReportCell("ReservedResponse", new object[] { string.Empty }, null, CellDataType.Number, CellDataKind.None, -1) { Reserved = true };
							}
						}
						else	//item
						{
							// This branch only runs with includeHeaderCells true and rowid above
							// 0, so docs[rowid - 1] is the doc behind this row. The row at index 0
							// holds the header.
							int dblarrayid = (includeHeaderCells)? rowid-1 : rowid;
							Doc doc = docs[dblarrayid];
							ReportCell c0 = new ReportCell("ReservedInfo", new object[3], null, CellDataType.Number, CellDataKind.None, -1) { Reserved=true };
							c0.RawValues[0] = doc.EntityID;
							c0.RawValues[1] = doc.Timestamp;
							c0.RawValues[2] = doc.DocType;
							cells[rowid][lastcolumn] = c0;
							
							if(report.ABReports[0].StatusColumn)
							{
								resercolumnoffset++;
								cells[rowid][lastcolumn + resercolumnoffset] = new ReportCell("ReservedStatus", GetAllowedStatuses(cxtIncoming.AccountID, doc), null, CellDataType.Number, CellDataKind.None, -1) { Reserved = true };
							}
							if(report.ABReports[0].ResponseColumn)
							{
								resercolumnoffset++;
								cells[rowid][lastcolumn + resercolumnoffset] = new ReportCell("ReservedResponse", new object[] { string.Empty }, null, CellDataType.Number, CellDataKind.None, -1) { Reserved = true };
							}
						}
					}
				}

			}

            return true;
        }

        private ReportField ReadField(ReportDataSet.ReportFieldsRow row)
        {
            ReportField field = ReportHelper.GetField(row.FieldID, row.IsCustom, row.IsResponse);

            return field;
        }

        private CellDataType GetCellDataType(string value)
        {
            if (!string.IsNullOrEmpty(value) && Enum.IsDefined(typeof(CellDataType), value))
            {
                return (CellDataType)Enum.Parse(typeof(CellDataType), value);
            }
            return CellDataType.Text;
        }

        /// <summary>
        /// Processes the iterator, which is generated after evaluating XPath/XQuery expression against a document fragment,
        /// and returns an array containing string representations of evaluated data.
        /// </summary>
        /// <param name="iterator">Iterator generated after evaluating expression against a document fragment.</param>
        /// <param name="field">Field which is being processed currently.</param>
        /// <param name="dataType">Data type of the specified iterator.</param>
        /// <param name="dataKind">Metadata information for a cell in the Excel report.</param>
        /// <param name="link">Link which will later be inserted in the matrix cell.</param>
        /// <returns>Array with (processed) string representations of evaluated data.</returns>
        private string[][] ProcessIterator(XPathNodeIterator iterator, ReportDataSet.ReportFieldsRow field, ref CellDataType dataType,
            out CellDataKind dataKind, out string link)
        {
            dataKind = CellDataKind.None;
            link = null;

            string[][] headers;
            string keyName;
            int dim1, dim2;
            // Zero nodes give a single empty string. One node gives a single value that may also
            // set the date type, the overdue flag and a link. More nodes form a grid, and in that
            // case no type, kind or link is set.
            switch (iterator.Count)
            {
                case 0:
                    iterator.MoveNext();
                    headers = new string[1][];
                    headers[0] = new string[1];
                    headers[0][0] = string.Empty;
                    break;
                case 1:
                    iterator.MoveNext();
                    headers = new string[1][];
                    headers[0] = new string[1];
                    headers[0][0] = FormatValue(iterator.Current, out keyName);

                    if (field.IsCustom && !field.IsResponse)
                    {
                        // only non-response custom fields use user defined type,
                        // response custom fields always have a predefined type
                        string fieldDataType = ReportHelper.ExtractFieldDataType(iterator.Current);
                        // Only a lone non-response custom field can switch the column to Date.
                        // Response custom fields keep their predefined type.
                        if (FieldDataTypeStrings.Date.Equals(fieldDataType))
                        {
                            dataType = CellDataType.Date;
                        }
                    }

                    // FormatValue reports the key name "RedDate" for overdue values, and that
                    // marks the cell as overdue.
                    if ("RedDate".Equals(keyName))
                    {
                        dataKind = CellDataKind.Overdue;
                    }

                    if (HasLink(field))
                    {
                        link = CreateLink(iterator.Current);
                    }

                    break;
                default:
                    // ReadDimensions is given a clone so that it can walk the nodes without using
                    // up the iterator, which is then read a second time below.
                    ReadDimensions(iterator.Clone(), out dim1, out dim2);
                    headers = new string[dim1][];
                    for (int i = 0; i < dim1; i++)
                    {
                        headers[i] = new string[dim2];
                        for (int j = 0; j < dim2; j++)
                        {
                            iterator.MoveNext();
                            headers[i][j] = FormatValue(iterator.Current, out keyName);
                        }
                    }
                    break;
            }
            return headers;
        }

        /// <summary>
        /// Reads the iterator to figure out its Dimension1 x Dimension2 representation.
        /// </summary>
        /// <param name="iterator">The iterator to figure out.</param>
        /// <param name="dim1">Dimension1 of the iterator (number of rows).</param>
        /// <param name="dim2">Dimension2 of the iterator (number of columns).</param>
        private void ReadDimensions(XPathNodeIterator iterator, out int dim1, out int dim2)
        {
            string element = null;
            dim1 = 0;
            dim2 = 0;

            // dim2 counts nodes until the first node's name comes up again, which gives the number
            // of columns per record. For the nodes a,b,a,b,a,b this gives dim2 = 2 and dim1 = 6 /
            // 2 = 3.
            while (iterator.MoveNext())
            {
                if (iterator.Current.Name.CompareTo(element) == 0)
                {
                    break;
                }
                dim2++;

                if (iterator.CurrentPosition == 1)
                {
                    element = iterator.Current.Name;
                }
            }

            // When Count is not a multiple of dim2, the remainder nodes are dropped. dim2 is never
            // zero here, because this method is only called when there are at least two nodes.
            dim1 = iterator.Count / dim2;
        }

		#region GetFieldValues
        
        /// <summary>
        /// Returns set of processed values for the specified field.
        /// </summary>
        /// <param name="doc">Doc object from which to read values.</param>
        /// <param name="field">Field for which to extract values.</param>
        /// <param name="dataType">Data type of the specified field.</param>
        /// <param name="dataKind">Metadata information for a cell in the Excel report.</param>
        /// <param name="link">Link which will later be inserted in the matrix cell.</param>
        /// <param name="rawValues">Array with raw values which are to be inserted in the Excel matrix cell.</param>
        /// <param name="displayValues">Array with display (string) values which are to be inserted in the Excel matrix cell.</param>
        private void GetFieldValues(Doc doc, ReportDataSet.ReportFieldsRow field, ref CellDataType dataType,
            out CellDataKind dataKind, out string link, out object[] rawValues, out string[][] displayValues)
        {
            try
            {
                dataKind = CellDataKind.None;
                rawValues = null;
                displayValues = null;
                link = null;

                bool isLink = false;
                if (field.IsCustom)
                {
                    GetCustomFieldValues(doc, field, out rawValues, out displayValues);
                }
                else
                {
                    GetNormalFieldValues(doc, field, out dataKind, out isLink, out rawValues, out displayValues);
                }

                if (isLink)
                {
                    // When GetItemLinkUserNumber returns 0, the link is built for the report's own
                    // user.
                    long itemLinkUserNumber = ReportHelper.GetItemLinkUserNumber();
                    link = ReportHelper.BuildDocumentLink(itemLinkUserNumber == 0 ? userID : itemLinkUserNumber, doc.EntityID);
                }
            }
            catch (Exception e)
            {
                // Wraps the error with the field name and ID so the report log shows which column
                // failed.
                throw new ApplicationException(string.Format("Error while getting field values for field '{0}' ({1}).", field.FieldName, field.FieldID), e);
            }
        }

		#region NormalFields
        
        /// <summary>
        /// Returns set of processed values for the specified normal field (non-custom).
        /// </summary>
        /// <param name="doc">Doc object from which to read values.</param>
        /// <param name="field">Field for which to extract values.</param>
        /// <param name="dataKind">Metadata information for a cell in the Excel report.</param>
        /// <param name="isLink">True if the callee has to insert a link in the matrix; otherwise false.</param>
        /// <param name="rawValues">Array with raw values which are to be inserted in the Excel matrix cell.</param>
        /// <param name="displayValues">Array with display (string) values which are to be inserted in the Excel matrix cell.</param>
        private void GetNormalFieldValues(Doc doc, ReportDataSet.ReportFieldsRow field,
            out CellDataKind dataKind, out bool isLink, out object[] rawValues, out string[][] displayValues)
        {
            dataKind = CellDataKind.None;
            isLink = false;
            rawValues = null;
            displayValues = null;

            Task t = doc as Task;
            Decision d = doc as Decision;
            Entities.Meeting m = doc as Entities.Meeting;
            bool isMeeting = m != null;

            ReportFieldID fieldID = (ReportFieldID)field.FieldID;
            object value = null;
            string displayValue = null;

            switch (fieldID)
            {
                case ReportFieldID.ID:
                    value = doc.EntityID;
                    displayValue = doc.EntityID.ToString();
                    break;
                case ReportFieldID.Type:
                    value = doc.DocType;
                    displayValue = DocHelper.GetTypeName(doc);
                    break;
                case ReportFieldID.Subject:
                    value = displayValue = ExcelHelper.Instance.ReplaceSpecialChars(doc.Subject);
                    isLink = true;
                    break;
                case ReportFieldID.Description:
                    string text = HtmlTool.ConvertToText(doc.DescriptionHtml, HtmlTool.Method.Regex, HtmlTool.Options.FormatList);
                    value = displayValue = ExcelHelper.Instance.ReplaceSpecialChars(text);
                    break;
                case ReportFieldID.From:
                    value = doc.From;
                    displayValue = DocHelper.GetPrincipalName(doc.From);
                    break;
                case ReportFieldID.To:
                    value = doc.Recipients;
                    displayValue = DocHelper.GetPrincipalsList(doc.Recipients);
                    break;
                case ReportFieldID.Participants:
                    value = doc.Recipients;
                    displayValue = DocHelper.GetPrincipalsList(doc.Recipients);
                    break;
                case ReportFieldID.CreationDate:
                    value = doc.CreatedOn;
                    break;
                case ReportFieldID.StartDate:
                    // When the item has no due date, the start date is reported as NULL_DATE as
                    // well. Docs that are neither tasks nor meetings, such as decisions, have no
                    // due date.
                    DateTime dueDate = t != null ? t.DueDate : m != null ? m.DueDate : Entity.NULL_DATE;
                    value = dueDate == Entity.NULL_DATE ? Entity.NULL_DATE : doc.StartDate;
                    break;
                case ReportFieldID.CompletionDate:
                    // Meetings report their end date. Other docs report a completion date taken
                    // from status history.
                    value = isMeeting ? m.EndDate : GetTaskCompletionDate(userID, doc);
                    break;
                case ReportFieldID.OriginalDueDate:
                    value = t.OriginalDueDate;
                    break;
                case ReportFieldID.DueDate:
                    if (t == null && m == null)
                    {
                        break;
                    }
                    value = t != null ? t.DueDate : m.DueDate;
                    DateTime dt = (DateTime)value;
                    // If time is enabled and doc due date is on time < now (specific) OR if time is disabled and doc due date is on day < today (nonspecific)
                    if ((CDocPreview.useDateTime && dt < DateTime.Now) || (!CDocPreview.useDateTime && dt.Date < DateTime.Today.Date))
                    {
                        if (!doc.IsFinalized) // Doc status is neither Cancelled nor Completed
                        {
                            dataKind = CellDataKind.Overdue;
                        }
                    }
                    break;
                case ReportFieldID.MinutedBy:
                    value = m.MinutedBy;
                    displayValue = DocHelper.GetPrincipalName(m.MinutedBy);
                    break;
                case ReportFieldID.Priority:
                    value = doc.Priority;
                    displayValue = Enums.PriorityEnum.ResourceManager.GetString(doc.Priority.ToString());
                    break;
                case ReportFieldID.AppearsIn:
                    value = CreateObjectArray(GetEntityIDArray<SelraNia.Common.Entities.Doc>(doc.ParentDocs));
                    // The options setting chooses whether the parents are listed by ID or by name.
                    displayValue = ReportOptions.ListParentsWithIds == options ? DocHelper.GetDocIdsList(doc.ParentDocs) : DocHelper.GetDocsList(doc.ParentDocs);
                    break;
                case ReportFieldID.Reference:
                    value = doc.Reference;
                    displayValue = doc.Reference;
                    break;
                case ReportFieldID.Status:
                    value = doc.UserStatus(userID);
                    displayValue = Enums.StatusEnum.ResourceManager.GetString(doc.UserStatus(userID).ToString());
                    break;
                case ReportFieldID.StatusDate:
                    value = doc.UserStatusDate(userID);
                    displayValue = doc.UserStatusDate(userID).ToString();
                    break;
                case ReportFieldID.PublishedDate:
                    value = doc.PublishedDate;
                    displayValue = doc.Status.ToString();
                    break;
                case ReportFieldID.Modified:
                    value = doc.ModifiedOn;
                    break;
                case ReportFieldID.Distribution:
                    // Sets rawValues directly, so an empty viewer list gives an empty raw array
                    // further down.
                    rawValues = CreateObjectArray(doc.Viewers);
                    displayValue = DocHelper.GetPrincipalsList(doc.Viewers);
                    break;
                case ReportFieldID.MeetingDate:
                    value = doc.StartDate;
                    break;
                case ReportFieldID.DecidedOn:
                    value = doc.StartDate;
                    break;
                case ReportFieldID.Activities:
                    var activitiesAll = doc.GetLatestActivities(-1, field.Count == 0 ? -1 : field.Count, false, false);
                    var activitiesAllArray = GetActivityArray(activitiesAll);
                    rawValues = CreateObjectArray(activitiesAllArray);
                    displayValues = GetActivities(activitiesAll);
                    break;
                case ReportFieldID.UserActivities:
                    var activitiesUsers = doc.GetLatestActivities(-1, field.Count == 0 ? -1 : field.Count, true, false);
                    var activitiesUsersArray = GetActivityArray(activitiesUsers);
                    rawValues = CreateObjectArray(activitiesUsersArray);
                    displayValues = GetActivities(activitiesUsers);
                    break;
                case ReportFieldID.Attachments:
                    rawValues = CreateObjectArray(GetEntityIDArray<Attachment>(doc.Attachments));
                    if (doc.Attachments == null)
                    {
                        displayValue = "0";
                    }
                    else
                    {
                        displayValue = doc.Attachments.Count.ToString();
                    }
                    break;
                case ReportFieldID.SubItems:
                    rawValues = CreateObjectArray(GetEntityIDArray<Doc>(doc.ChildDocs));
                    displayValues = GetDocsSubject(doc.ChildDocs);
                    break;
                case ReportFieldID.ParentItems:
                    rawValues = CreateObjectArray(GetEntityIDArray<Doc>(doc.ParentDocs));
                    // CreateObjectArray returns null for an empty list, so in that case there are
                    // no parent subjects. The null-raw step below then produces an empty raw array
                    // and a single null display value.
                    if (rawValues != null)
                    {
                        displayValues = GetDocsSubject(doc.ParentDocs);
                    }
                    break;
                case ReportFieldID.UserStatus:
                    rawValues = CreateObjectArray(GetUserStatusList(doc));
                    displayValues = GetUsersStatus(doc);
                    break;
                case ReportFieldID.CC:
                    value = doc.Viewers;
                    displayValue = DocHelper.GetPrincipalsList(doc.Viewers);
                    break;
                case ReportFieldID.ScheduledTo:
                    value = doc.ScheduledToUtc;
                    break;
				case ReportFieldID.FolderName:
                    Folder fld = FolderCache.GetFolder(doc.FolderID(userID));
                    value = fld.EntityID;
                    displayValue = fld.Name;
                    break;
                default:
                    throw new NotImplementedException(string.Format("'{0}' isn't implemented", fieldID));
            }

            // Fields that filled only the single value are wrapped here. A null value becomes an
            // empty raw array and not one null entry.
            if (rawValues == null)
            {
                if (value == null)
                {
                    rawValues = new object[0];
                }
                else
                {
                    rawValues = new object[] { value };
                }
            }

            if (displayValues == null)
            {
                displayValues = new string[1][];
                displayValues[0] = new string[] { displayValue };
            }

            // A date in the first raw value replaces the display text with the UI culture's short
            // date. DateTime.MinValue keeps the display value unchanged, which for date fields is
            // null.
            if (rawValues != null && rawValues.Length >= 1 && rawValues[0] is DateTime)
            {
                DateTime innerValue = (DateTime)rawValues[0];
                if (innerValue > DateTime.MinValue)
                {
                    displayValues[0][0] = innerValue.ToString(System.Threading.Thread.CurrentThread.CurrentUICulture.DateTimeFormat.ShortDatePattern, System.Threading.Thread.CurrentThread.CurrentUICulture);
                }
            }
        }

        /// <summary>
        /// Returns completition date of the specified doc, depending on what is the status of the specified task.
        /// </summary>
        /// <param name="doc">Doc object to check.</param>
        /// <returns>Completition date of the specified doc</returns>
        private static DateTime GetTaskCompletionDate(long accountID, Doc doc)
        {
            DateTime retVal = Entity.NULL_DATE;
            if (doc.UserStatus(accountID) == SelraNia.Common.Types.StatusEnum.TaskCompleted)
            {
                retVal = doc.UserStatusDate(accountID);
            }

            // When the user has no completion of their own on a completed task, the latest
            // completion date among the principals is used. The date stays NULL_DATE when no one
            // completed it.
            if (doc.Status == SelraNia.Common.Types.StatusEnum.TaskCompleted && retVal == Entity.NULL_DATE)
            {
                foreach (DocPrincipal p in doc.DocPrincipals)
                {
                    if (doc.UserStatus(p.PrincipalID) == SelraNia.Common.Types.StatusEnum.TaskCompleted && p.StatusDate > retVal)
                    {
                        retVal = p.StatusDate;
                    }
                }
            }

            return retVal;
        }

		#endregion
            
		#region CustomFields
        
        /// <summary>
        /// Returns set of processed values for the specified custom field.
        /// </summary>
        /// <param name="doc">Doc object from which to read values.</param>
        /// <param name="field">Field for which to extract values.</param>
        /// <param name="rawValues">Array with raw values which are to be inserted in the Excel matrix cell.</param>
        /// <param name="displayValues">Array with display (string) values which are to be inserted in the Excel matrix cell.</param>
        private void GetCustomFieldValues(Doc doc, ReportDataSet.ReportFieldsRow field, out object[] rawValues, out string[][] displayValues)
        {
            rawValues = null;
            displayValues = null;

            // If the custom field is dependent on dropdown field (has a link name), the field id would be -1
            // in that case try to search for the external field id using the external field name
            long fieldID = 0;
            // A FieldID of -1 means the field is matched by name. Spaces are removed and case is
            // ignored, so "Due Date" matches "duedate". Response fields only match rows that
            // belong to the report user. When nothing matches, fieldID stays 0.
            if (field.FieldID == -1)
            {
                foreach (DocCustomField curField in doc.DocCustomFields)
                {
                    if (field.IsResponse)
                    {
                        if (curField.PrincipalID != userID)
                        {
                            continue;
                        }
                    }

                    SelraNia.Common.Entities.Field f2 = FieldCache.GetField(curField.FieldID);
                    string t1 = field.FieldName.Replace(" ", "");
                    string t2 = f2.Name.Replace(" ", "");
                    if (t2.Equals(t1, StringComparison.CurrentCultureIgnoreCase))
                    {
                        fieldID = curField.FieldID;
                        break;
                    }
                }
            }
            else
            {
                fieldID = field.FieldID;
            }

            Template tem = TemplateCache.GetTemplate(doc.CustomTemplateID);
            // When the template or the template field is missing, both outputs stay null.
            // GetFieldValues lets those nulls through unchanged.
            if (tem != null)
            {
                TemplateField tf = tem.FieldByID(fieldID);
                if (tf != null)
                {
                    Types.FieldUsageEnum usage = tf.Usage;
                    object[][] rw;
                    string[][] disp;
                    SelraNia.Common.Helpers.CustomFieldHelper.GetFieldValues((DataSets.DocDataSet)doc.Data, doc.EntityID, fieldID, userID, 0, usage, out rw, out disp);
                    object[] vw = rw;
                    rawValues = vw;
                    displayValues = disp;
                }
            }
        }
		#endregion
        
        /// <summary>
        /// Returns null for both null and empty input. Callers rely on that null to fall back to
        /// the single-value path.
        /// </summary>
        private object[] CreateObjectArray(Array arr)
        {
            if (arr == null)
            {
                return null;
            }
            if (arr.Length == 0)
            {
                return null;
            }

            object[] vals = new object[arr.Length];
            Array.Copy(arr, vals, arr.Length);

            return vals;
        }

        /// <summary>
        /// Returns array of entitiy ID-s from the specified array of Entity objects.
        /// </summary>
        /// <typeparam name="T">Type derived from the Entity generic type.</typeparam>
        /// <param name="entities">Array of Entities which are used to compose the array of IDs.</param>
        /// <returns>Array of long's based on the IDs of the specified array.</returns>
        private long[] GetEntityIDArray<T>(List<T> entities) where T : Entity
        {
            if (entities == null)
            {
                return null;
            }

            long[] vals = new long[entities.Count];
            for (int i = 0; i < entities.Count; i++)
            {
                vals[i] = entities[i].EntityID;
            }

            return vals;
        }
        
        /// <summary>
        /// Returns array of string arrays representing the specified activities.
        /// </summary>
        /// <param name="activities">The activities which are being processed.</param>
        /// <returns>Array of string arrays with latest activities.</returns>
        private string[][] GetActivities(List<Activity> activities)
        {
            List<KeyValuePair<string, string>> data = new List<KeyValuePair<string, string>>();
            // The server setting can leave out the "name : " prefix on user activities. On the
            // client the name is always shown.
            bool ignoreUserOnUserActivities = GlobalSettings.IsServer ? GlobalSettings.ServerSettings["SelraNia.Report"].AsBool("IgnoreUserOnUserActivities", false) : false;
            foreach (Activity activity in activities)
            {
                string value = string.Empty;
                string desc = string.IsNullOrEmpty(activity.RichDescription) ? activity.Description : HtmlTool.ConvertToText(activity.RichDescription, HtmlTool.Method.Regex, HtmlTool.Options.FormatList);
                if (activity.ActivityType == Types.ActivityTypeEnum.User)
                {
                    if (!ignoreUserOnUserActivities)
                    {
                        value = activity.GetPersonName();
                        value += " : ";
                    }
                    value += ExcelHelper.Instance.ReplaceSpecialChars(desc);
                }
                else
                {
                    value += ExcelHelper.Instance.ReplaceSpecialChars(activity.ActivitySysText);
                    if (!string.IsNullOrEmpty(value)) value += Environment.NewLine;
                    value += ExcelHelper.Instance.ReplaceSpecialChars(desc);
                }
                // Each activity row is a pair: the creation time first, then the text.
                data.Add(new KeyValuePair<string, string>(activity.CreatedOn.ToString(), value));
            }
            return CreateJaggedArray(data);
        }
        [Obsolete("Use GetActivities(List<Activity> activities) overload.", true)]
        private string[][] GetActivities(Doc doc, bool userOnly)
        {
            List<KeyValuePair<string, string>> data = new List<KeyValuePair<string, string>>();

            if (doc.Activities != null)
            {
                SortedList<Activity, bool> al = new SortedList<Activity, bool>(new SelraNia.Common.Utilities.ReverseComparer<Activity>());

                foreach (Activity a in doc.Activities)
                {
                    if (!Types.ActivityTypeList.Exclude.Contains(a.ActivityType))
                    {
                        al.Add(a, false);
                    }
                }

                // ..and based on processed list compose the output string array..
                foreach (Activity a in al.Keys)
                {
                    // ..taking into account the userOnly flag.
                    if (!userOnly || a.ActivityType == Types.ActivityTypeEnum.User)
                    {
                        string value = string.Empty;
                        if (a.ActivityType != Types.ActivityTypeEnum.User)
                        {
                            value += a.ActivitySysText;
                            if (!string.IsNullOrEmpty(value))
                                value += Environment.NewLine;
                            value += a.Description;
                        }
                        else
                        {
                            bool ignoreUserOnUserActivities = false;
                            if (GlobalSettings.IsServer)
                            {
                                ignoreUserOnUserActivities = GlobalSettings.ServerSettings["SelraNia.Report"].AsBool("IgnoreUserOnUserActivities", false);
                            }
                            if (!ignoreUserOnUserActivities)
                            {
                                value = a.GetPersonName();
                                value += " : ";
                            }
                            value += a.Description;
                        }
                        data.Add(new KeyValuePair<string, string>(a.CreatedOn.ToString(), value));
                    }
                }
            }

            return CreateJaggedArray(data);
        }
        
        /// <summary>
        /// Returns two-dimensional array representing list of recipients and their corresponding status.
        /// </summary>
        /// <param name="doc">The Doc whose recipients are being processed.</param>
        /// <returns>List of recipients and their corresponding status.</returns>
        private string[][] GetUsersStatus(Doc doc)
        {
            List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();

            foreach (DocRight dr in doc.DocAccessRights)
            {
                if (dr.AccessRight == Types.DocRightsEnum.RECIPIENT)
                {
                    string name = DocHelper.GetPrincipalName(dr.PrincipalID);
                    Types.StatusEnum status = doc.UserStatus(dr.PrincipalID);
                    list.Add(new KeyValuePair<string, string>(name, Enums.StatusEnum.ResourceManager.GetString(status.ToString())));
                }
            }
            return CreateJaggedArray<string>(list);
        }
        
        /// <summary>
        /// Returns object array containing arrays with ID-s and status of recipients of the specified document.
        /// </summary>
        /// <param name="doc">The document whose recipients are being processed.</param>
        /// <returns>List of recipients and their corresponding status.</returns>
        private object[] GetUserStatusList(Doc doc)
        {
            List<object> ret = new List<object>();
            foreach (DocRight dr in doc.DocAccessRights)
            {
                if (dr.AccessRight == Types.DocRightsEnum.RECIPIENT)
                {
                    Types.StatusEnum status = doc.UserStatus(dr.PrincipalID);
                    ret.Add(new object[] { dr.PrincipalID, status });
                }
            }

            return ret.ToArray();
        }
        
		#region ActivityArrays
        
        /// <summary>
        /// Returns array of activities which are found in the specified list.
        /// </summary>
        /// <param name="activities">List of activities.</param>
        /// <returns>Array of object arrays, containing ID and creation date of each activity in the specifed list.</returns>
        private object[] GetActivityArray(List<Activity> activities)
        {
            return activities.ConvertAll<object[]>(x => new object[] { x.EntityID, x.CreatedOn }).ToArray();
        }
        [Obsolete("Use GetActivityArray(List<Activity> activities) overload.", true)]
        private object[] GetActivityArray(List<Activity> act, bool userOnly)
        {
            if (act == null)
            {
                return null;
            }

            // the activities are coming sorted by ID not by creation date
            SortedList<Activity, bool> al = new SortedList<Activity, bool>(new SelraNia.Common.Utilities.ReverseComparer<Activity>());

            foreach (Activity a in act)
            {
                if (!Types.ActivityTypeList.Exclude.Contains(a.ActivityType))
                {
                    al.Add(a, false);
                }
            }

            List<object> resultAl = new List<object>();

            foreach (Activity a in al.Keys)
            {
                if (!userOnly || a.ActivityType == Types.ActivityTypeEnum.User)
                {
                    resultAl.Add(new object[] { a.EntityID, a.CreatedOn });
                }
            }

            return resultAl.ToArray();
        }
        
        #endregion

        /// <summary>
        /// Returns subject of all documents in the docs list.
        /// </summary>
        /// <param name="docs">The Docs whose subjects are being processed.</param>
        /// <returns>List of docs subjects.</returns>
        private string[][] GetDocsSubject(List<Doc> docs)
        {
            if (docs == null)
            {
                return null;
            }

            // ..and based on processed list compose the output string array..
            string[][] ret = new string[docs.Count][];
            int cnt = 0;
            foreach (Doc doc in docs)
            {
                ret[cnt] = new string[1];
                ret[cnt][0] = ExcelHelper.Instance.ReplaceSpecialChars(doc.Subject);
                cnt++;
            }

            return ret;
        }
        
        /// <summary>
        /// Turns each key/value pair into a two-element row. Three pairs produce a 3x2 array, and
        /// an empty list produces a zero-length array, not null.
        /// </summary>
        private T[][] CreateJaggedArray<T>(List<KeyValuePair<T, T>> list)
        {
            if (list == null)
            {
                return null;
            }

            // initialize jagged array
            T[][] result = new T[list.Count][];

            int cnt = 0;
            foreach (KeyValuePair<T, T> item in list)
            {
                result[cnt] = new T[2];
                result[cnt][0] = item.Key;
                result[cnt][1] = item.Value;
                cnt++;
            }
            return result;
        }

        private object[] GetAllowedStatuses(long userID, Doc doc)
        {
            Types.StatusEnum curstat = doc.UserStatus(userID);
            // Non-task docs can only keep their current status. Tasks also list each transition
            // the doc currently allows. The current status always comes first, and a status may
            // appear twice if it is also an allowed transition.
            if (doc.DocType != Types.DocTypeEnum.Task)
            {
                return new object[] { curstat };
            }
            List<object> statusIDs = new List<object>();
            statusIDs.Add(curstat);
            if (doc.CanStart)
            {
                statusIDs.Add(Types.StatusEnum.TaskInProgress);
            }
            if (doc.CanComplete)
            {
                statusIDs.Add(Types.StatusEnum.TaskCompleted);
            }
            if (doc.CanCancel)
            {
                statusIDs.Add(Types.StatusEnum.TaskCancelled);
            }
            if (doc.CanFreeze)
            {
                statusIDs.Add(Types.StatusEnum.TaskFrozen);
            }
            return statusIDs.ToArray();
        }
		#endregion

        #endregion
    }
}
