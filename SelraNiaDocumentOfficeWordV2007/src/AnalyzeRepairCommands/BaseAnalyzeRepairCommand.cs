/*
 * Runs a document check or its repair through one abstract Execute step and records the outcome as
 * a status that callers can read afterwards.
 */
using SelraNia.Common.Logging;
using SelraNia.Document.Common.Interfaces;

namespace SelraNia.Document.Office.Word.V2007.AnalyzeRepairCommands
{
    public abstract class BaseAnalyzeRepairCommand : IAnalyzeRepairCommand
    {
        /// <summary>
        /// Checked against null and stored by the constructor; this is the document the subclass's
        /// Execute works on.
        /// </summary>
        protected DocumentExtender m_document;
        private AnalyzeAndRepairStatus m_status;

        public abstract string Title
        {
            get;
        }

        public AnalyzeAndRepairStatus Status
        {
            get
            {
                return this.m_status;
            }
        }

        public BaseAnalyzeRepairCommand(DocumentExtender document)
        {
            ExceptionHelper.ThrowIfArgumentNull(document, "document");
            this.m_document = document;
        }

        public bool Analyze()
        {
            bool succeeded = this.Execute(true);
            this.m_status = succeeded ? AnalyzeAndRepairStatus.AnalyzedOK : AnalyzeAndRepairStatus.AnalyzedFail;
            return succeeded;
        }

        /// <summary>
        /// Receives true from Analyze and false from Repair; its result decides which pair of
        /// status values is stored.
        /// </summary>
        protected abstract bool Execute(bool analyzeOnly);

        public bool Repair()
        {
            bool succeeded = this.Execute(false);
            this.m_status = succeeded ? AnalyzeAndRepairStatus.RepairOK : AnalyzeAndRepairStatus.RepairFail;
            return succeeded;
        }
    }
}
