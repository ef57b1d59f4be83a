// Stand-in for CefSharp's browser extensions: no Chromium runs here, so a script or the developer
// tools are only written to the trace.
using System.Diagnostics;
using CefSharp.Wpf;

namespace CefSharp
{
    public static class WebBrowserExtensions
    {
        public static void ExecuteScriptAsync(this ChromiumWebBrowser browser, string script)
        {
            Trace.WriteLine("CefSharp stand-in runs no script on " + browser.Address + ": " + script);
        }

        public static void ShowDevTools(this ChromiumWebBrowser browser)
        {
            Trace.WriteLine("CefSharp stand-in has no developer tools to show for " + browser.Address);
        }

        public static void CloseDevTools(this ChromiumWebBrowser browser)
        {
            Trace.WriteLine("CefSharp stand-in has no developer tools to close for " + browser.Address);
        }
    }
}
