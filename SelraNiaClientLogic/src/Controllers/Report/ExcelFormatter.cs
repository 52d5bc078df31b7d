/*
 * Builds an Excel report through COM interop from batches of report cells and hands the workbook
 * to the user. Initialize starts a hidden Excel and either reuses a report file from the user's
 * report folder, copies one from the install templates, or adds a new workbook. ProcessBatch then
 * writes rows under a title row; the first row holds the column headers, and reserved columns get
 * extra handling. FinalizeWork stores user and column info on a hidden Info sheet, formats the
 * table and raises BeforeView. It then either shows and saves the workbook and starts the add-in,
 * or quits Excel. Calls must follow that order, because _rowCount, _colCount and the COM fields
 * carry state between them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.IO;
using System.Globalization;
using System.Threading;
using System.ComponentModel;

using Excel = Microsoft.Office.Interop.Excel;
using System.Windows.Forms;

using SelraNia.Client.Common;
using SelraNia.Common;
using SelraNia.Common.Excel;
using SelraNia.Common.ReportService;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.Common.Unmanaged;
using SelraNia.Common.Types;
using SelraNia.Common.Utilities;
using SelraNia.Common.Logging;
using SelraNia.Common.Helpers;

using SelraNia.Shared.Resources.Enums;

using SelraNia.Client.Process.Proxy;
using SelraNia.Shared.Resources;
using System.Windows.Forms.VisualStyles;
using Messages = SelraNia.Shared.Resources.Messages;

namespace SelraNia.Client.Logic.Controllers.Report
{
	/// <summary>
	/// Holds one Excel instance for one report. Nothing resets the row and column counters, so each
	/// instance serves a single Initialize, ProcessBatch and FinalizeWork run, and the COM objects
	/// kept in fields are released in ReleaseUnmanagedResources.
	/// </summary>
	internal class ExcelFormatter : UnmanagedResourceHandler, IReportFormatter
	{
		#region Private members
		#region Constants
		/// <summary>
		/// Longest text written to a cell: FixCellText cuts longer text to this length, and the
		/// activity cell stops adding entries once its text reaches it.
		/// </summary>
		private const int MAX_CELL_TEXT_LENGTH = 2000;
		/// <summary>
		/// Offset from batch rows to sheet rows: row 1 holds the report title, so row 0 of the
		/// first batch (the column headers) lands in sheet row 2, and batch row r goes to sheet row
		/// _rowCount + r + 2.
		/// </summary>
		private const int HEADER_ROW_COUNT = 2;
		/// <summary>
		/// FinalizeWork cuts _docName to this many characters.
		/// </summary>
		private const int EXCEL_MAX_DOCUMENT_NAME_LENGTH = 31;
		/// <summary>
		/// Header width in points used when a header cell has no width; SetHeaderCellText divides
		/// it by the points per character of the column.
		/// </summary>
		private const double DEFAULT_COL_WIDTH = 75;
		private const string DATA_WORKSHEET_NAME = "Data";
		private const string INFO_WORKSHEET_NAME = "Info";
		/// <summary>
		/// Extension used by the old file name pattern, and tried as a suffix when looking for an
		/// existing report.
		/// </summary>
		private const string EXCELL_FILE_EXTESTION = ".xls";
		/// <summary>
		/// Subfolder of the install directory that is searched for a ready-made report file when
		/// the user has none.
		/// </summary>
		private const string INSTALL_REPORT_TEMPLATE_FOLDER = "ReportTemplates";
		/// <summary>
		/// Line separator inside multi-line cells; its length also advances the character offsets
		/// when the activity text is styled.
		/// </summary>
		private const string NEW_LINE = "\n";
       #endregion
		#region Data members
		/// <summary>
		/// Stays Type.Missing unless the settings name a template file; Type.Missing makes
		/// Workbooks.Add create Excel's default workbook.
		/// </summary>
		private Object _ExcelTemplate = Type.Missing;
		/// <summary>
		/// Key/value pairs serialized into cell A1 of the hidden Info sheet. The constructor adds
		/// the user entries, the header row adds the reserved column letters, and FinalizeWork adds
		/// the language.
		/// </summary>
		private ExcelInfo _ExcelInfo = new ExcelInfo();
		private long _userId;
		private SelraNia.Common.ClientDataSets.ReportDataSet _reportDS;
		private string _docName;
		private long _reportId;
		private string _reportFolder;
		private string _targetFilename;
		/// <summary>
		/// Batch rows written so far, the header row included; it shifts each batch below the
		/// previous one and gives the last table row.
		/// </summary>
		private int _rowCount;
		/// <summary>
		/// Columns in the table: taken from the width of the first batch, plus one when a
		/// ReservedInfo header adds the server status column.
		/// </summary>
		private int _colCount;
		/// <summary>
		/// True when the workbook was created rather than opened. New reports get their column
		/// widths set and are saved with SaveAs; opened ones are cleared before the first batch and
		/// saved in place.
		/// </summary>
		private bool _isNewReport;
		/// <summary>
		/// Set to false by CreateNewWorkbook, so FinalizeWork never saves a fallback workbook with
		/// a time-stamped name.
		/// </summary>
		private bool _saveFile;
		private string _filePath;
		/// <summary>
		/// Makes sure the columns of an opened report are cleared only before the first batch, not
		/// before later ones.
		/// </summary>
		private bool _dataCellsCleared;
		/// <summary>
		/// Set when the existing report opened read-only; GetWarningMessage then returns the
		/// locked-file warning.
		/// </summary>
		private bool _existingFileLocked;
		private string _userName;
		private string _userDefaultLanguage;
		private CultureInfo _userDefaultLanguageCulture;
		private bool _rightToLeft;
		#endregion

		// Excel objects:
		private Excel.Application _excelApp;
		/// <summary>
		/// Kept in a field, like the Excel objects below, so ReleaseUnmanagedResources can release
		/// it.
		/// </summary>
		private Excel.Window _activeWindow;

		// Workbooks Worksheet:
		private Excel.Workbooks _mainWorkbooks;
		private Excel.Sheets _mainWorksheets;

		// Workbook objects:
		private Excel._Workbook _mainWorkbook;
		private Excel._Worksheet _mainWorksheet;
		private Excel._Worksheet _infoWorksheet;

		// Worksheet objects:
		private Excel.Range _mainWorksheetRange;
		private Excel.Range _secondWorksheetRange;
		private Excel.Range _reportHeader;
		private Excel.Range _tableHeader;
		private Excel.Range _tableRange;
		private Excel.Range _tableRangeCells;
		private Excel.Range _freezePanes;
		private Excel.Borders _tableBorders;
		private Excel.Border _border1;
		private Excel.Border _border2;
		private Excel.Border _border3;
		private Excel.Border _border4;
		private Excel.Border _border5;
		private Excel.Border _border6;
		private Excel.Border _border7;
		/// <summary>
		/// Cell references are kept as object so they can be passed to get_Range and released
		/// later.
		/// </summary>
		private Object _cell;
		private Object _leftTopCell;
		private Object _rightBottomCell;
		#endregion

		#region Constructors
		/// <summary>
		/// Reads the report name from the first ABReports row and uses "Report" when that name is
		/// null or empty. It then fills the user entries of _ExcelInfo, which already calls the
		/// client proxy.
		/// </summary>
		public ExcelFormatter(long userId, SelraNia.Common.ClientDataSets.ReportDataSet reportDS)
		{
			ExceptionHelper.ThrowIfArgumentNullOrEmpty(reportDS, "reportDS");
			this._userId = userId;
			this._reportDS = reportDS;
			this._docName = this._reportDS.ABReports[0].Name;
			if (string.IsNullOrEmpty(this._docName))
			{
				this._docName = "Report";
			}
			FillExcelInfo();
		}		
		
		/// <summary>
		/// Records who ran the report: the logged-in account, and the user it was run for. That
		/// user's name is looked up only when _userId differs from the logged-in account id;
		/// otherwise both names are the same.
		/// </summary>
		private void FillExcelInfo()
		{
			long currentUserId = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
			string currentUserName = ClientProxy.Instance.DelegateAgentAPI.UserName;
			
			long delegateUserId = this._userId;
			string delegateUserName = currentUserName;
			if (currentUserId != delegateUserId)
			{
				delegateUserName = ClientProxy.Instance.DelegateAgentAPI.GetUserName(delegateUserId);
			}

			this._ExcelInfo.Add("ABDoc", "true");
			this._ExcelInfo.Add("UserID", currentUserId.ToString());
			this._ExcelInfo.Add("UserName", currentUserName.ToString());
			this._ExcelInfo.Add("AsDelegateID", delegateUserId.ToString());
			this._ExcelInfo.Add("AsDelegateName", delegateUserName);
		}
		#endregion

		#region Events
		/// <summary>
		/// Raised for failures that do not stop the report, such as a cell that could not be
		/// written or a formatting step; with no subscriber they are dropped.
		/// </summary>
		public event EventHandler<SelraNia.Client.Common.EventArgs<Exception>> Error;
		/// <summary>
		/// Raised by FinalizeWork before Excel is shown; a handler that sets Cancel makes
		/// FinalizeWork quit Excel instead.
		/// </summary>
		public event System.ComponentModel.CancelEventHandler BeforeView;
		#endregion

		#region Methods
		/// <summary>
		/// Uses the default language of _userId, the user the report is for, not that of the
		/// logged-in account. Its culture picks the localized header and status strings and is put
		/// back on the thread at the end of FinalizeWork; a right-to-left culture makes cells right
		/// aligned.
		/// </summary>
		private void GetClientInfo()
		{
			// Get the parameters to use when saving the information
			this._userName = ClientProxy.Instance.DelegateAgentAPI.UserName;
			this._userDefaultLanguage = ClientProxy.Instance.DelegateAgentAPI.DefaultLanguage(this._userId);
			this._userDefaultLanguageCulture = System.Globalization.CultureInfo.GetCultureInfo(this._userDefaultLanguage);
			this._rightToLeft = this._userDefaultLanguageCulture.TextInfo.IsRightToLeft;
		}
		/// <summary>
		/// Must run before ProcessBatch. Excel is first created under en-US; if that raises a
		/// COMException, the culture from ExcelHelper is tried once more. Any other failure, or a
		/// second failure, is wrapped in ReportFormatterException.
		/// </summary>
		public void Initialize()
		{
			try
			{
				GetClientInfo();
				CultureInfo ci = new CultureInfo("en-US");
				if (ci != null)
				{
					// The culture stays on this thread until FinalizeWork resets it, so the number
					// check in FixCellText uses it while batches run on the same thread.
					Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = ci;
				}
				try
				{
					CreateExcel();
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					ci = ExcelHelper.Instance.Culture;
					Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = ci;
					CreateExcel();
				}
			}
			catch (Exception ex)
			{
				throw new ReportFormatterException("Error while initializing the excel formatter.", ex);
			}
		}		
		
		/// <summary>
		/// Decides which workbook is used: an existing report from the user's folder, a copy from
		/// the install templates (both opened), or a new workbook. A failed rename of an old-named
		/// file, a file that opens read-only, or an open that throws all end in CreateNewWorkbook.
		/// Example: with nothing found and no template copy, the path is the report folder plus
		/// Report_&lt;id&gt;_&lt;n&gt;, and the workbook built from the template is saved there in
		/// FinalizeWork.
		/// </summary>
		private void CreateExcel()
		{
			// Get new Application:	
			this._excelApp = new Excel.ApplicationClass();
			// Excel stays hidden while cells are written; FinalizeWork makes it visible.
			this._excelApp.Visible = false;
			_mainWorkbooks = this._excelApp.Workbooks;
			_reportId = this._reportDS.ABReports[0].ReportID;
			_reportFolder = GetReportFolder();
			_saveFile = true;
			_targetFilename = GetReportFilename();

			string templateStr = ClientProxy.Instance.ABSettings.FilesAndFolders.ExcelTemplateFileName;
			if (!string.IsNullOrEmpty(templateStr))
				_ExcelTemplate = templateStr;
			
			//  - for backward compatiblity we check also for .xls files only
			//    in addition to the new .xlsx file types
			bool renameError;
			// On renameError the returned old-name path is ignored, so _filePath stays null and a
			// fresh workbook is built below.
			string filePath = GetExistingReportPath(_reportFolder, true, out renameError);
			if (!renameError)
			{
				if (filePath != null)
				{
					_filePath = filePath;
				}
				else
				{
					string templatePath;
					if (CopyReportFromInstallDir(out templatePath))
					{
						_filePath = templatePath;
					}
				}
			}

			// Reached when no file was found, no template could be copied, or the rename failed.
			if (_filePath == null)
			{
				_filePath = Path.Combine(_reportFolder, GetReportFilename());
				_isNewReport = true;
			}

			if (_isNewReport)
			{
				// A failed rename goes to CreateNewWorkbook, which gives a time-stamped path and
				// turns saving off, so the old-named file is left alone.
				if (renameError)
				{
					CreateNewWorkbook();
				}
				else
				{
					try
					{
						// If the template cannot be added, the debug log gets the error and
						// Excel's default workbook is used instead.
						_mainWorkbook = _mainWorkbooks.Add(_ExcelTemplate);
					}
					catch (Exception ex)
					{
						Log.ClientLog.Debug("Unable to create Worksheet from template", ex);
						_mainWorkbook = _mainWorkbooks.Add(Type.Missing);	
					}
				}
			}
			else
			{
				try
				{
					// The eleventh argument, true, is Excel's Notify flag; a file that Excel can
					// only open read-only is caught by the ReadOnly check below.
					_mainWorkbook = _mainWorkbooks.Open(_filePath,
						Type.Missing, Type.Missing, Type.Missing, Type.Missing,
						Type.Missing, Type.Missing, Type.Missing, Type.Missing,
						Type.Missing, true, Type.Missing, Type.Missing, Type.Missing, Type.Missing);

					// A read-only workbook cannot be saved back to its file, so it is closed
					// without saving, flagged for the warning message, and replaced by a new,
					// unsaved workbook.
					if (_mainWorkbook.ReadOnly)
					{
						Debug("Failed to open existing excel file. Generating new.");
						_existingFileLocked = true;
						object falseObject = false;
						_mainWorkbook.Close(falseObject, Type.Missing, Type.Missing);

						CreateNewWorkbook();
					}
				}
				catch
				{
					// An open that throws does not set _existingFileLocked, so no warning message
					// is returned in that case.
					Debug("Failed to open existing excel file. Generating new.");
					CreateNewWorkbook();
				}
			}

			// Runs only after _isNewReport is final, because GetWorksheet renames sheets by
			// position only in new workbooks.
			_mainWorksheets = _mainWorkbook.Sheets;
			_mainWorksheet = GetMainWorksheet();
		}

        private Excel._Worksheet GetMainWorksheet()
        {
            // In a new workbook the first sheet is renamed "Data". In an opened one a sheet named
            // "Data" is used if present, otherwise the first sheet.
            return GetWorksheet(DATA_WORKSHEET_NAME, 1);
        }

        private Excel._Worksheet GetInfoWorksheet()
        {
            // The Info sheet is never taken by position in an opened report, so a report without
            // one gets it added after the last sheet returned by the application's Sheets.
            Excel._Worksheet result = GetWorksheet(INFO_WORKSHEET_NAME, 2);

            if (result == null)
            {
                Excel.Sheets sheets = this._excelApp.Sheets;
                result = (Excel._Worksheet)_mainWorksheets.Add(Type.Missing, sheets[sheets.Count], Type.Missing, Type.Missing);
                result.Name = INFO_WORKSHEET_NAME;
            }

            return result;
        }

        /// <summary>
        /// Example: a new workbook with three sheets gives sheet 1 as Data and sheet 2 as Info. A
        /// new workbook with one sheet returns null for Info, since position 2 does not exist and
        /// no sheet has that name.
        /// </summary>
        private Excel._Worksheet GetWorksheet(string worksheetName, int defaultWorksheetIndex)
        {
            Excel._Worksheet result;

            // In a new workbook that has a sheet at that position, it is taken and renamed.
            // Otherwise the sheet is searched by name and falls back to the position, except for
            // Info, which is then added at the end.
            if (_isNewReport && _mainWorksheets.Count >= defaultWorksheetIndex)
            {
                result = (Excel._Worksheet)_mainWorksheets[defaultWorksheetIndex];
                result.Name = worksheetName;
            }
            else
            {
                result = FindWorksheet(worksheetName);

                if(result == null && 
                    _mainWorksheets.Count >= defaultWorksheetIndex &&
                    worksheetName != INFO_WORKSHEET_NAME) // Don't make the info worksheet the default one
                {
                    result = (Excel._Worksheet)_mainWorksheets[defaultWorksheetIndex];
                }
            }
            return result;
        }
        /// <summary>
        /// Compares names exactly and case-sensitively with string ==, returning the first match or
        /// null.
        /// </summary>
        private Excel._Worksheet FindWorksheet(string name)
        {
            Excel._Worksheet result = null;

            foreach (Excel._Worksheet item in _mainWorksheets)
            {
                if (item.Name == name)
                {
                    result = item;
                    break;
                }
            }

            return result;
        }
        /// <summary>
        /// Used when the columns of an opened Data sheet cannot be cleared. Sheet names must be
        /// unique, so the old sheet is renamed out of the way and the new sheet is inserted before
        /// the first sheet. Example: with "Data" and "Data - Old" present, the old sheet becomes
        /// "Data - Old 1".
        /// </summary>
        private Excel._Worksheet CreateNewWorksheet(string worksheetName)
        {
            // Rename an existing worksheet with the given name
            Excel._Worksheet worksheet = FindWorksheet(worksheetName);
            if(worksheet != null)
            {
                // Tries "<name> - Old", then "<name> - Old 1" and so on up to "<name> - Old 99",
                // taking the first free name.
                for(int i = 0 ; i < 100; i++)
                {
                    string suffix = string.Empty;
                    if (i > 0)
                    {
                        suffix = " " + i;
                    }
                    string newName = worksheetName + " - Old" + suffix;
                    if (FindWorksheet(newName) == null)
                    {
                        worksheet.Name = newName;
                        break;
                    }
                }
            }

            // Add a new worksheet:
            Excel._Worksheet newWorksheet = (Excel._Worksheet)_mainWorksheets.Add(_mainWorksheets[1], Type.Missing, Type.Missing, Excel.XlSheetType.xlWorksheet);
            newWorksheet.Name = worksheetName;

            return newWorksheet;
        }
		
		/// <summary>
		/// Called once after the last batch. With cancelled false, the Info sheet is written, the
		/// table formatted and BeforeView raised. If nobody cancels, Excel is shown, the main sheet
		/// activated, the workbook saved and the add-in started; a cancel at either point makes
		/// Excel quit without prompts. Exceptions not handled inside are wrapped in
		/// ReportFormatterException.
		/// </summary>
		public void FinalizeWork(bool cancelled)
		{
			try
			{
				if (!cancelled)
				{
					// create information worksheet
					try
					{
						// Added here rather than in the constructor because GetClientInfo, which
						// reads the language, only runs in Initialize.
						_ExcelInfo.Add("Language", this._userDefaultLanguage);

						_infoWorksheet = GetInfoWorksheet();
						// FinalizeWork protects the Info sheet with an empty password, so an
						// opened report's Info sheet is unprotected the same way before A1 is
						// overwritten.
						_infoWorksheet.Unprotect("");
						_secondWorksheetRange = _infoWorksheet.Cells;
							_secondWorksheetRange[1, 1] = _ExcelInfo.Serialize();
						// Protects the sheet again with the empty password and every following
						// option set to true, then hides it.
						_infoWorksheet.Protect("", 
							true, true, true, true, true, true, true, true, true, true, true, true, true, true, true);
						_infoWorksheet.Visible = Excel.XlSheetVisibility.xlSheetHidden;
					}
					catch (Exception ex)
					{
						// Info sheet failures are only logged; the report itself still goes on.
						Log.ClientLog.Debug("Unable to populate user info in 2nd worksheet", ex);
					}

					SetExcelAppProperties(); // prepare default report properties

					// Call back to the report controller. This allows for another
					// call to FinalizeWork with the 'Cancelled' property on the 
					// event args set to 'true'.
					CancelEventArgs cancelEventArgs = new CancelEventArgs(false);
					this.OnBeforeView(cancelEventArgs);
					cancelled = cancelEventArgs.Cancel;
				}
				if (!cancelled)
				{
					// Excel becomes visible only here, after all writing and formatting is done.
					this._excelApp.Visible = true;
					this._excelApp.ActiveWindow.Activate();

					if (this._docName.Length > EXCEL_MAX_DOCUMENT_NAME_LENGTH)
					{
						this._docName = this._docName.Substring(0, EXCEL_MAX_DOCUMENT_NAME_LENGTH);
					}

					// Activation is retried once under en-US when it raises a COMException; a
					// second failure reaches the outer catch.
					try
					{
						this._mainWorksheet.Activate();
					}
					catch(System.Runtime.InteropServices.COMException)
					{
						CultureInfo ci = new CultureInfo("en-US");
						Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = ci;
						this._mainWorksheet.Activate();
					}
					// New reports are saved to _filePath with SaveAs unless CreateNewWorkbook
					// turned _saveFile off; opened reports are saved in place.
					if (this._isNewReport == true)
					{
						if (this._saveFile)
						{
							this._mainWorkbook.SaveAs(this._filePath, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Excel.XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                        }
					}
					else
					{
						this._mainWorkbook.Save();
					}					

					// Refreshes the workbook's data connections and pivot tables after saving.
					this._mainWorkbook.RefreshAll();

					// Puts the thread back on the report user's culture, replacing the en-US or
					// Excel culture set in Initialize.
					Thread.CurrentThread.CurrentCulture = this._userDefaultLanguageCulture;
					Thread.CurrentThread.CurrentUICulture = this._userDefaultLanguageCulture;

					LoadABExcelAddin();
				}
				else
				{
					// Alerts are turned off so that Quit does not ask to save the unsaved
					// workbook.
					this._excelApp.DisplayAlerts = false;
					this._excelApp.Quit();
				}
			}
			catch (Exception ex)
			{
				throw new ReportFormatterException("Error while finalizing the excel formatter.", ex);
			}
		}		
			
		/// <summary>
		/// Finds the COM add-in by its ProgID and calls IsStarted and InitAB on its object by late
		/// binding, so no compile-time reference to the add-in is needed. InitAB runs only when
		/// IsStarted returns false. A null Object is logged and skipped, while any exception here
		/// goes up to the catch in FinalizeWork.
		/// </summary>
		private void LoadABExcelAddin()
		{
            const string addInProgId = "SelraNia.Office.Excel";
			Object progId = addInProgId;
			object addInObject = this._excelApp.COMAddIns.Item(ref progId).Object;
			if (addInObject == null)
			{
				Log.ClientLog.Error("Addin 'Object' property is null. Expecting instance of type IAddInUtilities.");
				return;
			}
			Type addInType = addInObject.GetType();
			bool isAddInStarted = (bool)addInType.InvokeMember("IsStarted", BindingFlags.InvokeMethod, null, addInObject, null);
			if (!isAddInStarted)
			{
				addInType.InvokeMember("InitAB", BindingFlags.InvokeMethod, null, addInObject, null);
			}
		}

		/// <summary>
		/// Writes one batch of rows. Example: a first batch of 10 rows puts row 0 (the headers) in
		/// sheet row 2 and row 9 in sheet row 11; _rowCount becomes 10, so the next batch starts at
		/// sheet row 12. Every row is read with the width of cells[0].
		/// </summary>
		public void ProcessBatch(ReportCell[][] cells)
		{
			// cells parameter is array of Rows, not array of columns!
			try
			{
				// The column count comes from the first batch and must be set before
				// ClearDataCells, which clears that many columns; an empty first batch fails here
				// and the error is wrapped.
				if (_colCount == 0)
				{
					_colCount = cells[0].Length;
				}

				// An opened report still holds the old rows, so its columns are cleared once,
				// before any new text is written.
				if (!_isNewReport && !_dataCellsCleared)
				{
					ClearDataCells();
					_dataCellsCleared = true;
				}

				for (int r = 0; r <= cells.Length - 1; r++)
				{
					for (int c = 0; c <= cells[0].Length - 1; c++)
					{
						// Same position that SetCelltext computes; both must stay in step so the
						// link lands on the cell that was just written.
						int xlsr = _rowCount + r + HEADER_ROW_COUNT;
						int xlsc = c + 1;

						try
						{
							SetCelltext(cells, r, c);
						}
						catch (System.Exception ex)
						{
							// A cell that cannot be written is reported through Error, and the
							// rest of the batch goes on.
							OnError(ex);
							continue; // dont add hyperlink if we couldn't add text
						}

						if (cells[r][c].HasLink)
						{
                            Excel.Range range = null;
                            try
                            {
                                // The range is released in finally even when adding the link
                                // fails; that failure is not caught here and aborts the whole
                                // batch.
                                range = (Excel.Range)this._mainWorksheet.Cells[(object)(xlsr), (object)(xlsc)];

                                // Check if DisplayValue is not empty then add link
                                if ((!String.IsNullOrEmpty(cells[r][c].DisplayValue)))
                                {
                                    // Delete all old hyperlinks
                                    // This must be done before setting a new link, otherwise,
                                    // there will be a cross cell problem with legacy data
                                    range.Hyperlinks.Delete();
                                    
                                    range.Hyperlinks.Add(range, cells[r][c].Link, Type.Missing, Type.Missing, Type.Missing);
                                }
                                
                                // Change to black and remove underline
                                if (cells[r][c].Name.Equals("ReportDescription"))
                                {
                                    range.Font.Underline = false;
                                    range.Font.Color = 0;
                                }
                            }
                            finally 
                            {
                                ReleaseCOM(range);
                            }   
						}
					}
				}

				// Counted after the whole batch so the next batch continues below it.
				_rowCount = _rowCount + cells.Length;
			}
			catch (Exception ex)
			{
				throw new ReportFormatterException("Error while the excel formatter was processing data.", ex);
			}
		}		
		
		/// <summary>
		/// Returns the locked-file warning only when an existing report opened read-only; otherwise
		/// returns null.
		/// </summary>
		public string GetWarningMessage()
		{
			if(_existingFileLocked)
			{
				return Messages.Errors.WarningExistingExcelFileLocked;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// This method sets the contents of a single excel sheet cell.
		/// </summary>
		/// <param name="cells"></param>
		/// <param name="row"></param>
		/// <param name="col"></param>
		private void SetCelltext(ReportCell[][] cells, int row, int col)
		{
            // Routes one cell by its sheet row. Sheet row 2 is the header row, where reserved
            // columns get their labels and widths. In later rows, reserved cells go to the info,
            // response or status writers, and the activity and user status names get their own
            // layout. Header cells are changed in place in the caller's array.
            ReportCell cell = null;

            try
            {
                int xlsRow = _rowCount + row + HEADER_ROW_COUNT;
                int xlsCol = col + 1;
                cell = cells[row][col];

                // Only row 0 of the first batch maps to sheet row 2, so header handling runs once
                // per report.
                if (xlsRow == HEADER_ROW_COUNT)
                {
                    if (cell.Reserved)
                    {
                        // These three reserved columns are turned into normal headers by clearing
                        // Reserved, so SetHeaderCellText below writes them; other reserved cells
                        // keep the flag and get no header text.
                        if (cell.Name == "ReservedInfo" || cell.Name == "ReservedStatus" || cell.Name == "ReservedResponse")
                        {
                            cell.Reserved = false;
                            cell.DisplayValue = cell.Name;
                            cell.Width = 150;

                            // fill header info:
                            if (!_ExcelInfo.ContainsKey(cell.Name + "Column"))
                            {
                                // GetColumnName takes a zero-based index, hence xlsCol - 1; the
                                // first letter stored for each name is kept.
                                _ExcelInfo.Set(cell.Name + "Column", GetColumnName(xlsCol - 1));
                            }

                            if (cell.Name == "ReservedInfo")
                            {
                                cell.Width = 250;

                                // Create Serverstatus 
                                ReportCell reportCell = new ReportCell();
                                // The info column adds a server status header one past the last
                                // batch column. Example: with 5 columns the header goes to column
                                // 6, and GetColumnName(5) stores "F" as its letter.
                                reportCell.DisplayValue = ExcelStrings.ResourceManager.GetString("StatusUpdateServer", this._userDefaultLanguageCulture);
                                reportCell.Width = 350;
                                this.SetHeaderCellText(reportCell, xlsRow, cells[0].Length + 1);
                                _ExcelInfo.Set("ReservedSyncStatusColumn", GetColumnName(cells[0].Length));
                                
                                // Extend this._colCount by one extra col to take ServerStatus Column 
                                // into account when setting FilterMode
                                this._colCount++;
                            }
                            else if (cell.Name == "ReservedStatus")
                            {
                                cell.Width = 70;
                                cell.DisplayValue = ExcelStrings.ResourceManager.GetString("UpdateStatus", this._userDefaultLanguageCulture);
                            }

                        }

                        // Still inside the reserved branch after Reserved was cleared above, so
                        // the response header gets its localized label.
                        if (cell.Name == "ReservedResponse")
                        {
                            cell.DisplayValue = ExcelStrings.ResourceManager.GetString("UpdateComment", this._userDefaultLanguageCulture);                           
                        }
                    }

                    // Reserved cells that were not turned into normal headers above are skipped by
                    // SetHeaderCellText.
                    SetHeaderCellText(cell, xlsRow, xlsCol);
                }
                else if (cell.Reserved)
                {
                    // The info cell holds a serialized ExcelInfo with the document id, type,
                    // timestamp and status, kept in a hidden column.
                    if (cell.Name == "ReservedInfo")
                    {
                        ExcelInfo info = new ExcelInfo();
                        info.Add("ID", cell.GetDocID().ToString());
                        info.Add("DocType", cell.GetDocType().ToString());
                        info.Add("Timestamp", cell.GetTimestamp().ToString());
                        int status = 0;
                        // The status comes from the first raw value of the next column. Text that
                        // does not parse as an int gives 0, and a missing next column makes this
                        // cell fail.
                        if (!int.TryParse(cells[row][col + 1].RawValues[0].ToString(), out status))
                        {
                            status = 0;
                        }
                        info.Add("Status", status.ToString());
                        cell.DisplayValue = info.Serialize();

                        // Temporally show the Info column while it's being updated
                        Excel.Range range = (Excel.Range)this._mainWorksheet.Cells[(object)xlsRow, (object)xlsCol];
                        // The column is hidden again after writing, and ClearDataCells unhides it
                        // when an opened report is reused.
                        range.EntireColumn.Hidden = false;
                        SetReservedFieldCellText(cell, xlsRow, xlsCol);
                        range.EntireColumn.Hidden = true;

                        // Setting a message into ServerStatus column
                        ReportCell messageCell = new ReportCell();
                        // Writes an empty message into the server status column of each data row.
                        // This overwrites any text left there, since ClearDataCells does not reach
                        // that column.
                        messageCell.DisplayValue = "";
                        messageCell.Width = 350;
                        this.SetCommonFieldCellText(messageCell, xlsRow, cells[0].Length + 1);

                    }
                    else if (cell.Name == "ReservedResponse")
                    {
                        // Clearing Reserved makes the response cell an ordinary text cell.
                        cell.Reserved = false;
                        SetCommonFieldCellText(cell, xlsRow, xlsCol);
                    }
                    else if (cell.Name == "ReservedStatus")
                    {
                        SetStatusFieldCellText(cell, xlsRow, xlsCol);
                    }
                }
                else if (cell.Name == "ReportUserActivities" || cell.Name == "ReportActivities")
                {
                    SetActivityCellText(cell, xlsRow, xlsCol);
                }
                else if (cell.Name == "ReportUserStatus")
                {
                    SetUserStatusCellText(cell, xlsRow, xlsCol);
                }
                else
                {
                    this.SetCommonFieldCellText(cell, xlsRow, xlsCol);
                }
            }
            catch (System.Exception ex)
            {
                // The rethrown message carries the row, the column and at most 100 characters of
                // the text.
                string displayValue = cell.DisplayValue;
                if (displayValue == null)
                {
                    displayValue = "[NULL]";
                }
                else if (displayValue.Length > 100)
                {
                    displayValue = displayValue.Substring(0, 100);
                }
                throw new ReportFormatterException("Failed to set text for row " + row 
                    + " column " + col 
                    + ". text: " + displayValue, ex);
            }
		}

        /// <summary>
        /// Turns a zero-based column index into Excel letters, for one or two letters only.
        /// Examples: 0 gives "A" and 25 gives "Z". For 26, 26 / 26 - 1 = 0 gives "A" and 26 % 26 =
        /// 0 gives "A", so "AA"; 52 gives "BA" and 701 gives "ZZ". An index of 702 or more runs
        /// past the alphabet and throws.
        /// </summary>
        private string GetColumnName(int index)
        {
            string result = "";

            const string colStr = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            if (index >= colStr.Length)
            {
                result += colStr[index / colStr.Length - 1].ToString();
            }
            result += colStr[index % colStr.Length].ToString();

            return result;
        }

        /// <summary>
        /// Builds an in-cell dropdown from the cell's raw values. Each value is cast to StatusEnum
        /// and shown as the part before the first '/' of its localized name in the current culture.
        /// Example: statuses named "Open" and "Closed/Done" give the list "Open,Closed", and the
        /// cell starts with "Open".
        /// </summary>
        private void SetStatusFieldCellText(ReportCell cell, int rIdx, int cIdx)
        {
            List<SelraNia.Common.Types.StatusEnum> Statuses = new List<SelraNia.Common.Types.StatusEnum>();
            Array.ForEach(cell.RawValues, delegate(object e) { Statuses.Add((SelraNia.Common.Types.StatusEnum)e); } );

            Excel.Range rng = (Excel.Range)this._mainWorksheet.Cells[rIdx, cIdx];
            string values = "";
            string separator = "";
            foreach (SelraNia.Common.Types.StatusEnum so in Statuses)
            {
                // issue with values valuelist in excel: simple values
                //Select most simple value possible for excel dropdown value list
                string[] sa = SelraNia.Shared.Resources.Enums.StatusEnum.ResourceManager.GetString(so.ToString(), ClientProxy.Instance.DelegateAgentAPI.GetCurrentCulture).Split('/');
                values = values + separator + sa[0];
                separator = ",";
            }

            // Any earlier rule on the cell is removed first, since a range holds only one
            // validation.
            rng.Validation.Delete();

            //Replace / with a \ to properly display multiple choices in the valueList
            values = values.Replace("/", "\\");

            // The stop style rejects typed values that are not in the list.
            rng.Validation.Add(Excel.XlDVType.xlValidateList,
                Excel.XlDVAlertStyle.xlValidAlertStop,
                Excel.XlFormatConditionOperator.xlBetween,
                values, Type.Missing);
            rng.Validation.InCellDropdown = true;
            rng.Validation.ShowError = true;
            rng.Validation.ShowInput = true;
            rng.Validation.IgnoreBlank = true;

            // Set the default value of the drop down cell
            string[] FirstValue = values.Split(',');
            if (FirstValue.Length != 0)
            {
                // To fix the default value problem
                rng.set_Value(Excel.XlRangeValueDataType.xlRangeValueDefault, FirstValue[0]);
            }
        }
		
		/// <summary>
		/// Writes a header cell and sizes its column only for new reports, so an opened report
		/// keeps its existing widths. Widths are given in points and turned into characters using
		/// the column's current points per character. Example: 48 points over 8.43 characters gives
		/// 5.69, cast to 5, so a width of 150 becomes a ColumnWidth of 30.
		/// </summary>
		private void SetHeaderCellText(ReportCell cell, int rIdx, int cIdx)
		{
			if (!cell.Reserved)
			{
				Excel.Range range = null;
				Excel.Range range2 = null;
				Excel.Range columns1 = null;
                try
                {
			        this._mainWorksheet.Cells[rIdx, cIdx] = FixCellText(cell.DisplayValue);

			        range = this._mainWorksheet.Cells;
			        range2 = (Excel.Range)range.Item[rIdx, cIdx];
			        columns1 = range2.Columns;

			        double widthInPoints = (double)columns1.Width;
			        double widthInCharacters = (double)columns1.ColumnWidth;
			        double pointsPerCharInCI = widthInPoints / widthInCharacters;
			        if (this._rightToLeft)
			        {
				        range2.HorizontalAlignment = Excel.Constants.xlRight;
				        range2.ReadingOrder = (int)Excel.Constants.xlRTL;
			        }


			        // dynamically set only for first asked report
			        if (_isNewReport)
			        {
				        columns1.ColumnWidth = (object)((cell.Width == 0 ? DEFAULT_COL_WIDTH : cell.Width) / (int)pointsPerCharInCI);
			        }
                }
                finally
                {
                    // The three ranges are released even when writing the header fails.
                    UnmanagedResourceHandler.FinalReleaseComObj(range);
                    UnmanagedResourceHandler.FinalReleaseComObj(range2);
                    UnmanagedResourceHandler.FinalReleaseComObj(columns1);
                }
			}
		}

        /// <summary>
        /// Writes each activity as a date line followed by a text line and styles the dates bold
        /// italic. Entries with an empty date string are left out, and HTML in the text is turned
        /// into plain text. Appending stops once the text reaches MAX_CELL_TEXT_LENGTH, checked
        /// before each entry, and FixCellText then cuts anything longer.
        /// </summary>
        private void SetActivityCellText(ReportCell cell, int rIdx, int cIdx)
        {
			int index = 0;
			StringBuilder cellText = new StringBuilder();
			
		    List<KeyValuePair<int, int>> indexesAndLengths = new List<KeyValuePair<int, int>>();
			for (int v = 0 ; v < cell.Values.GetUpperBound(0) + 1 && cellText.Length < MAX_CELL_TEXT_LENGTH ; v++)
			{
				string dateString = GetDateString(cell, v);
				if(!string.IsNullOrEmpty(dateString))
				{
					string display = cell.Values[v][1];
					display = HtmlTool.ConvertToText(display, HtmlTool.Method.Regex);
					cellText.Append(dateString + NEW_LINE + display + NEW_LINE);
				    // The length of each written date and text is kept so the styling loop can
				    // find them inside the cell.
				    indexesAndLengths.Add(new KeyValuePair<int, int>(dateString.Length, display.Length));
				}		
			}
			
			// Set the full text of the cell:
			this._mainWorksheet.Cells[rIdx, cIdx] = FixCellText(cellText.ToString());
			if (this._rightToLeft)
			{
				Excel.Range range = (Excel.Range)this._mainWorksheet.Cells[rIdx, cIdx];
				range.HorizontalAlignment = Excel.Constants.xlRight;
				range.ReadingOrder = (int)Excel.Constants.xlRTL;
			}
			
			// The activities should be formatted, so they are readable.
			// This is done by giving the dates a different style
			// than the rest of the text in the cell
			for(int i = 0 ; i < cell.Values.GetUpperBound(0) + 1 && index < MAX_CELL_TEXT_LENGTH ; i++)
			{
			    Excel.Range range = null;
			    try
			    {
			        range = (Excel.Range)this._mainWorksheet.Cells[rIdx, cIdx];
			        // Walks the recorded lengths. Example: for a date of 10 and a text of 5
			        // characters, the date run is 11 characters from index and index moves to 11;
			        // the text run is 6 characters and index moves to 17.
			        int dateLength = indexesAndLengths[i].Key;
			        int displayLength = indexesAndLengths[i].Value;
			        range.Characters[index, dateLength + 1].Font.Italic = true;
			        range.Characters[index, dateLength + 1].Font.Bold = true;
			        index = index + dateLength + NEW_LINE.Length;
			        range.Characters[index, displayLength + 1].Font.Bold = false;
			        range.Characters[index, displayLength + 1].Font.Italic = false;
			        index = index + displayLength + NEW_LINE.Length;
			    }
			    finally
			    {
			        ReleaseCOM(range);
			    }

			    
			}
        }

        /// <summary>
        /// Writes one "first-second" line per value, built from the first two columns of each
        /// value, and stops once the text reaches 1000 characters; right-to-left users get right
        /// alignment.
        /// </summary>
        private void SetUserStatusCellText(ReportCell cell, int rIdx, int cIdx)
        {
            StringBuilder cellText = new StringBuilder();

            for (int v = 0 ; v < cell.Values.GetUpperBound(0) + 1 && cellText.Length < 1000 ; v++)
            {
                string col1 = cell.Values[v][0];
                string col2 = cell.Values[v][1];
                cellText.Append(col1 + "-" + col2 + NEW_LINE);
            }
            this._mainWorksheet.Cells[rIdx, cIdx] = FixCellText(cellText.ToString());
			if (this._rightToLeft)
			{
				Excel.Range range = (Excel.Range)this._mainWorksheet.Cells[rIdx, cIdx];
				range.HorizontalAlignment = Excel.Constants.xlRight;
				range.ReadingOrder = (int)Excel.Constants.xlRTL;
			}
        }
				
		/// <summary>
		/// A null cell empties the sheet cell, while a null DisplayValue leaves it as it is. The
		/// text wraps and shrinks to fit its column.
		/// </summary>
		private void SetReservedFieldCellText(ReportCell cell, int rIdx, int cIdx)
		{
			if (cell == null)
			{
				((Excel.Range)this._mainWorksheet.Cells[rIdx, cIdx]).set_Value(Excel.XlRangeValueDataType.xlRangeValueDefault, "");
				return;
			}
			if (cell.DisplayValue != null)
			{
				Excel.Range range = (Excel.Range)this._mainWorksheet.Cells[rIdx, cIdx];
				range.WrapText = true;
				range.ShrinkToFit = true;
				range.set_Value(Excel.XlRangeValueDataType.xlRangeValueDefault, FixCellText(cell.DisplayValue));
				if (this._rightToLeft)
				{
					range.HorizontalAlignment = Excel.Constants.xlRight;
					range.ReadingOrder = (int)Excel.Constants.xlRTL;
				}

			}
		}
		
		/// <summary>
		/// Date cells are written as date strings and other cells as their display text; null
		/// display text leaves the sheet cell as it is.
		/// </summary>
		private void SetCommonFieldCellText(ReportCell cell, int rIdx, int cIdx)
		{
			if (cell == null)
			{
				this._mainWorksheet.Cells[rIdx, cIdx] = "";
				return;
			}
            if (GetCellDataType(cell) == CellDataType.Date)
            {
                this._mainWorksheet.Cells[rIdx, cIdx] = FixCellText(GetDateString(cell, 0));
                if (cell.Name.Equals("ReportDueDate"))
                {
                    Excel.Range range = null;
                    try 
                    {
                        range = (Excel.Range)this._mainWorksheet.Cells[rIdx, cIdx];
                        // Set due date color to red if the due date is overdue,
                        // otherwise, color it to black
                        if (cell.DataKind == CellDataKind.Overdue)
                        {
                            // Colour index 3 is red and 1 is black in Excel's default palette.
                            // Black is set explicitly because ClearContents keeps the formatting
                            // of an opened report.
                            range.Font.ColorIndex = 3;
                        }
                        else
                        {
                            range.Font.ColorIndex = 1;
                        }
                    }
                    finally
                    {
                        ReleaseCOM(range);
                    }
                }
            }
            else
            {
				if (cell.DisplayValue != null)
				{
					this._mainWorksheet.Cells[rIdx, cIdx] = FixCellText(cell.DisplayValue);
					if (this._rightToLeft)
					{
						Excel.Range range = (Excel.Range)this._mainWorksheet.Cells[rIdx, cIdx];
						range.HorizontalAlignment = Excel.Constants.xlRight;
						range.ReadingOrder = (int)Excel.Constants.xlRTL;
					}

				}
            }
		}

        /// <summary>
        /// Gets the real type of the raw value of a report cell
        /// </summary>
        /// <param name="cell">cell</param>
        /// <returns>raw value type</returns>
        /// <remarks>
		/// This method is introduced to solve a problem with dates: Within the database,
		/// a date without a specific time value is stored in datetime columns. Thus,
		/// the time is set to 0:00:00. As long as the pc on which the evaluation is done
		/// is in the right timezone, this is not a problem. However, when evaluation is
		/// done for another timezone, new dates may be shown in the evaluation, falsely
		/// stating the time is not 0:00:00. Storing them in DateTime schema columns
		/// but retrieving them allowing NULL values via the SQL Server client solves this
		/// problem. 
		/// 
		/// However, the DataType has to be set back to DateTime as excel uses this information
		/// to format the cell values - otherwise it may display ####### (for some
		/// regions/configurations) or other string values.
        /// </remarks>
		CellDataType GetCellDataType(ReportCell cell)
		{
			// Example: a Text cell whose first raw value is an object array starting with a
			// DateTime after DateTime.MinValue is treated as Date. A DateTime.MinValue first
			// value, or one that is not a DateTime, keeps the cell Text.
			if((cell.DataType == CellDataType.Text) && (cell.RawValues != null) && (cell.RawValues.Length >= 1))
			{
				object[] rawValues = cell.RawValues[0] as object[];
				if((rawValues != null) && (rawValues.Length >= 1) && (rawValues[0] != null))
				{
					// In this case, we have a field that was originally a
					// date cell - either using a schema column of a different type
					// such as SQL_VARIANT, or an expression containing a date.
					try
					{
						if((DateTime)rawValues[0] > DateTime.MinValue)
							return CellDataType.Date;
					}
					catch(InvalidCastException)
					{
						// Yet another kind of situation in contrast to the previous
						// one: An empty report cell contains one object with its
						// value set to [null] which cannot be casted to DateTime.
						// This situation is okay - the original column should just
						// be left of Text type.
					}
				}
			}
			return cell.DataType;
		}

		/// <summary>
		/// Puts an apostrophe before text starting with '=', '@', a non-numeric '+' or '-', or an apostrophe, so Excel stores it as
		/// text instead of reading a formula or eating the leading quote. Text longer than 2000
		/// characters is cut to 1997 plus "...".
		/// </summary>
		private string FixCellText(string text)
		{
			// Example: "-5" parses as a number in the current culture and stays as it is, "-abc"
			// becomes "'-abc", and "'x" becomes "''x". The apostrophe is added before the length
			// check, so it counts toward the 2000 characters; 2500 characters become 1997 plus
			// "...".
			if (text == null)
			{
				return null;
			}
			double number;
			if (text.StartsWith("=") || text.StartsWith("@") ||
				((text.StartsWith("+") || text.StartsWith("-")) && !double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out number)))
			{
				text = "'" + text;
			}
			else if (text.StartsWith("'"))
			{
				text = "'" + text;
			}
			if (text.Length > MAX_CELL_TEXT_LENGTH)
			{
				text = text.Substring(0, MAX_CELL_TEXT_LENGTH - 3) + "...";
			}
			return text;
		}

		/// <summary>
		/// This method deletes all regular cells in an existing report.
		/// </summary>
		private void ClearDataCells()
		{
			// Clears whole columns 1 to _colCount, title and header included: their contents, list
			// validations and the hidden state of the info column. Formatting is left in place. If
			// clearing fails, the Data sheet is replaced by a new one from CreateNewWorksheet.
			try
			{
				// Must unfreeze panes before clearing excel fields..
				this._excelApp.ActiveWindow.FreezePanes = false;
				this._mainWorksheet.AutoFilterMode = false;
				object lt = null;
				object rb = null;
				Excel.Range range = null;

				try
				{
					lt = this._mainWorksheet.Cells[1, 1];
					rb = this._mainWorksheet.Cells[1, this._colCount];
					range = this._mainWorksheet.get_Range(lt, rb);
					// EntireColumn widens the row-1 range to every row of those columns.
					range = range.EntireColumn;

					try
					{
						range.ClearContents();
						range.Validation.Delete();
						range.Hidden = false;
					}
					catch (Exception)
					{
						this._mainWorksheet = CreateNewWorksheet(DATA_WORKSHEET_NAME);
					}
				}
				finally
				{
					ReleaseCOM(lt);
					ReleaseCOM(rb);
					ReleaseCOM(range);
				}
			}
			catch (Exception ex)
			{
				throw new ReportFormatterException("Error while trying to clear the contents of the excel sheet.", ex);
			}
		}		
		
		/// <summary>
		/// Formats the finished table, and does nothing when no batch set _colCount. Example: a
		/// header and 9 data rows give _rowCount 10 and lastrow 11, so the table spans rows 2 to 11
		/// and columns 1 to _colCount, the server status column included. Failures go to the Error
		/// event instead of being thrown.
		/// </summary>
		private void SetExcelAppProperties()
		{
			try
			{
				if (this._colCount == 0)
					return;

				// Rename and Table Formatting:
				//------------------------------

				// get table size
				int lastrow = _rowCount + HEADER_ROW_COUNT - 1;
				int lastcol = _colCount;

                // Get references to all excel objects
                this._mainWorksheetRange = this._mainWorksheet.Cells;
                this._cell = this._mainWorksheet.Cells[1, 1];
                this._reportHeader = this._mainWorksheet.get_Range(_cell, _cell);
                // The title goes into A1, and the header row 2 gets bold text on colour index 15.
                this._reportHeader.Cells[1, 1] = this._docName;
                this._reportHeader.Font.Bold = true;
                this._tableHeader = this._mainWorksheet.get_Range(this._mainWorksheetRange[2, 1], this._mainWorksheetRange[2, lastcol]);
                this._tableHeader.Font.Bold = true;
                this._tableHeader.Interior.ColorIndex = 15;
                this._leftTopCell = this._mainWorksheetRange[2, 1];
                this._rightBottomCell = this._mainWorksheetRange[lastrow, lastcol];
                this._mainWorksheet.Select(true);
                this._tableRange = this._mainWorksheet.get_Range(_leftTopCell, _rightBottomCell);
                this._tableRange.VerticalAlignment = Excel.Constants.xlTop;
                try
                {
                    // Selects all the cells in table range and 
                    // remove the "off screen" (+ cursor) in the excel table
                    this._tableRange.Cells.Select();
                    this._tableRange.Cells.Activate();
                    // AutoFilter on field 1 with no criteria and visible dropdowns only adds
                    // filter arrows to the header row; a failure here is reported and formatting
                    // goes on.
                    this._tableRange.Rows.AutoFilter(1, Type.Missing, Excel.XlAutoFilterOperator.xlAnd, Type.Missing, true);
                }
                catch (Exception ex)
                {
                    OnError(ex);
                }
				this._tableRange.WrapText = true;
				
				
				// Other Stuff
				//------------
				this._activeWindow = this._excelApp.ActiveWindow;
				this._activeWindow.DisplayGridlines = false;
				if (this._rightToLeft)
				{
					this._activeWindow.DisplayRightToLeft = true;
				}
				this._activeWindow.FreezePanes = false;

				// Freezing at A3 keeps the title and header rows in view while scrolling.
				this._freezePanes = (Excel.Range)this._mainWorksheetRange[3, 1];

				this._freezePanes.Select();
				this._activeWindow.FreezePanes = true;
				
				// Get range again after changed windows
				this._tableRange = this._mainWorksheet.get_Range(_leftTopCell, _rightBottomCell);
				this._tableRangeCells = this._tableRange.Cells;
				this._tableRangeCells.Activate();
				this._tableBorders = this._tableRangeCells.Borders;
				try
				{
					this._border1 = this._tableBorders[Excel.XlBordersIndex.xlDiagonalDown];
					this._border1.LineStyle = Excel.Constants.xlNone;
					this._border2 = this._tableBorders[Excel.XlBordersIndex.xlEdgeLeft]; // excel 2000: xlEdgeLeft
					this._border2.LineStyle = Excel.XlLineStyle.xlContinuous;
					this._border2.Weight = Excel.XlBorderWeight.xlThin;
					this._border2.ColorIndex = Excel.Constants.xlAutomatic;
					this._border3 = this._tableBorders[Excel.XlBordersIndex.xlEdgeTop];
					this._border3.LineStyle = Excel.XlLineStyle.xlContinuous;
					this._border3.Weight = Excel.XlBorderWeight.xlThin;
					this._border3.ColorIndex = Excel.Constants.xlAutomatic;
					this._border4 = this._tableBorders[Excel.XlBordersIndex.xlEdgeBottom];
					this._border4.LineStyle = Excel.XlLineStyle.xlContinuous;
					this._border4.Weight = Excel.XlBorderWeight.xlThin;
					this._border4.ColorIndex = Excel.Constants.xlAutomatic;
					this._border5 = this._tableBorders[Excel.XlBordersIndex.xlEdgeRight];
					this._border5.LineStyle = Excel.XlLineStyle.xlContinuous;
					this._border5.Weight = Excel.XlBorderWeight.xlThin;
					this._border5.ColorIndex = Excel.Constants.xlAutomatic;
					// Inside vertical borders exist only when the range has more than one column.
					if (lastcol > 1)
					{
						this._border6 = this._tableBorders[Excel.XlBordersIndex.xlInsideVertical];
						this._border6.LineStyle = Excel.XlLineStyle.xlContinuous;
						this._border6.Weight = Excel.XlBorderWeight.xlThin;
						this._border6.ColorIndex = Excel.Constants.xlAutomatic;
					}
					this._border7 = this._tableBorders[Excel.XlBordersIndex.xlInsideHorizontal];
					this._border7.LineStyle = Excel.XlLineStyle.xlContinuous;
					this._border7.Weight = Excel.XlBorderWeight.xlThin;
					this._border7.ColorIndex = Excel.Constants.xlAutomatic;
				}
				catch (Exception ex)
				{
					OnError(ex);
				}

				// Select a cell. This is done in order to focus on the first column
				this._freezePanes.Select();
			}
			catch (Exception ex)
			{
				OnError(new ReportFormatterException("Error during excel formatting.", ex));
			}
		}
		
		private string GetDateString(ReportCell cell, int valueIndex)
		{
			// Activity cells hold an object array per entry whose second element is the date,
			// formatted with the user's short date pattern. Other cells give "yyyy-MM-dd" from
			// their first raw value, or an empty string for DateTime.MinValue. The time part is
			// dropped in both cases.
			string dateString;
			if(cell.Name == "ReportUserActivities" || cell.Name == "ReportActivities")
			{
				DateTime dt = ((DateTime)((object[])(cell.RawValues[valueIndex]))[1]).Date;
				dateString = dt.ToString(ClientProxy.Instance.DelegateAgentAPI.ShortDateFormat);
			}
			else
			{
				DateTime minValue = GetDateTimeRawValue(cell);
				if(minValue > DateTime.MinValue)
				{
					DateTime dt = minValue.Date;
					dateString = dt.ToString("yyyy-MM-dd");
				}
				else
				{
					dateString = string.Empty;
				}
			}
			
			return dateString;
		}
		
		private DateTime GetDateTimeRawValue(ReportCell cell)
		{
			// The first raw value may be the DateTime itself or an object array starting with it;
			// an empty array gives DateTime.MinValue.
			object[] rawValues = cell.RawValues[0] as object[];
			
			if(rawValues == null)
			{
				return (DateTime)cell.RawValues[0];
			}
			else if(rawValues.Length >= 1)
			{
				return (DateTime)rawValues[0];
			}
			
			return DateTime.MinValue;
		}
		
		/// <summary>
		/// This method releases all excel objects.
		/// </summary>
		protected override void ReleaseUnmanagedResources()
		{
			// Releases each Excel object held in a field, the application last, then forces a
			// collection and waits for finalizers so the released wrappers are cleaned up. Excel
			// is not quit here, so a report that was shown stays open for the user.
			ReleaseCOM(_activeWindow);

			ReleaseCOM(_mainWorkbooks);
			ReleaseCOM(_mainWorksheets);

			ReleaseCOM(_mainWorkbook);
			ReleaseCOM(_mainWorksheet);
			ReleaseCOM(_infoWorksheet);

			ReleaseCOM(_mainWorksheetRange);
			ReleaseCOM(_secondWorksheetRange);
			ReleaseCOM(_reportHeader);
			ReleaseCOM(_tableHeader);
			ReleaseCOM(_tableRange);
			ReleaseCOM(_tableRangeCells);
			ReleaseCOM(_freezePanes);
			ReleaseCOM(_tableBorders);
            
			ReleaseCOM(_border1);
			ReleaseCOM(_border2);
			ReleaseCOM(_border3);
			ReleaseCOM(_border4);
			ReleaseCOM(_border5);
			ReleaseCOM(_border6);
			ReleaseCOM(_border7);
            
			ReleaseCOM(_cell);
			ReleaseCOM(_leftTopCell);
			ReleaseCOM(_rightBottomCell);

			// Release Excel objects
			ReleaseCOM(_excelApp);
			this._excelApp = null;

			// Memory profiling for excel objects
			long memBeforeGC = GC.GetTotalMemory(false);
			GC.Collect();
			GC.WaitForPendingFinalizers();
			long memAfterGC = GC.GetTotalMemory(false);
			Debug(String.Format("Memory before GC: {0} bytes. After GC: {1}. Cleaned up: {2}.",
				memBeforeGC, memAfterGC, memBeforeGC - memAfterGC));
		}
		
		/// <summary>
		/// This method releases an excel or wrapper COM object
		/// </summary>
		/// <param name="o">The object that should be released</param>
		private void ReleaseCOM(object o)
		{
			// Passes the object to the base class's FinalReleaseComObj.
			FinalReleaseComObj(o);
		}

		private void OnBeforeView(System.ComponentModel.CancelEventArgs args)
		{
			// Without a subscriber, the args keep Cancel false and the report is shown.
			if (BeforeView != null)
			{
				BeforeView(this, args);
			}
		}

		private void OnError(Exception ex)
		{
			// A null exception is refused; with no subscriber the error is dropped.
			if (ex == null)
			{
				throw new ArgumentNullException("ex");
			}
			if (Error != null)
			{
				Error(this, new SelraNia.Client.Common.EventArgs<Exception>(ex));
			}
		}

		private void Debug(string msg)
		{
		}		

		public static string GetReportFolder()
		{
			// Reports live in SelraNia\Reports under the user's roaming application data folder,
			// which is created on first use.
			string result = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SelraNia");
			
			result = Path.Combine(result, "Reports");

			if (!Directory.Exists(result))
			{
				Directory.CreateDirectory(result);
			}
			
			return result;
		}

		private string GetReportFilename()
		{
			// Names the file after the report id and its column count: the report fields plus one
			// each for the response and status columns. Example: report 42 with 6 fields and both
			// columns gives "Report_42_8", without extension, so a change in columns leads to a
			// different file.
			int nr = this._reportDS.ReportFields.Count;
			bool respondCol = (bool)this._reportDS.ABReports[0]["ResponseColumn"];
			bool statusCol = (bool)this._reportDS.ABReports[0]["StatusColumn"];
			if (true == respondCol)
			{
				nr += 1;
			}
			if (true == statusCol)
			{
				nr += 1;
			}
			return string.Format("Report_{0}_{1}", this._reportId, nr);
		}
		/// <summary>
		/// this is old way of naming filename, keep for backward compatibility
		/// </summary>
		/// <returns></returns>
		private string GetOldReportFilename()
		{
			// Example: report 42 gives "Report 42.xls".
			return string.Format("Report {0}{1}", this._reportId, EXCELL_FILE_EXTESTION);
		}

        /// <summary>
        /// Returns the path and filename of an existing report or null if it does not exist.
        /// </summary>
        /// <param name="renameOldFile">specify whether to rename old format report filenames to the new format</param>
        /// <param name="renameError">true if renaming was tried but the file is locked, else false</param>
		private string GetExistingReportPath(string directory, bool renameOldFile, out bool renameError)
		{
            // Searches in this order: the new name as is, with ".xls", with ".xlsx", then the old
            // "Report <id>.xls" name. Only the old name is renamed, to the new name without
            // extension, and only when renameOldFile is true. A failed move is logged, sets
            // renameError and returns the old path; nothing found returns null.
            renameError = false;

            string reportFilePath = Path.Combine(directory, GetReportFilename());

		    // the default scenario is no file at all, so we check for the new format first
            if (File.Exists(reportFilePath))
            {
                return reportFilePath;
            }

            // back up scenario - check for old format files:
            string xlsReportFilePath = reportFilePath + EXCELL_FILE_EXTESTION;
            if (File.Exists(xlsReportFilePath))
            {
                return xlsReportFilePath;
            }
            string xlsxReportFilePath = reportFilePath + ".xlsx";
            if (File.Exists(xlsxReportFilePath))
            {
                return xlsxReportFilePath;
            }

			// we also check the name like this
			string ReportFilename = Path.Combine(directory, this.GetOldReportFilename());


			string path;
			if (File.Exists(ReportFilename))
			{
				if (renameOldFile)
				{
					// here we need to convert file to new name
					try
					{
						File.Move(ReportFilename, reportFilePath);
						path = reportFilePath;
					}
					catch(Exception ex)
					{
						Log.GetLog().Warn(
							string.Format("Cannot rename file '{0}' to '{1}'.", ReportFilename, reportFilePath),
							ex);
						renameError = true;
						path = ReportFilename;
					}
				}
				else
				{
					return ReportFilename;
				}
			}
			else
			{
				return null;
			}
			return path;
		}

		/// <summary>
		/// Attempt to copy a report file from install folder
		/// </summary>
		/// <returns>path to report file</returns>
		private bool CopyReportFromInstallDir(out string destPath)
		{
			try
			{
				// The install folder is searched with the same names, but nothing there is
				// renamed. A found file is copied into the user's report folder under the new
				// name, which must not exist yet; any failure is rethrown wrapped, which ends
				// Initialize.
				destPath = null;

				string ReportFolder = Path.Combine(
					ClientProxy.Instance.ABSettings.FilesAndFolders.InstallDir, 
					INSTALL_REPORT_TEMPLATE_FOLDER);

				bool renameOldFileError;
				string reportTemplatePath = GetExistingReportPath(ReportFolder, false, out renameOldFileError);
				if (reportTemplatePath != null)
				{
					// this.ReportFolder is writeable by the current user
					destPath = Path.Combine(_reportFolder, GetReportFilename());
					File.Copy(reportTemplatePath, destPath);
					return true;
				}

				return false;
			}
			catch (Exception e)
			{
				throw new Exception("Error while trying to copy a report template from the install directory.", e);
			}
		}
		
		/// <summary>
		/// Create a new workbook
		/// </summary>
		private void CreateNewWorkbook()
		{
			// Builds the path from the target name and the current tick count, but _saveFile is
			// set to false below, so FinalizeWork never saves to this path and any existing report
			// file is left untouched.
			_filePath = Path.Combine(_reportFolder, _targetFilename + DateTime.Now.Ticks);
			
			CultureInfo originalCulture = Thread.CurrentThread.CurrentCulture;
			
			try
			{
				// we have to make active culture same as
				// excel language culture, otherwise we could have mess with datetime format
				int id = this._excelApp.LanguageSettings.get_LanguageID(Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDUI);
				// The culture is built from Excel's UI language id while the template is added,
				// and put back in finally.
				Thread.CurrentThread.CurrentCulture = new CultureInfo(id);
								
				this._mainWorkbook = this._mainWorkbooks.Add(_ExcelTemplate);


			}
			catch(Exception ex)
			{
				Log.ClientLog.Debug("Unable to create Worksheet from template", ex);
				// On failure the default workbook is added under en-US.
				Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

				this._mainWorkbook = this._mainWorkbooks.Add(Type.Missing);	
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = originalCulture;
			}

			// Marks the workbook as new, so its columns get sized and it is not cleared before the
			// first batch.
			this._isNewReport = true;	
			this._saveFile = false;			
		}

		#endregion

	}
}
