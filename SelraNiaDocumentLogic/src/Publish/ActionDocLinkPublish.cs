/*
 * Builds the link that a link-style publish sends, and stores it both in the document's shared
 * data and in the publish data. CreateDataForPublish runs the base preparation first and builds a
 * link only when none is stored yet. It then serializes the common data and copies the stored link
 * into _publishData. SetDocumentLink composes a default path-based link, which the first
 * registered document-link exit point may replace.
 */
#region Namespace References

using System;
using System.Diagnostics;
using System.IO;
using SelraNia.Client.API;
using SelraNia.Client.Common.ExitPoints;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.ExitPoints;
using SelraNia.Common.Logging;

#endregion Namespace References

namespace SelraNia.Document.Logic.Publish
{
    public class ActionDocLinkPublish : BaseActionDocPublish
    {
        public ActionDocLinkPublish(DocumentLogic documentLogic) : base(documentLogic)
        {
        }

        public override bool CreateDataForPublish()
        {
            if (!base.CreateDataForPublish())
            {
                return false;
            }

            // An already stored link is kept as it is, so the link is built at most once per
            // document and publishing again sends the same value.
            if (string.IsNullOrEmpty(_docLogic.DocExtender.DocVariableFacade.DocData.Link))
            {
                SetDocumentLink();
            }

            // Serializing after the link is set keeps the persisted document data in step with the
            // link that is about to be published.
            _docLogic.DocExtender.DocVariableFacade.SerializeCommonData();

            _publishData.Link = _docLogic.DocExtender.DocVariableFacade.DocData.Link;
            return true;
        }

        private void SetDocumentLink()
        {
            string link = Path.Combine(_docLogic.DocExtender.GetPath(), _docLogic.DocExtender.GetName());

            if (link.Contains("://"))
            {
                link = link.Replace("\\", "/");
            }

            Log.ClientLog.Debug("Saving document with the following path : " + link);

            Stopwatch stopwatch = new Stopwatch();
            var modules = ExitPointsManager.Instance.LoadModules<IDocumentLinkEvents>();
            ExitPointContext context = ExitPointsAssistant.CreateContext(ABClientAPI.IpcProxy.DelegateAgentAPI.UserAccountId, _docLogic.UserID);
            // Timing and tracing happen only when at least one module is loaded; with none, the
            // default link is stored unchanged.
            if (modules.Count > 0)
            {
                stopwatch.Start();
                // Only the first loaded module is asked for a link; any others are not called.
                var module = modules[0];
                try
                {
                    IExitPointResult<string> result;
                    var doc = _docLogic.DocExtender.DocVariableFacade.DocData.getUnderlyingDataSets();
                    var comObject = _docLogic.DocExtender.getDocumentCOMObject();
                    result = module.Instance.BuildDocumentLink(context, comObject, ref doc);

                    ExitPointsAssistant.TraceExitPointResult(module, result);

                    // Only an accepted, non-empty result replaces the default, and it gets the
                    // same slash conversion; any other status, a null result or a thrown exception
                    // leaves the path-based link in place.
                    if (result != null && result.Status == ExitPointStatus.Accepted && !string.IsNullOrEmpty(result.Value))
                    {
                        link = result.Value;
                        if (link.Contains("://"))
                        {
                            link = link.Replace("\\", "/");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ExitPointsAssistant.HadleExitPointError(module, ex);
                }

                stopwatch.Stop();

                ExitPointsAssistant.TraceExitPointTiming(modules, stopwatch.ElapsedMilliseconds);
            }

            _docLogic.DocExtender.DocVariableFacade.DocData.Link = link;
        }

        public override void FixData()
        {
            SetDocumentRecipients();
            DeleteHiddenAttachments();
        }
    }
}
