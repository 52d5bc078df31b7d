using System.Collections.Generic;
using SelraNia.Common.Meeting;
using SelraNia.Document.Common.Interfaces;
using SelraNia.Document.Common.Interfaces.Host;

namespace SelraNia.Document.Logic.AnalyzeRepairCommands
{
    /// <summary>
    /// Checks that every edit area of the document belongs to an item of the document's data: an area whose
    /// item the document does not know can be neither edited nor refreshed. Repair deletes such areas.
    /// </summary>
    public class UnknownCDocAnalyzeRepairCommand : IAnalyzeRepairCommand
    {
        private readonly DocumentLogic m_document;
        private AnalyzeAndRepairStatus m_status = AnalyzeAndRepairStatus.NotRun;

        public UnknownCDocAnalyzeRepairCommand(DocumentLogic document)
        {
            this.m_document = document;
        }

        public string Title
        {
            get { return Properties.Resources.UnknownCDocCheck; }
        }

        public AnalyzeAndRepairStatus Status
        {
            get { return this.m_status; }
        }

        public bool Analyze()
        {
            bool ok = this.GetUnknownAreaGuids().Count == 0;
            this.m_status = ok ? AnalyzeAndRepairStatus.AnalyzedOK : AnalyzeAndRepairStatus.AnalyzedFail;
            return ok;
        }

        public bool Repair()
        {
            foreach (string guid in this.GetUnknownAreaGuids())
            {
                this.m_document.DocExtender.DeleteEditArea(guid);
            }

            bool ok = this.GetUnknownAreaGuids().Count == 0;
            this.m_status = ok ? AnalyzeAndRepairStatus.RepairOK : AnalyzeAndRepairStatus.RepairFail;
            return ok;
        }

        private List<string> GetUnknownAreaGuids()
        {
            List<string> known = new List<string>();
            foreach (DocumentItem item in this.m_document.DocData.DocumentItems)
            {
                known.Add(item.ItemGuid);
            }

            List<string> unknown = new List<string>();
            foreach (IEditArea area in this.m_document.DocExtender.GetAllEditAreas())
            {
                if (!known.Contains(area.DocGuid))
                {
                    unknown.Add(area.DocGuid);
                }
            }

            return unknown;
        }
    }
}
