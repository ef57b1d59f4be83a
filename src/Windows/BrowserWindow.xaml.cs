/*
 * Hosts a Chromium browser in a window that follows its owner, and drives the dictionary site
 * through a state machine on VM.State. Once the browser is initialized, the start page loads under
 * GetConfig. Each finished load on a site URL injects the style script and may advance the state;
 * the login flow moves from StartLogin to FinishLogin to None as the browser leaves the site and
 * returns. Page script calls back through the registered GooDesktop object, whose updates run on
 * the UI thread.
 */
using System;
using System.Runtime;
using System.Windows;
using System.Windows.Interop;
using Velnolor.DesktopOrdbog.Properties;
using Velnolor.DesktopOrdbog.ViewModels;
using log4net;
using CefSharp;
using CefSharp.Wpf;
using System.Text.RegularExpressions;
using System.Windows.Media;

namespace Velnolor.DesktopOrdbog.Windows
{
    public sealed partial class BrowserWindow
    {
        /// <summary>
        /// Object exposed to page script as GooDesktop; Init and UpdatedProfile both run the same
        /// update.
        /// </summary>
        private class GooDesktopJsCallback
        {
            private readonly BrowserWindow _browserWindow;
            public GooDesktopJsCallback(BrowserWindow browserWindow)
            {
                _browserWindow = browserWindow;
            }

            public void UpdatedProfile(object app)
            {
                Update(app);
            }

            public void Init(object app)
            {
                Update(app);
            }

            /// <summary>
            /// If app is not a string-keyed dictionary, dict is null, the token is empty and search
            /// directions are populated with null. Invoke is synchronous, so the calling thread
            /// waits until the UI thread has applied the update.
            /// </summary>
            private void Update(object app)
            {
                var dict = app as System.Collections.Generic.IDictionary<string, object>;
                var token = dict?["authTicketAsString"] as string ?? string.Empty;

                _browserWindow.Dispatcher.Invoke(() =>
                {
                    _browserWindow.VM.PopulateSearchDirections(dict);
                    if (!string.IsNullOrWhiteSpace(token))
                    {
                        _browserWindow.VM.ParseJsonAuthTicket(token);
                    }
                });
            }
        }

        private readonly ILog _log = LogManager.GetLogger(typeof(BrowserWindow));

        internal readonly MainViewModel VM;
        public ChromiumWebBrowser _webBrowser = null;
        private readonly string _styleHacks;
        /// <summary>
        /// Windows message sent when a move or resize loop of this window ends.
        /// </summary>
        private const int WM_EXITSIZEMOVE = 0x0232;

        public BrowserWindow(Window parent, MainViewModel vm)
            : base(parent)
        {
            InitializeComponent();
            Width = Settings.Default.BrowserWidth;
            Height = Settings.Default.BrowserHeight;

            VM = vm;
            DataContext = VM;
            // The cleaned CSS is inserted into the script template at {0}, giving one script that
            // ApplyStyleHacks runs after each site page load.
            _styleHacks = string.Format(Properties.Resources.InjectScript, CleanCss(Properties.Resources.StyleHacks));

            // Runs after VM is set and the markup is initialized, because it builds a
            // SettingsViewModel from VM and adds the browser to BrowserGrid.
            StartBrowser();
            Loaded += OnLoaded;
        }

        private static string CleanCss(string css)
        {
            var commentRegex = new Regex(@"\/\*.*?\*\/", RegexOptions.Singleline);
            css = commentRegex.Replace(css, "");
            css = css.Replace("\r\n", " ").Replace("  ", " ");
            return css;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // The window handle exists only once the window is loaded, so the hook is added here.
            var source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            source.AddHook(WndProc);
        }

        private static readonly TimeSpan MinSearchPeriod = TimeSpan.FromSeconds(5);
        private DateTime _currentUrlTime = DateTime.MinValue;
        private string _currentUrl;
        private bool _isShowingDevTools;

        /// <summary>
        /// Returns zero without setting handled, so every message keeps its normal processing;
        /// after the user moves or resizes this window, it snaps back beside the owner.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if ((msg == WM_EXITSIZEMOVE) && (Visibility == Visibility.Visible))
            {
                PositionRelativeToParent();
            }

            return IntPtr.Zero;
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            if (_webBrowser != null)
            {
                StopBrowser();
            }
        }

        private void StartBrowser()
        {
            var settingsViewModel = new SettingsViewModel(VM);

            _webBrowser = BrowserFactory.Create(settingsViewModel);

            var jsCallback = new GooDesktopJsCallback(this);

            _webBrowser.RegisterJsObject("GooDesktop", jsCallback);
            _webBrowser.LoadingStateChanged += WebBrowserLoadingStateChanged;
            _webBrowser.IsBrowserInitializedChanged += WebBrowserOnIsBrowserInitializedChanged;

            var index = BrowserGrid.Children.Add(_webBrowser);
            RenderOptions.SetBitmapScalingMode(BrowserGrid.Children[index], BitmapScalingMode.HighQuality);
        }

        private void StopBrowser()
        {
            // Handlers are removed before the browser is destroyed so no late event reaches the
            // closing window; clearing the field makes OnClosed skip any second teardown.
            _webBrowser.LoadingStateChanged -= WebBrowserLoadingStateChanged;
            _webBrowser.IsBrowserInitializedChanged -= WebBrowserOnIsBrowserInitializedChanged;

            BrowserGrid.Children.Remove(_webBrowser);
            BrowserFactory.Destroy(_webBrowser);
            _webBrowser = null;
        }

