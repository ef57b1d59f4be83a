using System;
using System.Windows;
using System.Windows.Controls;

namespace Velnolor.DesktopOrdbog.Windows
{
    public class AttachedWindow : Window
    {
        public AttachedWindow()
        {
        }

        protected AttachedWindow(Window parent)
            : this()
        {
            Owner = parent;
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Runs only once; later placement comes from explicit calls.
            Loaded -= OnLoaded;
            PositionRelativeToParent();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Detaches from the parent once closed.
            Owner = null;
        }

        public void PositionRelativeToParent()
        {
            if (double.IsNaN(Height))
            {
                // Fix for BUG-2016-002 - Hvis Height = NaN, så er vinduet ikke gjort færdigt. Materiale vises så ikke korrekt.
                return;
            }

            var parent = Owner;
            var workingArea = parent.GetWorkingArea();
            var dpiRatio = DpiUtils.GetDpiRatio(parent);

            // Hvis der er plads under parent, så vis nederst, eller over hvis der mangler plads
            var below = parent.Top + parent.Height + Height <= workingArea.Bottom / dpiRatio
                        || parent.Top - Height < workingArea.Top / dpiRatio;
            // Below also wins when there is no room above either, so the window may then run past
            // the bottom edge.
            var top = below ? parent.Top + parent.Height : parent.Top - Height;
            var right = workingArea.Right / dpiRatio;
            var left = parent.Left + Width > right ? right - Width : parent.Left;

            if (left < 0)
            {
                left = 0;
                // The parent moves too, so both windows keep the same left edge at zero.
                parent.Left = 0;
            }

            Top = top;
            Left = left;
        }
    }
}
