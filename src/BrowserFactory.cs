using System;
using System.IO;
using CefSharp;
using CefSharp.Wpf;
using Velnolor.DesktopOrdbog.ViewModels;

namespace Velnolor.DesktopOrdbog
{
    public static class BrowserFactory
    {
        /// <summary>
        /// A new browser control. Chromium is set up once a process, with a cache on disk so the
        /// site's login outlives the program.
        /// </summary>
        public static ChromiumWebBrowser Create(SettingsViewModel settings)
        {
            if (!Cef.IsInitialized)
            {
                Cef.Initialize(new CefSettings
                {
                    CachePath = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                        "Velnolor", "DesktopOrdbog", "Cache")
                });
            }

            return new ChromiumWebBrowser();
        }

        public static void Destroy(ChromiumWebBrowser browser)
        {
            browser.Dispose();
        }
    }
}
