/*
 * Runs the search bar window. It loads position and width from settings, owns a companion result
 * window created once the bar has loaded, and moves focus between the search box and that result
 * list. The last activated window is tracked in one field. When none is active, a timer can hide
 * the results and shrink a floating bar into a thin strip on the screen edge it touches, and a
 * later activation grows it back. All size changes run through one reused storyboard whose end
 * values are written back as local values when it finishes or is cut short. Dragging, snapping and
 * shrinking apply only when no docking edge is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using Velnolor.DesktopOrdbog.AppBar;
using Velnolor.DesktopOrdbog.Handlers;
using Velnolor.DesktopOrdbog.Properties;
using Velnolor.DesktopOrdbog.ViewModels;
using DataObject = System.Windows.DataObject;
using DragEventArgs = System.Windows.DragEventArgs;
using Point = System.Windows.Point;
using Rectangle = System.Drawing.Rectangle;

namespace Velnolor.DesktopOrdbog.Windows
{
    public partial class MainWindow : IDisposable
    {
        /// <summary>
        /// Cursor in effect before a resize-thumb drag, restored when the drag completes.
        /// </summary>
        Cursor _cursor;
        private BrowserWindow _browserWindow;
        /// <summary>
        /// Height of the expanded bar; restores, snapping and the saved pre-shrink rectangle all
        /// use it.
        /// </summary>
        private const double _windowHeight = 50;
        private readonly MainViewModel _mainViewModel;

        /// <summary>
        /// Whichever of this window, the browser window or the settings dialog was last activated;
        /// null means none, and the hide timer checks for that.
        /// </summary>
        Window _activeWindow;
        /// <summary>
        /// Set when a left-button drag starts, so the button-up handler snaps and resizes only
        /// after a move this window began.
        /// </summary>
        bool _inMove;
        /// <summary>
        /// Non-null only while the bar is shrunk; holds the rectangle to restore, and the
        /// storyboard's completion handler reads it to decide whether to show results.
        /// </summary>
        private Rect? _preMicronizeDimentions;

        /// <summary>
        /// FillBehavior.Stop makes animated values fall back when the storyboard ends, so the
        /// handlers write the end values as local values.
        /// </summary>
        private readonly Storyboard _myStoryboard;
        /// <summary>
        /// Target of the most recently begun animation, applied on completion or when StopAnimation
        /// cuts one short.
        /// </summary>
        private Rect _animationToSizeEndValues;
        private readonly GetSelectedTextHandler _getSelectedTextHandler;

        public MainWindow()
        {
            WindowStartupLocation = WindowStartupLocation.Manual;
            InitializeComponent();
            _mainViewModel = new MainViewModel(this);
            DataContext = _mainViewModel;
            _mainViewModel.PropertyChanged += OnMainViewModelPropertyChanged;
            _mainViewModel.SearchPerformed += OnSearchPerformed;
            // The window starts as wide as its screen, while the panel's width comes from the
            // saved setting through the view model; mouse-up and AnimateToSize later bring the
            // window down to the panel.
            var screenRect = WpfExtensions.GetScreen(this).Bounds;

            Left = Settings.Default.Left;
            Top = Settings.Default.Top;
            Width = screenRect.Width;
            _mainViewModel.Width = Settings.Default.Width;
            _myStoryboard = new Storyboard {FillBehavior = FillBehavior.Stop};
            // Runs after the animated values have been released; when no shrink is pending the bar
            // has just grown back, so the result window is reshown if it has a result.
            _myStoryboard.Completed += (sender, args) =>
            {
                Left = _animationToSizeEndValues.Left;
                Top = _animationToSizeEndValues.Top;
                Width = _animationToSizeEndValues.Width;
                Height = _animationToSizeEndValues.Height;
                if (!_preMicronizeDimentions.HasValue)
                {
                    _browserWindow?.ShowIfSearchResult();
                }
            };
            // Every paste into the search box, drops included, passes through OnPaste.
            DataObject.AddPastingHandler(SearchText, OnPaste);
            _getSelectedTextHandler = new GetSelectedTextHandler();
        }

        public GetSelectedTextHandler GetSelectedTextHandler => _getSelectedTextHandler;

        private void OnSearchPerformed(object sender, SearchPerformedEventArgs e)
        {
            // Only a search for the text still in the box moves focus to the result list;
            // _browserWindow is assigned in OnLoaded.
            if (SearchText.Text == e.SearchText)
            {
                _browserWindow._webBrowser.Focus();
                _browserWindow.SetFocusOnResultList();
            }
        }

        void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            // Only Unicode text, with conversion allowed, is rewritten; other formats paste
            // unchanged.
            if (e.SourceDataObject.GetDataPresent(System.Windows.DataFormats.UnicodeText, true))
            {
                // A drop replaces the box's whole content instead of inserting into it.
                if (e.IsDragDrop)
                {
                    SearchText.Clear();
                }
                string pastedText = e.SourceDataObject.GetData(System.Windows.DataFormats.UnicodeText, true) as string;
                pastedText = CleanupClipboard(pastedText);
                // Replacing the DataObject makes WPF paste the cleaned text instead of the
                // original.
                var data = new DataObject();
                data.SetData(System.Windows.DataFormats.Text, pastedText);
                e.DataObject = data;
            }
        }

        /// <summary>
        /// Collapses each run of whitespace or control characters into one space and drops such
        /// runs at both ends. For example, "\r\n  foo\t\tbar\n" gives "foo bar": the leading run is
        /// skipped because whiteSpaceStart starts true, the two tabs become one space, and Trim
        /// removes the space left by the final newline.
        /// </summary>
        private static string CleanupClipboard(string s)
        {
            if (s == null) return null;
            var result = new StringBuilder(s.Length);

            bool whiteSpaceStart = true;
            foreach (var c in s)
            {
                if (char.IsControl(c) || char.IsWhiteSpace(c))
                {
                    if (!whiteSpaceStart)
                    {
                        whiteSpaceStart = true;
                        result.Append(' ');
                    }
                }
                else
                {
                    result.Append(c);
                    whiteSpaceStart = false;
                }
            }
            return result.ToString().Trim();
        }

        private void OnMainViewModelPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Closing the search-direction pop-up gives focus back to the search box.
            if (propertyChangedEventArgs.PropertyName == nameof(_mainViewModel.SearchDirectionPopUpOpen) &&
                !_mainViewModel.SearchDirectionPopUpOpen)
            {
                SearchText.Focus();
            }
        }

        public void Dispose()
        {
            // Later calls find the field null and return without closing again.
            if (_browserWindow == null) return;
            _browserWindow.Close();
            _browserWindow = null;
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += OnDisplaySettingsChanged;
            _browserWindow = new BrowserWindow(this, _mainViewModel);
            // Showing and then hiding creates the browser window while keeping it out of sight.
            _browserWindow.Show();
            _browserWindow.Visibility = Visibility.Hidden;
            _mainViewModel.BrowserWindow = _browserWindow;
            // The browser window's activation feeds the same handlers as this window's, so
            // activating either one counts as the user being present.
            _browserWindow.Activated += OnActivated;
            _browserWindow.Deactivated += OnDeactivated;
            // ApplySettings writes to _browserWindow, so it runs only after that window exists.
            ApplySettings();
        }

        /// <summary>
        /// Applies docking edge, topmost flags and browser size; runs at load and after the
        /// settings dialog returns true.
        /// </summary>
        void ApplySettings()
        {
            AppBarFunctions.SetAppBar(this, Settings.Default.Edge);
            Topmost = Settings.Default.TopMost;
            _browserWindow.Topmost = Settings.Default.TopMostResult;
            _browserWindow.Width = Settings.Default.BrowserWidth;
            _browserWindow.Height = Settings.Default.BrowserHeight;
        }

        void OnDisplaySettingsChanged(object sender, EventArgs e)
        {
            // Only a floating bar is corrected. It is restored to full size, then any Top or Left
            // outside the working area moves to that area's top or left; for example, Top 1500
            // with an area spanning 0 to 1040 becomes 0.
            if (Settings.Default.Edge == AppBarEdge.None)
            {
                UnMicronize();
                var screenRect = WpfExtensions.GetWorkingAreaInUnits(this);
                if ((int) Top < screenRect.Top || (int) Top > screenRect.Bottom)
                    Top = screenRect.Top;
                if ((int) Left < screenRect.Left || (int) Left > screenRect.Right)
                    Left = screenRect.Left;
            }
        }

        void OnActivated(object sender, EventArgs e)
        {
            // Activation of any tracked window restores a shrunk bar before recording which window
            // is active.
            UnMicronize();
            SetActiveWindow((Window)sender);
            // Only this window's own activation selects the search text; the browser window keeps
            // its focus.
            if (sender == this)
            {
                SearchText.Focus();
                SearchText.SelectAll();
            }
        }

        void OnDeactivated(object sender, EventArgs e)
        {
            // Ignored unless sender is the tracked window, so a late deactivation of a window
            // already replaced does not start the hide timer.
            ClearActiveWindow((Window) sender);
            Topmost = Settings.Default.TopMost;
        }

        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
            // The result window follows the bar only while it is visible.
            if (_browserWindow != null && _browserWindow.Visibility == Visibility.Visible)
                _browserWindow.PositionRelativeToParent();
        }

        private void UnMicronize()
        {
            // The saved rectangle is cleared before animating, so the completion handler sees null
            // and reshows the results.
            if (_preMicronizeDimentions != null && Settings.Default.Edge == AppBarEdge.None)
            {
                var dimentions = _preMicronizeDimentions.Value;
                _preMicronizeDimentions = null;
                AnimateToSize(dimentions);
            }
        }

        private void Micronize()
        {
            // Shrinking needs a floating bar and both hide settings on.
            if (Settings.Default.Edge == AppBarEdge.None && Settings.Default.HideInactive &&
                Settings.Default.HideInactiveResult)
            {
                // Edges are tried in the order top, bottom, left, right, and the first match
                // shrinks the bar to a strip MinimizedPixels thick along that edge. For example,
                // with an area bottom of 1040, Top 990, Height 50 and MinimizedPixels 4, the
                // bottom test matches and the target is Top 1036 with Height 4. With no match, the
                // saved rectangle is cleared, so UnMicronize later does nothing.
                Rectangle screenRect = WpfExtensions.GetWorkingAreaInUnits(this);
                _preMicronizeDimentions = new Rect(Left, Top, MainPanel.ActualWidth, _windowHeight);
                // Edges are compared as whole units, so a bar must lie exactly on an edge;
                // snapping on drop puts it there.
                if ((int) Top == screenRect.Top)
                    AnimateToSize(new Rect(Left, Top, MainPanel.ActualWidth,
                        Settings.Default.MinimizedPixels));
                else if ((int) (Top + Height) == screenRect.Bottom)
                    AnimateToSize(new Rect(Left, screenRect.Bottom - Settings.Default.MinimizedPixels,
                        MainPanel.ActualWidth, Settings.Default.MinimizedPixels));
                else if ((int) Left == screenRect.Left)
                    AnimateToSize(new Rect(Left, Top, Settings.Default.MinimizedPixels,
                        _windowHeight));
                else if ((int) (Left + MainPanel.ActualWidth) == screenRect.Right)
                    AnimateToSize(new Rect(screenRect.Right - Settings.Default.MinimizedPixels, Top,
                        Settings.Default.MinimizedPixels, _windowHeight));
                else _preMicronizeDimentions = null;
            }
        }

        private void AnimateToSize(Rect endValues)
        {
            // Horizontal moves and width take 1000 ms, vertical moves and height take 400 ms, and
            // each eases in and out for 40 percent of its time.
            var animationDuration = new Duration(TimeSpan.FromMilliseconds(1000));
            var heightDuration = new Duration(TimeSpan.FromMilliseconds(400));
            // Stopping first snaps any running animation to its target and empties the storyboard,
            // so children do not pile up.
            StopAnimation();
            // A property within 0.1 of its target gets no animation.
            if (Math.Abs(Left - endValues.Left) > 0.1)
            {
                var leftAnimation = new DoubleAnimation
                {
                    To = endValues.Left,
                    Duration = animationDuration,
                    AccelerationRatio = 0.4,
                    DecelerationRatio = 0.4
                };
                Storyboard.SetTargetProperty(leftAnimation, new PropertyPath(Window.LeftProperty));
                _myStoryboard.Children.Add(leftAnimation);
            }
            if (Math.Abs(Top - endValues.Top) > 0.1)
            {
                var topAnimation = new DoubleAnimation
                {
                    To = endValues.Top,
                    Duration = heightDuration,
                    AccelerationRatio = 0.4,
                    DecelerationRatio = 0.4
                };
                Storyboard.SetTargetProperty(topAnimation, new PropertyPath(Window.TopProperty));
                _myStoryboard.Children.Add(topAnimation);
            }
            // A window wider than the panel, such as the screen-wide start, is cut to the panel
            // first, so the width animation starts from the panel width.
            if (Width > MainPanel.ActualWidth)
            {
                Width = MainPanel.ActualWidth;
            }
            if (Math.Abs(Width - endValues.Width) > 0.1)
            {
                var widthAnimation = new DoubleAnimation
                {
                    To = endValues.Width,
                    Duration = animationDuration,
                    AccelerationRatio = 0.4,
                    DecelerationRatio = 0.4
                };
                Storyboard.SetTargetProperty(widthAnimation, new PropertyPath(FrameworkElement.WidthProperty));
                _myStoryboard.Children.Add(widthAnimation);
            }
            if (Math.Abs(Height - endValues.Height) > 0.1)
            {
                var heightAnimation = new DoubleAnimation
                {
                    To = endValues.Height,
                    Duration = heightDuration,
                    AccelerationRatio = 0.4,
                    DecelerationRatio = 0.4
                };
                Storyboard.SetTargetProperty(heightAnimation, new PropertyPath(FrameworkElement.HeightProperty));
                _myStoryboard.Children.Add(heightAnimation);
            }
            // Stored before Begin because the completion handler and StopAnimation both read it.
            _animationToSizeEndValues = endValues;
            // Passing true makes the storyboard controllable, which the Stop call in StopAnimation
            // needs.
            _myStoryboard.Begin(this,true);
        }

        private void StopAnimation()
        {
            // Stopping releases the animated values; writing the old target then leaves the window
            // where the interrupted animation was heading, not where it paused.
            if (HasAnimatedProperties)
            {
                _myStoryboard.Stop(this);
                Left = _animationToSizeEndValues.Left;
                Top = _animationToSizeEndValues.Top;
                Width = _animationToSizeEndValues.Width;
                Height = _animationToSizeEndValues.Height;
            }
            _myStoryboard.Children.Clear();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (Settings.Default.Edge == AppBarEdge.None)
            {
                _inMove = true;
                // DragMove runs the move loop until the button is released.
                DragMove();
            }
        }

        /// <summary>
        /// Never narrower than the panel's rendered width; for example, 200 with a 320 panel gives
        /// 320.
        /// </summary>
        public void ClearFixWidth(double newWidth)
        {
            var panelWidth = MainPanel.RenderSize.Width;
            Width = newWidth > panelWidth ? newWidth : panelWidth;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            // With SnapToEdges on, SnapTo adjusts Left and Top against the working area using the
            // panel width and bar height, and the window is then fitted to the panel.
            if (Settings.Default.Edge == AppBarEdge.None && _inMove)
            {
                _inMove = false;
                if (Settings.Default.SnapToEdges)
                {
                    Rectangle screenRect = WpfExtensions.GetWorkingAreaInUnits(this);
                    Left = WpfExtensions.SnapTo(screenRect.Left, screenRect.Right, Left, MainPanel.RenderSize.Width);
                    Top = WpfExtensions.SnapTo(screenRect.Top, screenRect.Bottom, Top, _windowHeight);
                }
                Width = MainPanel.RenderSize.Width;
                Height = _windowHeight;
            }
        }

        private void OnSettingsClick(object sender, RoutedEventArgs e)
        {
            // Position and sizes are saved before the dialog opens.
            PersistWindowSettings();
            try
            {
                _mainViewModel.ResultVisible = false;
                MainPanel.Effect = new BlurEffect();
                var svm = new SettingsViewModel(_mainViewModel);
                var window = new SettingsWindow(this, svm);
                // With the dialog marked active, this window's deactivation no longer matches
                // _activeWindow, so the hide timer does not start while the dialog is open.
                SetActiveWindow(window);
                bool? result = window.ShowDialog();
                if (result.HasValue && result.Value)
                {
                    ApplySettings();
                }
            }
            finally
            {
                // The blur is removed even if the dialog throws.
                MainPanel.Effect = null;
            }
        }

        private void OnResultToggleClick(object sender, RoutedEventArgs e)
        {
            _mainViewModel.ResultVisible = !_mainViewModel.ResultVisible;
            _browserWindow._webBrowser.Focus();
            // Focus moves to the result list whichever way visibility flips.
            _browserWindow.SetFocusOnResultList();
        }

        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            PersistWindowSettings();
            Close();
            // Shutdown ends the application after this window closes.
            Application.Current.Shutdown();
        }

        private void PersistWindowSettings()
        {
            Settings.Default.Left = Left;
            Settings.Default.Top = Top;
            // The panel's rendered width is saved, not the window's, which may still be
            // screen-wide.
            Settings.Default.Width = MainPanel.RenderSize.Width;
            Settings.Default.BrowserWidth = _browserWindow.Width;
            Settings.Default.BrowserHeight = _browserWindow.Height;
            Settings.Default.Save();
        }

        private void OnResizeThumbDragStarted(object sender, DragStartedEventArgs e)
        {
            // While dragging, the window spans the screen so the growing panel is not clipped.
            Width = WpfExtensions.GetScreen(this).Bounds.Width;
            _cursor = Cursor;
            Cursor = Cursors.SizeWE;
        }

        private void OnResizeThumbDragCompleted(object sender, DragCompletedEventArgs e)
        {
            Cursor = _cursor;
            // Saving here keeps the new panel width.
            PersistWindowSettings();
        }

        private void OnResizeThumbDragDelta(object sender, DragDeltaEventArgs e)
        {
            // The new width comes from the panel's current width; for example, a 300 panel dragged
            // by -120 against a MinWidth of 250 yields 180, and then 250.
            double width = MainPanel.ActualWidth + e.HorizontalChange;
            // Widths below MainPanel.MinWidth fall back to it.
            width = (width > MainPanel.MinWidth) ? width : MainPanel.MinWidth;
            _mainViewModel.Width = width;
        }

        private void SetActiveWindow(Window window)
        {
            _activeWindow = window;
        }

        private void ClearActiveWindow(Window window)
        {
            // Deactivation of an untracked window leaves the state alone.
            if (_activeWindow != window) return;

            _activeWindow = null;
            if (Settings.Default.HideInactiveResult)
            {
                // Each deactivation gets its own one-shot timer that waits HideDelay.
                var timer = new System.Windows.Threading.DispatcherTimer
                {
                    Interval = Settings.Default.HideDelay
                };
                timer.Start();
                timer.Tick += (s, args) =>
                {
                    timer.Stop();
                    // An activation during the delay sets _activeWindow again, which cancels the
                    // hide; the setting is read again when the timer fires.
                    if (_activeWindow == null)
                    {
                        if (Settings.Default.HideInactiveResult)
                        {
                            _mainViewModel.ResultVisible = false;
                        }
                        Micronize();
                    }
                };
            }
        }

        public void OnSearchFieldPaste()
        {
            // Text selected in the control that is active outside the bar, with tabs, line feeds
            // and carriage returns removed.
            var selectedText = _getSelectedTextHandler.TryGetSelectedTextFromActiveControl();
            if(!string.IsNullOrEmpty(selectedText))
            {
                selectedText = Regex.Replace(selectedText, @"\t|\n|\r", "");
            }

            UnMicronize();
            // Focus, selection, activation and search run 200 ms after the bar starts growing
            // back.
            var timer = new System.Windows.Threading.DispatcherTimer { Interval = new TimeSpan(0, 0, 0,0, 200) };
            timer.Start();
            timer.Tick += (s, args) =>
            {
                timer.Stop();
                SearchText.Focus();
                SearchText.SelectAll();
                Activate();
                // Null and an empty string only focus the box.
                if (string.IsNullOrEmpty(selectedText)) return;
                SearchText.Text = selectedText.Replace(Environment.NewLine, "");
                _mainViewModel.PerformSearch();
            };
        }

        public void OnSearchFieldFocus()
        {
            // Same steps as OnSearchFieldPaste, but immediate and without a search.
            UnMicronize();
            SearchText.Focus();
            SearchText.SelectAll();
            Activate();
        }

        public void OnSetFocusOnResultList()
        {
            UnMicronize();
            // Focus goes to the browser window, then its web browser control, then its result
            // list.
            _browserWindow.Focus();
            _browserWindow._webBrowser.Focus();
            _browserWindow.SetFocusOnResultList();
        }
    }
}
