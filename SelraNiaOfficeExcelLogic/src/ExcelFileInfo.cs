using System;
using SelraNia.Common.Excel;
using NetOffice.ExcelApi;
using Application = NetOffice.ExcelApi.Application;

namespace SelraNia.Office.Excel.Logic
{
    /// <summary>
    /// What the add-in knows of one workbook exported from SelraNia. The hidden sheet "Info" holds
    /// the export's details in A1 (ExcelInfo: ABDoc, UserID, AsDelegateID, ID, AdditionalInfo, ...)
    /// and the report's columns in A2 (ReportInfo as JSON).
    /// </summary>
    public class ExcelFileInfo
    {
        private const string INFO_SHEET_NAME = "Info";
        private Application _excelApp;
        private Workbook _workbook;
        private ExcelInfo _info;
        private ReportInfo _reportInfo;
        private LogWrapper _Log = new LogWrapper();

        public ExcelFileInfo(Application excelApp)
        {
            _excelApp = excelApp;
            _workbook = excelApp.ActiveWorkbook;
            Key = GetKey(excelApp);
            Load();
        }

        #region Properties

        public string Key { get; private set; }

        /// <summary>
        /// The report (negative) or view (positive) the workbook was exported from; 0 when unknown.
        /// </summary>
        public long ID { get; private set; }

        public string AdditionalInfo { get; private set; }

        public long AsDelegateID { get; set; }

        public string AsDelegateLabel { get; set; }

        public ReportInfo ReportInfo
        {
            get { return _reportInfo; }
        }

        public Worksheet ExcelActiveSheet
        {
            get { return _workbook == null ? null : (Worksheet)_workbook.ActiveSheet; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The active workbook's file name; empty for a workbook never saved.
        /// </summary>
        public static string GetKey(Application excelApp)
        {
            Workbook workbook = excelApp.ActiveWorkbook;
            return workbook == null ? string.Empty : (workbook.FullName ?? string.Empty);
        }

        public bool IsABDoc()
        {
            return _info != null && _info.Get("ABDoc", "false").Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Works as the delegate the workbook was exported for, else as the signed-in user.
        /// </summary>
        public void InitAB(SelraNiaLogic logic, bool isOutlook)
        {
            if (AsDelegateID == 0 && logic != null)
            {
                AsDelegateID = logic.UserAccountId;
            }
        }

        /// <summary>
        /// After a save the workbook has its file name as its key, and its info is read again.
        /// </summary>
        public void OnSaveFile()
        {
            Key = GetKey(_excelApp);
            long asDelegateID = AsDelegateID;
            Load();
            if (asDelegateID != 0)
            {
                AsDelegateID = asDelegateID;
            }
        }

        /// <summary>
        /// Writes the report info back to the Info sheet (the count of new lines changes).
        /// </summary>
        public void SaveReportInfo()
        {
            Worksheet infoSheet = GetInfoSheet();
            if (infoSheet == null)
            {
                return;
            }
            bool changeEventOff = SelraNiaExcelLogic.IsChangeEventOff;
            SelraNiaExcelLogic.IsChangeEventOff = true;
            try
            {
                infoSheet.Cells[2, 1].Value = JSONHelper.ToJSONReadOnly(_reportInfo);
            }
            finally
            {
                SelraNiaExcelLogic.IsChangeEventOff = changeEventOff;
            }
        }

        private void Load()
        {
            _info = null;
            _reportInfo = new ReportInfo();
            Worksheet infoSheet = GetInfoSheet();
            if (infoSheet != null)
            {
                try
                {
                    object info = infoSheet.Cells[1, 1].Value;
                    _info = new ExcelInfo(info == null ? string.Empty : info.ToString());
                    object reportInfo = infoSheet.Cells[2, 1].Value;
                    if (reportInfo != null && reportInfo.ToString().Length > 0)
                    {
                        _reportInfo = JSONHelper.ToObject<ReportInfo>(reportInfo.ToString());
                    }
                }
                catch (Exception ex)
                {
                    _Log.Error("Failed reading the Info sheet of " + Key, ex);
                }
            }
            long value;
            ID = _info != null && long.TryParse(_info.Get("ID"), out value) ? value : 0;
            AdditionalInfo = _info == null ? null : _info.Get("AdditionalInfo");
            AsDelegateID = _info != null && long.TryParse(_info.Get("AsDelegateID"), out value) ? value : _reportInfo.DelegateID;
        }

        private Worksheet GetInfoSheet()
        {
            if (_workbook == null)
            {
                return null;
            }
            foreach (Worksheet sheet in _workbook.Worksheets)
            {
                if (sheet.Name == INFO_SHEET_NAME)
                {
                    return sheet;
                }
            }
            return null;
        }

        #endregion
    }
}