        private void WebBrowserOnIsBrowserInitializedChanged(object sender,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            // The event fires on every change, but config is requested only when the browser
            // becomes initialized.
            if (_webBrowser.IsBrowserInitialized)
            {
                RequestConfig();
            }
        }

        private void WebBrowserLoadingStateChanged(object sender, LoadingStateChangedEventArgs loadingStateChangedEventArgs)
        {
            // Only events with CanReload set are handled; the work is posted to the window's
            // dispatcher before it reads the address or VM.
            if (loadingStateChangedEventArgs.CanReload)
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Apply this only on our site
                    var isSiteUrl = SiteUrlBuilder.IsSiteUrl(_webBrowser.Address);
                    if (isSiteUrl)
                    {
                        ApplyStyleHacks();
                    }

                    // Non-site pages still go to OnLoadCompleted during StartLogin, so leaving the
                    // site for the login page moves the state to FinishLogin.
                    if (isSiteUrl || VM.State == ApplicationState.StartLogin)
                    {
                        OnLoadCompleted(_webBrowser.Address);
                    }
                }));
            }
        }

        private void OnLoadCompleted(string url)
        {
            _log.Debug("LoadComplete " + url);
            switch (VM.State)
            {
                case ApplicationState.GetConfig:
                    if (SiteUrlBuilder.IsSiteUrl(url))
                    {
                        VM.State = ApplicationState.None;
                    }

                    break;
                case ApplicationState.StartLogin:
                    if (!SiteUrlBuilder.IsSiteUrl(url))
                    {
                        VM.State = ApplicationState.FinishLogin;
                    }
                    else if (SiteUrlBuilder.IsTokenUrl(url))
                    {
                        // A token URL is also a site URL, so the recursive call lands in
                        // FinishLogin and goes straight to None, hiding the results.
                        VM.State = ApplicationState.FinishLogin;
                        OnLoadCompleted(url);
                    }

                    break;
                case ApplicationState.FinishLogin:
                    if (SiteUrlBuilder.IsSiteUrl(url))
                    {
                        Dispatcher.Invoke(() => { VM.ResultVisible = false; });

                        VM.State = ApplicationState.None;
                    }

                    break;
                case ApplicationState.None:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void RequestConfig()
        {
            // State is set before loading, so the first site page that finishes loading clears
            // GetConfig back to None.
            VM.State = ApplicationState.GetConfig;
            NavigateTo(SiteUrlBuilder.GetStartPageUrl());
        }

        private void NavigateTo(string url)
        {
            // A request for the same URL, compared ignoring case, is skipped within
            // MinSearchPeriod: a repeat search 3 seconds later is ignored, and one 6 seconds later
            // reloads. Any different URL resets the timer.
            if (url.Equals(_currentUrl, StringComparison.InvariantCultureIgnoreCase))
            {
                if (DateTime.Now.Subtract(_currentUrlTime) < MinSearchPeriod)
                {
                    return; // Search for same thing within some time - skip it
                }
            }
            _currentUrl = url;
            _currentUrlTime = DateTime.Now;

            _log.Debug("navigate to " + url);
            _webBrowser.Load(url);
        }

        private void ApplyStyleHacks()
        {
            // Change the html to our needs
            _webBrowser.ExecuteScriptAsync(_styleHacks);
        }

        public void SetBrowserVisible(bool visible)
        {
            var browserVisibility = (visible) ? Visibility.Visible : Visibility.Hidden;
            if (browserVisibility == Visibility.Visible)
            {
                // Positioned before it becomes visible, so it appears already beside the owner.
                PositionRelativeToParent();
            }
            Visibility = browserVisibility;
        }

        public void Login()
        {
            // Local login is cleared and the state set to StartLogin before the page script starts
            // login, so the loads it triggers are read as the login flow.
            VM.Logout();
            VM.ResultVisible = true;
            VM.State = ApplicationState.StartLogin;
            _webBrowser.ExecuteScriptAsync("window.gooAppData.login();");
        }

        public void Logout()
        {
            _webBrowser.ExecuteScriptAsync("window.gooAppData.logout();");
            VM.Logout();
            VM.ResultVisible = false;
            VM.State = ApplicationState.None;
        }

        public void Search(string searchDirection, string searchText)
        {
            if (!string.IsNullOrWhiteSpace(searchText))
            {
                // Results are shown for any non-blank text, but navigation happens only once the
                // browser is initialized, using the trimmed text.
                VM.ResultVisible = true;

                if (_webBrowser.IsBrowserInitialized)
                {
                    var url = SiteUrlBuilder.GetSearchResultPageUrl(searchDirection, searchText.Trim());
                    NavigateTo(url);
                }
            }
        }
        public void SetFocusOnResultList()
        {
            _webBrowser.ExecuteScriptAsync("window.gooHelpers.setFocusOnResultList()");

        }

        public void ToggleDevTools()
        {
            // Needs an initialized browser and the AllowDevTools setting; _isShowingDevTools
            // records the last call, so calls alternate between show and close.
            if (!(_webBrowser.IsBrowserInitialized && Settings.Default.AllowDevTools))
            {
                return;
            }

            if (_isShowingDevTools)
            {
                _webBrowser.CloseDevTools();
            }
            else
            {
                _webBrowser.ShowDevTools();
            }

            _isShowingDevTools = !_isShowingDevTools;
        }

        public void ShowIfSearchResult()
        {
            // The results are shown and focused only when the current address is a search result
            // page.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (SiteUrlBuilder.IsSearchResultUrl(_webBrowser.Address))
                {
                    VM.ResultVisible = true;
                    _webBrowser.Focus();
                    SetFocusOnResultList();
                }
            }));
        }
    }
}
