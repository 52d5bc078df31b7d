using System;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Logging;
using SelraNia.Common.Utilities;

namespace SelraNia.Common.ReportService
{
    /// <summary>
    /// Generates (produces, compiles) a report in DOM, or an open document report in Word.
    /// </summary>
    public interface IReport : IDisposable
    {
        ReportOptions Options { get; set; }

        event ReportEventHandler OnProgress;

        ReportDataSet Report { set; get; }

        CDocDataSet[] Documents { set; get; }

        string Html { get; }

        ReportCell[][] Cells { get; }

        // HTML generation returns cells, data set passed shouldn't contain header cells.
        // however if static report has header cells, we still need to return them.
        bool IncludeHeaderCells { get; set; }

        /// <summary>
        /// Returns false when generation does not succeed.
        /// </summary>
        bool Generate();

        bool Generate(ReportDataSet report);

        /// <summary>
        /// searchCanceled is by ref so the caller can stop generation.
        /// </summary>
        bool Generate(ReportDataSet report, IProgressHandler handler, ref bool searchCanceled);

        bool Generate(ReportDataSet report, CDocDataSet[] document);

        bool Generate(ReportDataSet report, Doc[] docs);

        /// <summary>
        /// overwrite decides whether an existing file may be replaced.
        /// </summary>
        void Save(string path, bool overwrite);

        void Open();

        void Edit();

        void Print();
    }
}
