using System;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;

namespace Velnolor.DesktopOrdbog
{
    public static class WpfExtensions
    {
        /// <summary>
        /// How near, in pixels, an edge pulls a dropped window onto it.
        /// </summary>
        private const double SnapDistance = 10;

        /// <summary>
        /// The screen the window is on; before it has a handle, the primary screen.
        /// </summary>
        public static Screen GetScreen(Window window)
        {
            var handle = new WindowInteropHelper(window).Handle;
            return handle == IntPtr.Zero ? Screen.PrimaryScreen : Screen.FromHandle(handle);
        }

        /// <summary>
        /// The working area of the window's screen, in device pixels.
        /// </summary>
        public static Rectangle GetWorkingArea(this Window window)
        {
            return GetScreen(window).WorkingArea;
        }

        /// <summary>
        /// The working area in WPF units, the units of Left and Top: device pixels divided by the
        /// window's DPI ratio, rounded to whole units.
        /// </summary>
        public static Rectangle GetWorkingAreaInUnits(this Window window)
        {
            var area = GetWorkingArea(window);
            var dpiRatio = DpiUtils.GetDpiRatio(window);
            return Rectangle.FromLTRB((int) Math.Round(area.Left / dpiRatio), (int) Math.Round(area.Top / dpiRatio),
                (int) Math.Round(area.Right / dpiRatio), (int) Math.Round(area.Bottom / dpiRatio));
        }

        /// <summary>
        /// Moves a position onto min, or onto max - size, when it lies within SnapDistance of that
        /// edge; else returns it unchanged.
        /// </summary>
        public static double SnapTo(double min, double max, double position, double size)
        {
            if (Math.Abs(position - min) <= SnapDistance) return min;
            if (Math.Abs(position + size - max) <= SnapDistance) return max - size;
            return position;
        }
    }
}
