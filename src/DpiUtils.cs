using System.Windows.Media;

namespace Velnolor.DesktopOrdbog
{
    public static class DpiUtils
    {
        /// <summary>
        /// Device pixels per WPF unit, 1.25 at 120 dpi. A visual not yet shown gets the system's
        /// ratio.
        /// </summary>
        public static double GetDpiRatio(Visual visual)
        {
            return VisualTreeHelper.GetDpi(visual).DpiScaleX;
        }
    }
}
