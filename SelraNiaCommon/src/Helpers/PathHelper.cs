using SelraNia.Common.Config;
using SelraNia.Common.Logging;
using System;
using System.Collections.Generic;
using System.Web;
using SelraNia.Common.Utilities.Checksum;
using SelraNia.Common.API;
using SelraNia.Common.Types;

namespace SelraNia.Common.Helpers
{
   /// <summary>
   /// Builds relative and web access links for items and maps request source names; the relative
   /// links carry their parameters through Checksum.Encode rather than as plain query values.
   /// </summary>
   public class PathHelper
   {
      private sealed class SourceNames
      {
         /// <summary>
         /// Office Add-In request
         /// </summary>
         public const string Office = "office";

         /// <summary>
         /// Web request
         /// </summary>
         public const string Web = "web";
      }

      /// <summary>
      /// Template for new item relative path
      /// </summary>
      public const string NewItemPagePath = "NewEditItem.aspx";
      /// <summary>
      /// The first placeholder takes an optional "RedirectUrl=...&amp;" prefix and the second the
      /// encoded parameters, so the prefix must end with "&amp;" to keep the query well formed.
      /// </summary>
      public const string NewItemPagePathFormat = "NewEditItem.aspx?{0}{1}";

      /// <summary>
      /// Template for view item relative path
      /// </summary>
      public const string ItemPagePath = "ViewItem.aspx";
      public const string ItemPagePathFormat = "ViewItem.aspx?{0}{1}";

      /// <summary>
      /// Same page as the view link but with E=1 first, so the item opens for editing; the redirect
      /// prefix and encoded parameters follow it.
      /// </summary>
      public const string MeetingEditPagePathFormat = "ViewItem.aspx?E=1&{0}{1}";

      /// <summary>
      /// Returns an path for creating a new item in the local web control
      /// Path is relative to Web root
      /// </summary>
      /// <param name="typeID">ID of item type to create</param>
      /// <param name="parentID">ID (GUID) of parent item</param>   
      /// <returns>Path to new item window web page</returns>
      public static string CreateNewItemUrl(long typeID, long parentID)
      {
         // replace GUID
         Dictionary<string, string> requestParams = new Dictionary<string, string>();
         // "T" and "P" are the keys the encoded parameters carry for the item type and the parent.
         requestParams.Add("T", typeID.ToString());
         requestParams.Add("P", parentID.ToString());
         // Create the path
         string path = String.Format(NewItemPagePathFormat, string.Empty, Checksum.Encode(requestParams));

         // Relative to the web root, for example "NewEditItem.aspx?" followed by the encoded T and
         // P values, with no redirect prefix.
         return path;
      }

      /// <summary>
      /// returns link to "New Meeting" window
      /// </summary>
      /// <param name="docID"></param>
      /// <param name="isOwner">is this item for attendee or owner</param>
      /// <param name="redirectUrl">redirect to a new url after save</param>
      /// <returns></returns>
      public static string CreateEditItemUrl(long docID, bool isOwner, ItemType itemType, string redirectUrl)
      {
         // replace GUID
         Dictionary<string, string> requestParams = new Dictionary<string, string>();
         requestParams.Add("D", docID.ToString());
         if (!string.IsNullOrEmpty(redirectUrl))
         {
            // Here the redirect target goes in as given, without URL encoding, unlike the web
            // access builders below; a target holding "&" or "?" would split into separate query
            // parameters.
            redirectUrl = "RedirectUrl=" + redirectUrl + "&";
         }
         else
         {
            redirectUrl = string.Empty;
         }

         // Action documents, and any item opened by someone other than its owner, go to the view
         // page in edit mode; only an owner editing a non-action item gets the new/edit page.
         string path = String.Format((itemType == ItemType.ActionDoc || !isOwner) ? MeetingEditPagePathFormat : NewItemPagePathFormat,
                                     redirectUrl,
                                     Checksum.Encode(requestParams));

         return path;
      }

      public static string CreateEditItemUrl(long docID, bool isOwner, ItemType itemType)
      {
         // An empty redirect makes the main overload leave the redirect prefix out entirely.
         return CreateEditItemUrl(docID, isOwner, itemType, string.Empty);
      }

      /// <summary>
      /// Calculate webAccess View item url 
      /// it will redirect the user to View item page
      /// </summary>
      /// <param name="userID"></param>
      /// <param name="docID"></param>
      /// <returns></returns>
      public static string CreateViewItemUrl(long userID, long docID, string webAccessUrl)
      {
         // An empty redirect leaves the redirect prefix out of the result.
         return CreateViewItemUrl(userID, docID, webAccessUrl, string.Empty);
      }

      /// <summary>
      /// Calculate webAccess View item url 
      /// it will redirect the user to View item page
      /// </summary>
      /// <param name="userID"></param>
      /// <param name="docID"></param>
      /// <param name="redirectUrl"></param>
      /// <returns></returns>
      public static string CreateViewItemUrl(long userID, long docID, string webAccessUrl, string redirectUrl)
      {
         // replace GUID
         Dictionary<string, string> requestParams = new Dictionary<string, string>();
         requestParams.Add("D", docID.ToString());
         if (!string.IsNullOrEmpty(redirectUrl))
         {
            // The redirect prefix and the encoded "D" parameter are built here but never used in
            // the returned path.
            redirectUrl = "RedirectUrl=" + HttpUtility.UrlEncode(redirectUrl) + "&";
         }
         else
         {
            redirectUrl = string.Empty;
         }

         if (string.IsNullOrEmpty(webAccessUrl))
         {
            // A null base becomes empty so the result is just the query string starting with "?".
            webAccessUrl = string.Empty;
         }
         // For example user 5 and doc 42 give
         // "?Selected={"DelegateID":5}&ExtraParams={"DocID":42,"Page":"Item"}" after the base; the
         // JSON braces and quotes are not URL encoded.
         string path = webAccessUrl + "?Selected={\"DelegateID\":" + userID.ToString() + "}&ExtraParams={\"DocID\":" + docID.ToString() + ",\"Page\":\"Item\"}";
         return path;
      }

