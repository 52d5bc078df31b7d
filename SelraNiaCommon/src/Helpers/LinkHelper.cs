/*
 * Builds HTML anchor markup for document items and attachments. Item links use the selrania scheme
 * with the user and item IDs as path parts. Attachment links append an account, document and
 * attachment query to the CDocPreview attachment base. Every result wraps its href in an anchor
 * whose target attribute comes from GetTargetValue.
 */
using System;
using System.Net;
using SelraNia.Common.Logging;
using SelraNia.Common.DocPreview;

namespace SelraNia.Common.Helpers
{
    public class LinkHelper
    {
        private const string hrefFormat = "selrania://{0}/{1}";
        /// <summary>
        /// The placeholders are filled with the href, the target keyword and the encoded text, in
        /// that order.
        /// </summary>
        private const string linkFormat = "<a href=\"{0}\" target=\"{1}\">{2}</a>";
        /// <summary>
        /// The accountID slot takes the userID argument, because CreateAttachmentLink passes it
        /// first.
        /// </summary>
        private const string attachmentQuery = "?accountID={0}&documentID={1}&attachmentID={2}";

        public static string CreateItemHref(long userID, long itemID)
        {
            string href = string.Format(hrefFormat, userID, itemID);
            return href;
        }

        public static string CreateItemLink(long userID, long itemID, string title, LinkTarget target)
        {
            string href = CreateItemHref(userID, itemID);
            // Only the title is HTML-encoded; the href and target come from numbers and fixed
            // values.
            string link = string.Format(linkFormat, href, GetTargetValue(target), WebUtility.HtmlEncode(title));
            return link;
        }

        public static string CreateAttachmentLink(string link, string name, LinkTarget target)
        {
            ExceptionHelper.ThrowIfArgumentNullOrEmpty(link, "link");
            // The supplied link goes in as is; only the name is encoded.
            return string.Format(linkFormat, link, GetTargetValue(target), WebUtility.HtmlEncode(name));
        }

        public static string CreateAttachmentLink(long userID, long itemID, long attachmentID,
            string attahmentName, LinkTarget target)
        {
            // All three IDs must be positive before the query string is built.
            ExceptionHelper.ThrowIfArgumentZeroOrNegative(userID, "userID");
            ExceptionHelper.ThrowIfArgumentZeroOrNegative(itemID, "itemID");
            ExceptionHelper.ThrowIfArgumentZeroOrNegative(attachmentID, "attachmentID");

            // The query is appended as is to AttachmentLink, so user 2, item 9 and attachment 4
            // add ?accountID=2&documentID=9&attachmentID=4 to it.
            string link = CDocPreview.AttachmentLink + string.Format(attachmentQuery, userID, itemID, attachmentID);
            link = string.Format(linkFormat, link, GetTargetValue(target), WebUtility.HtmlEncode(attahmentName));

            return link;
        }

        /// <summary>
        /// Maps each LinkTarget to the HTML target keyword that is written into the anchor.
        /// </summary>
        private static string GetTargetValue(LinkTarget target)
        {
            string targetValue;
            switch (target)
            {
                case LinkTarget.Blank:
                    targetValue = "_blank";
                    break;

                case LinkTarget.Parent:
                    targetValue = "_parent";
                    break;

                case LinkTarget.Self:
                    targetValue = "_self";
                    break;

                case LinkTarget.Top:
                    targetValue = "_top";
                    break;

                default:
                    // Any LinkTarget value outside the four handled ones throws.
                    throw new NotImplementedException();   
            }

            return targetValue;
        }
    }
}
