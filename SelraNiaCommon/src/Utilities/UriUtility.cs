/*
 * Validates a URI string and rewrites it in normalized form. The four Validate overloads all
 * funnel into the one with both out parameters, which calls CreateUri and, on success, replaces
 * the ref string with the absolute URI. CreateUri first parses the text as an absolute URI and
 * drops it if its scheme is http or file and that scheme is disabled; if parsing fails it retries
 * with an http prefix, then with a file prefix.
 */
using System;

namespace SelraNia.Common.Utilities
{
    public static class UriUtility
    {
        #region Overloaded Public Methodss

        public static bool Validate(ref string uriString, bool enableHttpScheme, bool enableFileScheme)
        {
            bool valid;
            UriUtility.Validate(ref uriString, out valid, enableHttpScheme, enableFileScheme);
            return valid;
        }

        public static bool Validate(ref string uriString, bool enableHttpScheme, bool enableFileScheme, out Uri uri)
        {
            bool valid;
            UriUtility.Validate(ref uriString, out valid, enableHttpScheme, enableFileScheme, out uri);
            return valid;
        }

        public static void Validate(ref string uriString, out bool valid, bool enableHttpScheme, bool enableFileScheme)
        {
            Uri uri;
            UriUtility.Validate(ref uriString, out valid, enableHttpScheme, enableFileScheme, out uri);
        }


        public static void Validate(ref string uriString, out bool valid, bool enableHttpScheme, bool enableFileScheme, out Uri uri)
        {
            uri = null;

            try
            {
                // CreateUri lets a UriFormatException from its file-prefix retry escape, so this
                // catch turns that case into valid = false with uriString left unchanged.
                uri = CreateUri(uriString, enableHttpScheme, enableFileScheme);
            }
            catch (UriFormatException)
            {
            }

            if (uri != null)
            {
                if (uri.Scheme == Uri.UriSchemeFile)
                {
                    uriString = Uri.UnescapeDataString(uri.AbsoluteUri);
                }
                else // http://
                {
                    uriString = uri.AbsoluteUri;
                }

                valid = true;
            }
            else
            {
                valid = false;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Create uri.
        /// </summary>
        /// <param name="uriString">Uri string</param>
        /// <returns>Uri</returns>
        public static Uri CreateUri(string uriString, bool enableHttpScheme, bool enableFileScheme)
        {
            Uri uri = null;

            try
            {
                uri = new Uri(uriString);

                // Only http and file are filtered; any other scheme that parses, such as https, is
                // returned whatever the flags say.
                if (!enableHttpScheme && uri.Scheme == Uri.UriSchemeHttp)
                {
                    uri = null;
                }

                if (uri != null && !enableFileScheme && uri.Scheme == Uri.UriSchemeFile)
                {
                    uri = null;
                }
            }
            catch (UriFormatException)
            {
                if (enableHttpScheme)
                {
                    // validate if it's web address
                    try
                    {
                        // A bare host name with no scheme throws above and is rebuilt here with
                        // the http prefix.
                        uri = new Uri(Uri.UriSchemeHttp + Uri.SchemeDelimiter + uriString);
                    }
                    catch (UriFormatException)
                    {
                    }
                }

                if (uri == null && enableFileScheme)
                {
                    // assume that it's file path
                    uri = new Uri(Uri.UriSchemeFile + Uri.SchemeDelimiter + uriString);
                }
            }

            return uri;
        }

        #endregion
    }
}
