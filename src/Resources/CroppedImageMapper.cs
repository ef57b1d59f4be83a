/*
 * Builds each cropped image once, up front and in key order, then serves lookups by key.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Velnolor.DesktopOrdbog.Resources
{
    public class CroppedImageMapper
    {
        private readonly Dictionary<string, BitmapSource> _cache;

        public CroppedImageMapper(BitmapSource bitmapSource, IEnumerable<string> keys, Func<int, Int32Rect> indexToRect)
        {
            _cache = new Dictionary<string, BitmapSource>();
            // Each key's position in the sequence, counted from 0, picks its rectangle.
            var i = 0;
            foreach (var key in keys)
            {
                // Dictionary.Add throws on a repeated key, so keys must be unique.
                _cache.Add(key, new CroppedBitmap(bitmapSource, indexToRect(i)));
                i++;
            }
        }

        public BitmapSource GetImage(string key)
        {
            BitmapSource result;
            if (_cache.TryGetValue(key, out result))
                return result;
            // An unknown key throws rather than returning null.
            throw new Exception("Image not found with key:" + key);
        }
    }
}
