using System;
using Velnolor.DesktopOrdbog.Properties;

namespace Velnolor.DesktopOrdbog
{
    /// <summary>
    /// The site's addresses, all under the SiteUrl setting: the start page is SiteUrl itself, a
    /// search result is SiteUrl + "search?direction=…&amp;q=…" and a login ends on SiteUrl + "token…".
    /// </summary>
    public static class SiteUrlBuilder
    {
        private const string SearchPath = "search?";
        private const string TokenPath = "token";

        private static string SiteUrl => Settings.Default.SiteUrl;

        public static string GetStartPageUrl()
        {
            return SiteUrl;
        }

        public static string GetSearchResultPageUrl(string searchDirection, string searchText)
        {
            return SiteUrl + SearchPath + "direction=" + Uri.EscapeDataString(searchDirection) + "&q=" +
                   Uri.EscapeDataString(searchText);
        }

        /// <summary>
        /// True for any address on the site; false for another site and for null.
        /// </summary>
        public static bool IsSiteUrl(string url)
        {
            return url != null && url.StartsWith(SiteUrl, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsSearchResultUrl(string url)
        {
            return IsSitePath(url, SearchPath);
        }

        public static bool IsTokenUrl(string url)
        {
            return IsSitePath(url, TokenPath);
        }

        private static bool IsSitePath(string url, string path)
        {
            return IsSiteUrl(url) &&
                   string.Compare(url, SiteUrl.Length, path, 0, path.Length, StringComparison.OrdinalIgnoreCase) == 0;
        }
    }
}