      /// <summary>
      /// Create webAccess URL to open item edit page
      /// </summary>
      /// <param name="userID"></param>
      /// <param name="docID"></param>
      /// <param name="webAccessUrl"></param>
      /// <param name="redirectUrl"></param>
      /// <returns></returns>
      public static string CreateEditItemRef(long userID, long docID, DocTypeEnum docType, string webAccessUrl, string redirectUrl)
      {
         // replace GUID
         Dictionary<string, string> requestParams = new Dictionary<string, string>();
         requestParams.Add("D", docID.ToString());
         if (!string.IsNullOrEmpty(redirectUrl))
         {
            // As in CreateViewItemUrl, the redirect prefix and "D" parameter do not reach the
            // returned path.
            redirectUrl = "RedirectUrl=" + HttpUtility.UrlEncode(redirectUrl) + "&";
         }
         else
         {
            redirectUrl = string.Empty;
         }

         if (string.IsNullOrEmpty(webAccessUrl))
         {
            webAccessUrl = string.Empty;
         }
         string path = string.Empty;
         // for now meeting and other docTypes are different
         switch (docType)
         {
            // Only the "Page" value differs by type: meetings open "EditDoc", tasks and every
            // other type open "EditItem".
            case DocTypeEnum.Task:
               path = webAccessUrl + "?Selected={\"DelegateID\":" + userID.ToString() + "}&ExtraParams={\"DocID\":" + docID.ToString() + ",\"Page\":\"EditItem\"}";
               break;
            case DocTypeEnum.Meeting:
               path = webAccessUrl + "?Selected={\"DelegateID\":" + userID.ToString() + "}&ExtraParams={\"DocID\":" + docID.ToString() + ",\"Page\":\"EditDoc\"}";
               break;
            default:
               path = webAccessUrl + "?Selected={\"DelegateID\":" + userID.ToString() + "}&ExtraParams={\"DocID\":" + docID.ToString() + ",\"Page\":\"EditItem\"}";
               break;
         }

         return path;
      }

      /// <summary>
      /// Matching ignores case, so "Office", "OFFICE" and "office" are the same; null, empty or
      /// unknown names give RequestSource.None.
      /// </summary>
      public static RequestSource GetRequestSource(string source)
      {
         RequestSource requestSource;
         // Determine the request source (Office or Web)
         if (String.Compare(source, SourceNames.Office, true) == 0)
         {
            requestSource = RequestSource.Office;
         }
         else if (String.Compare(source, SourceNames.Web, true) == 0)
         {
            requestSource = RequestSource.Web;
         }
         else
         {
            requestSource = RequestSource.None;
         }

         return requestSource;
      }

      public static string GetWebAccessUrl()
      {
         // Reads the SelraNiaToday key even though the error text names 'SiteUrl'.
         string url = GlobalSettings.Logic.SettingsLogic.Read<string>(SettingsKey.SelraNiaToday);
         if (string.IsNullOrEmpty(url))
         {
            throw new Exception("Settings key 'SiteUrl' is not configured in ABSettings table or ABSetting.xml");
         }
         // A trailing slash is added so callers can append a page name directly.
         if (!url.EndsWith("/"))
         {
            url += "/";
         }
         return url;
      }

      /// <summary>
      /// Retrieve current WebAccess URL based on Database Settings
      /// </summary>
      /// <returns></returns>
      public static string GetWebAccessUrlCustom()
      {
         string url;
         try
         {
            // When integration is on, the integration link is returned as stored, with no trailing
            // slash added and no check for an empty value.
            bool ramdorIntegration = GlobalSettings.Logic.SettingsLogic.Read(SettingsKey.RamdorIntegration,
                                                        false);
            if (ramdorIntegration)
            {
               return GlobalSettings.Logic.SettingsLogic.Read(SettingsKey.RamdorLink, "");
            }
         }
         catch (Exception ex)
         {
            // A failure reading the integration settings is only logged, and the method falls back
            // to the custom web URL.
            Log.GetLog().Error("Cant read ramdor integration!!!", ex);
         }

         url = GlobalSettings.Logic.SettingsLogic.Read<string>(SettingsKey.WebUrlCustom);
         if (string.IsNullOrEmpty(url))
         {
            throw new Exception("Settings key 'WebUrlCustom' is not configured in ABSettings table or ABSetting.xml");
         }
         if (!url.EndsWith("/"))
         {
            url += "/";
         }
         string webAccessPage = GlobalSettings.Logic.SettingsLogic.Read<string>(SettingsKey.WebAccessURL);
         // The web access page name is appended after the slash; a null or empty page name leaves
         // just the base URL with its slash.
         url += webAccessPage;
         // url already ends with "/" at this point, so it can never be empty and this check never
         // throws.
         if (string.IsNullOrEmpty(url))
         {
            throw new Exception("Settings key 'SiteUrl' is not configured in ABSettings table or ABSetting.xml");
         }
         if (!url.EndsWith("/"))
         {
            url += "/";
         }
         return url;
      }
   }
}
