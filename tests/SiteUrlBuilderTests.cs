/*
 * Checks SiteUrlBuilder against Settings.Default.SiteUrl. A search URL is the site address plus
 * search with direction and an escaped query. The three Is checks tell search, start and token
 * pages apart, and reject null and foreign addresses.
 */
using Velnolor.DesktopOrdbog.Properties;
using Xunit;

namespace Velnolor.DesktopOrdbog.Tests
{
    public class SiteUrlBuilderTests
    {
        private static readonly string Site = Settings.Default.SiteUrl;

        [Fact]
        public void SearchUrlEscapesTheTextAndIsASearchResultOnTheSite()
        {
            var url = SiteUrlBuilder.GetSearchResultPageUrl("da", "blå & grøn/rød");

            // Percent-escaping gives å as %C3%A5, a space as %20, & as %26 and / as %2F, so the
            // text cannot add query parameters.
            Assert.Equal(Site + "search?direction=da&q=bl%C3%A5%20%26%20gr%C3%B8n%2Fr%C3%B8d", url);
            Assert.True(SiteUrlBuilder.IsSiteUrl(url));
            Assert.True(SiteUrlBuilder.IsSearchResultUrl(url));
            Assert.False(SiteUrlBuilder.IsTokenUrl(url));
        }

        [Fact]
        public void StartPageIsOnTheSiteButNoSearchResult()
        {
            var url = SiteUrlBuilder.GetStartPageUrl();

            Assert.True(SiteUrlBuilder.IsSiteUrl(url));
            Assert.False(SiteUrlBuilder.IsSearchResultUrl(url));
            Assert.False(SiteUrlBuilder.IsTokenUrl(url));
        }

        [Fact]
        public void TokenUrlIsASiteUrl()
        {
            // Upper-casing the site part shows that the site match ignores case.
            var url = Site.ToUpperInvariant() + "token#access_token=abc";

            Assert.True(SiteUrlBuilder.IsTokenUrl(url));
            Assert.True(SiteUrlBuilder.IsSiteUrl(url));
        }

        /// <summary>
        /// The foreign address contains token and search later on, so each check must match from
        /// the site address rather than anywhere in the URL.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("https://login.example.org/token?next=search?q=x")]
        public void ForeignOrMissingAddressIsNoSiteUrl(string url)
        {
            Assert.False(SiteUrlBuilder.IsSiteUrl(url));
            Assert.False(SiteUrlBuilder.IsSearchResultUrl(url));
            Assert.False(SiteUrlBuilder.IsTokenUrl(url));
        }
    }
}
