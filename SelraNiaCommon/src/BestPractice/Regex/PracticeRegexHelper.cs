using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.BestPractice.Regex
{
    /// <summary>
    /// Builds and reads the action links of a best practice's HTML. A link calls the script
    /// function ABAction with the practice ID, the action GUID, the numeric action type and the
    /// tooltip, e.g. <c>javascript:ABAction('12','6f1c...','2','Send the minutes')</c>.
    /// </summary>
    public static class PracticeRegexHelper
    {
        /// <summary>
        /// Returns the anchor HTML of an action link around the given text (which may hold markup).
        /// </summary>
        public static string GenerateActionLink(string practiceID, string actionGuid, string actionType, string text, string tooltip)
        {
            string script = string.Format("javascript:ABAction('{0}','{1}','{2}','{3}')", practiceID, actionGuid, actionType,
                                          (tooltip ?? string.Empty).Replace("'", "&#39;"));
            return string.Format("<a href=\"{0}\" title=\"{1}\">{2}</a>", WebUtility.HtmlEncode(script), WebUtility.HtmlEncode(tooltip ?? string.Empty), text);
        }

        /// <summary>
        /// The link patterns, written so that both .NET and the editor's script can use them.
        /// </summary>
        public static class Patterns
        {
            /// <summary>The script call of a link: groups 1-4 are practice ID, GUID, type and tooltip.</summary>
            public static readonly string JavaScriptActionLinkGeneral = @"javascript:ABAction\('(\d+)','([^']*)','(\d+)','([^']*)'\)";

            /// <summary>A whole anchor around such a call: group 5 is the link text.</summary>
            public static readonly string JavaScriptActionLinkAnchor = "<a[^>]*href=\"" + JavaScriptActionLinkGeneral + "\"[^>]*>([\\s\\S]*?)</a>";
        }

        public static class Parser
        {
            /// <summary>
            /// Reads the action of a link's URL, or returns null when the URL is no action link.
            /// With samePracticeOnly a link of another practice gives null too.
            /// </summary>
            public static BestPracticeActionDetails GetActionDetails(long practiceID, string url, bool samePracticeOnly)
            {
                Match match = System.Text.RegularExpressions.Regex.Match(WebUtility.HtmlDecode(url ?? string.Empty), Patterns.JavaScriptActionLinkGeneral);
                if (!match.Success || (samePracticeOnly && match.Groups[1].Value != practiceID.ToString()))
                {
                    return null;
                }

                BestPracticeActionType actionType = (BestPracticeActionType)int.Parse(match.Groups[3].Value);
                string tooltip = WebUtility.HtmlDecode(match.Groups[4].Value);
                return new BestPracticeActionDetails(long.Parse(match.Groups[1].Value), match.Groups[2].Value, actionType, actionType.ToString(), tooltip);
            }

            /// <summary>
            /// Deletes the practice's actions, and their parameters, whose links are no longer in
            /// the practice's HTML.
            /// </summary>
            public static void CleanDirtyData(long practiceID, CTemplateDataset template)
            {
                HashSet<string> linked = new HashSet<string>();
                foreach (CTemplateDataset.TemplateBestPracticeRow practice in template.TemplateBestPractice)
                {
                    if (practice.RowState != System.Data.DataRowState.Deleted && practice.PracticeID == practiceID && practice[template.TemplateBestPractice.HTMLColumn] is string)
                    {
                        foreach (Match match in System.Text.RegularExpressions.Regex.Matches(WebUtility.HtmlDecode(practice.HTML), Patterns.JavaScriptActionLinkGeneral))
                        {
                            linked.Add(match.Groups[2].Value);
                        }
                    }
                }

                foreach (CTemplateDataset.BestPracticeActionsRow action in template.BestPracticeActions.Select())
                {
                    if (action.PracticeID == practiceID && !linked.Contains(action.ActionGUID))
                    {
                        foreach (CTemplateDataset.BestPracticeParamsRow param in template.GetActionParams(practiceID, action.ActionGUID))
                        {
                            param.Delete();
                        }
                        action.Delete();
                    }
                }
            }
        }
    }
}
