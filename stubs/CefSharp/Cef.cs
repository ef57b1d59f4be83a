// Stand-in for CefSharp's Cef set-up: it only records that the set-up ran once; no Chromium starts.
namespace CefSharp
{
    public class CefSettings
    {
        public string CachePath { get; set; }
    }

    public static class Cef
    {
        public static bool IsInitialized { get; private set; }

        public static bool Initialize(CefSettings settings)
        {
            // Like the real set-up, a second call in one process fails.
            if (IsInitialized) return false;
            IsInitialized = true;
            return true;
        }
    }
}
