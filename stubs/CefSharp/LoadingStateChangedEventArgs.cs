// Stand-in for CefSharp's LoadingStateChangedEventArgs: CanReload is true once a load has finished.
using System;

namespace CefSharp
{
    public class LoadingStateChangedEventArgs : EventArgs
    {
        public LoadingStateChangedEventArgs(bool canReload)
        {
            CanReload = canReload;
        }

        public bool CanReload { get; }
    }
}
