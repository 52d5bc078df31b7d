/*
 * Gives analyze-and-repair commands a shared frame over a document. Analyze and Repair both
 * delegate to one abstract Execute pass, differing only in its flag, and record the outcome in
 * Status. Subclasses supply Title and Execute.
 */
using SelraNia.Document.Common.Interfaces;
using SelraNia.Common.Logging;

namespace SelraNia.Document.Office.Word.V2003.AnalyzeRepairCommands
{
    public abstract class BaseAnalyzeRepairCommand : IAnalyzeRepairCommand
    {
        #region Protected & Private Members

        protected DocumentExtender m_document = null;
        /// <summary>
        /// Holds the outcome of whichever of Analyze or Repair ran last; each call overwrites it,
        /// so a Repair after an Analyze hides the analysis result.
        /// </summary>
        private AnalyzeAndRepairStatus m_status;

        #endregion

        #region IAnalyzeRepairCommand Members

        public abstract string Title
        {
            get;
        }

        #endregion

        #region Constructor

        public BaseAnalyzeRepairCommand(DocumentExtender document)
        {
            // Execute relies on the document being set, so a null document is rejected here.
            ExceptionHelper.ThrowIfArgumentNull(document, "document");
            m_document = document;
        }

        #endregion

        #region Publics

        public bool Analyze()
        {
            bool isAnalyzed = Execute(true);
            m_status = isAnalyzed ? AnalyzeAndRepairStatus.AnalyzedOK : AnalyzeAndRepairStatus.AnalyzedFail;

            return isAnalyzed;
        }

        public bool Repair()
        {
            bool isRepaired = Execute(false);
            m_status = isRepaired ? AnalyzeAndRepairStatus.RepairOK : AnalyzeAndRepairStatus.RepairFail;

            return isRepaired;
        }

        public AnalyzeAndRepairStatus Status
        {
            get { return m_status; }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Analyze passes true and Repair passes false; the returned bool becomes both the caller's
        /// result and the stored status.
        /// </summary>
        protected abstract bool Execute(bool analyzeOnly);

        #endregion
    }
}
