// Stand-in for CefSharp.Wpf's ChromiumWebBrowser: it renders no page. It shows the address it was
// sent to, becomes initialised when it is loaded, and reports each Load as a finished load.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace CefSharp.Wpf
{
    public class ChromiumWebBrowser : ContentControl, IDisposable
    {
        public static readonly DependencyProperty IsBrowserInitializedProperty = DependencyProperty.Register(
            nameof(IsBrowserInitialized), typeof(bool), typeof(ChromiumWebBrowser),
            new PropertyMetadata(false, (d, e) => ((ChromiumWebBrowser) d).IsBrowserInitializedChanged?.Invoke(d, e)));

        private readonly Dictionary<string, object> _jsObjects = new Dictionary<string, object>();

        public ChromiumWebBrowser()
        {
            Loaded += (sender, args) => IsBrowserInitialized = true;
        }

        public event DependencyPropertyChangedEventHandler IsBrowserInitializedChanged;

        public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;

        public bool IsBrowserInitialized
        {
            get => (bool) GetValue(IsBrowserInitializedProperty);
            private set => SetValue(IsBrowserInitializedProperty, value);
        }

        public string Address { get; private set; }

        public void RegisterJsObject(string name, object objectToBind)
        {
            // Kept by name as the page would see it; no page runs here to call it.
            _jsObjects[name] = objectToBind;
        }

        public void Load(string url)
        {
            Address = url;
            Content = url;
            LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(false));
            LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(true));
        }

        public void Dispose()
        {
            _jsObjects.Clear();
            Content = null;
        }
    }
}
