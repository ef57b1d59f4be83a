/*
 * Crops named regions of one resource bitmap into a lookup, built on first use of the class.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Velnolor.DesktopOrdbog.Resources
{
    public static class CroppedImageCache
    {
        /// <summary>
        /// Keys map by position to 152x100 tiles 160 pixels apart, so "es" at index 2 starts at x
        /// 320.
        /// </summary>
        public static CroppedImageMapper Flags = new CroppedImageMapper(
            (BitmapSource)Application.Current.FindResource("FlagsImage"),
            new[]
            {
                "de", "fr", "es", "it", "latin", "se", "no", "da", "oup", "hr", "sprognaevn", "munksgaard", "ordbog",
                "samfund", "trane",
                "en",
            },
            index => new Int32Rect(index * 160, 0, 152, 100));
    }
}
