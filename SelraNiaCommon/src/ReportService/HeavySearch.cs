/*
 * Runs a saved report's search criteria and gathers the matching documents, in batches with
 * progress reporting when not on the server. GetSearchResults reads the first ABReports row's
 * criteria XML into a CSearchDataSet, tags it with the report and passes it to GetCDocDataSets. On
 * the server, one heavy search returns the results directly. Elsewhere, a fast search returns the
 * first batch and every matching ID, and the remaining IDs are fetched in batches the size of that
 * first batch. StopSearch and CancelSearch set flags that the batch loop reads between batches,
 * and a cancel also sets searchCanceled to true once the search returns.
 */
using System;
using SelraNia.Common.Logging;
using SelraNia.Common.API;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Config;
using SelraNia.Common.DataSets;
using SelraNia.Common.Utilities;
using SelraNia.Common.Helpers;
using System.Threading;
using SelraNia.Common.ReportService;
using SelraNia.Shared.Resources;
using System.IO;

namespace SelraNia.Common.ReportService
{
    public class HeavySearch
    {
        /// <summary>
        /// Set only by CancelSearch; after the search it sets the caller's searchCanceled to true,
        /// which stopping alone never does.
        /// </summary>
        private Boolean cancelSearch;
        private readonly Int64 userID;
        private readonly String userName;
        private ReportEventHandler onProgress;
        /// <summary>
        /// Set by both StopSearch and CancelSearch and read before each extra batch, so the loop
        /// ends early but keeps the rows it has already gathered.
        /// </summary>
        private Boolean stopSearch;

        public HeavySearch(Int64 userID, String userName)
        {
            this.userID = userID;
            this.userName = userName;
        }

        public event ReportEventHandler OnProgress
        {
            add { this.onProgress += value; }
            remove { this.onProgress -= value; }
        }

        public CDocDataSet[] GetSearchResults(ReportDataSet reportDS)
        {
            return GetSearchResults(reportDS, null);
        }

        public CDocDataSet[] GetSearchResults(ReportDataSet reportDS, IProgressHandler handler)
        {
            var searchCanceled = false;
            return GetSearchResults(reportDS, null, ref searchCanceled);
        }

        /// <summary>
        /// Takes the criteria XML from the first ABReports row only; a null dataset throws
        /// ArgumentNullException, and an empty table throws before any XML is read.
        /// </summary>
        public CDocDataSet[] GetSearchResults(ReportDataSet reportDS, IProgressHandler handler, ref bool searchCanceled)
        {
            if (reportDS == null)
                throw new ArgumentNullException("reportDS");
            if (reportDS.ABReports.Rows.Count == 0)
                throw new Exception("ReportDetails table can't be empty.");

            String criterias = reportDS.ABReports[0].Criterias;
            CSearchDataSet searchDS = GetCSearchDataSet(criterias);

            var reportID = reportDS.ABReports[0].ReportID;
            searchDS.FeatureCode = FeatureCode.UseReport;
            searchDS.FeatureDetails = reportID;

            // Search ID must not be 0 or positive (it must be negative).
            if (searchDS.Search[0].SearchID >= 0)
                searchDS.Search[0].SearchID = -reportID;

            return GetCDocDataSets(searchDS, handler, ref searchCanceled);
        }

        #region Private methods

        private CSearchDataSet GetCSearchDataSet(String criteriasXml)
        {
            if (criteriasXml == null)
                throw new ArgumentNullException("criterias");
            if (criteriasXml.Trim().Length == 0)
                throw new Exception("Criterias string can't be empty");

            CSearchDataSet searchDS = new CSearchDataSet();
            searchDS.ReadXml(new StringReader(criteriasXml));
            return searchDS;
        }

        public void StopSearch()
        {
            stopSearch = true;
        }

        public void CancelSearch()
        {
            stopSearch = true;
            cancelSearch = true;
        }

        private CDocDataSet[] GetCDocDataSets(CSearchDataSet searchDS)
        {
            return GetCDocDataSets(searchDS, null);
        }

        private CDocDataSet[] GetCDocDataSets(CSearchDataSet searchDS, IProgressHandler handler)
        {
            var searchCanceled = false;
            return GetCDocDataSets(searchDS, null, ref searchCanceled);
        }

        private CDocDataSet[] GetCDocDataSets(CSearchDataSet searchDS, IProgressHandler handler, ref bool searchCanceled)
        {
            CDocDataSet[] results = null;

            // Wires the handler's Stop and Cancel to this instance's flags so a progress UI can
            // end the batch loop.
            if (handler != null)
            {
                handler.Stop += new Interrupter(StopSearch);
                handler.Cancel += new Interrupter(CancelSearch);
            }

            var original = new System.Collections.Generic.List<CDocDataSet>();

            try
            {
                if (GlobalSettings.IsServer)
                {
                    results = GlobalSettings.Logic.SearchLogic.PerformSearchHeavy(userID, searchDS);
                }
                else
                {
                    // Returns all matching IDs and fills results with the first batch; the length
                    // of that first batch becomes the batch size.
                    EntityIDDataSet searchIDs = GlobalSettings.Logic.SearchLogic.PerformSearchHeavyFast(userID, searchDS, out results);

                    // No first batch means no matches, so this returns null rather than an empty
                    // array; the finally block still disposes the handler.
                    if (results.Length == 0)
                        return null;

                    original.AddRange(results);

                    Int32 count = searchIDs.IDS.Count;

                    if (handler != null)
                    {
                        // The progress maximum is the total ID count, and each ID copied into a
                        // later batch adds one increment.
                        handler.SetMaximum(count, true);
                        handler.Increment();
                        Thread.Sleep(250);
                        handler.Increment();
                    }

                    if (count > results.Length)
                    {
                        Int32 inc = results.Length;
                        // With 250 IDs and a first batch of 100, ndecs is 2: batch 1 takes IDs 100
                        // to 199 and batch 2 takes 200 to 249, capped by the ID count.
                        Int32 ndecs = searchIDs.IDS.Count / inc;
                        Int64 searchID = searchDS.Search[0].SearchID;

                        for (Int32 j = 1; j <= ndecs; j++)
                        {
                            if (stopSearch)
                                break;

                            Int32 from = inc * j;
                            Int32 to = from + inc;
                            var ds = new EntityIDDataSet();
                            for (Int32 i = from; i < to && i < searchIDs.IDS.Count; i++)
                            {
                                ds.IDS.AddIDSRow(searchIDs.IDS[i].EntityID, 0);
                                if (handler != null)
                                    handler.Increment();
                            }

                            // A null batch result is skipped, so the rows gathered so far are
                            // kept.
                            CDocDataSet[] additional = GlobalSettings.Logic.SearchLogic.SearchResultsToArray(userID, searchID, ds);
                            if (additional != null)
                                original.AddRange(additional);

                            // Percent done is counted by batch: with ndecs of 2, batch 1 reports
                            // 50 and batch 2 reports 100.
                            FireEvent(new ReportEventArgs(Captions.ReportSearching, j * 100 / ndecs));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Search failed. See inner exception for more details.", ex);

            }
            finally
            {
                // Runs on success, early return and failure alike, so the handler is disposed once
                // the search ends.
                if (handler != null)
                    handler.Dispose();
            }

            if (cancelSearch)
                searchCanceled = true;

            // On the server the results come straight from the single call; the client returns the
            // first batch followed by each extra batch in order.
            if (GlobalSettings.IsServer)
                return results;

            return original.ToArray();
        }

        private void FireEvent(ReportEventArgs args)
        {
            if (onProgress != null)
                onProgress(this, args);
        }

        #endregion
    }
}
