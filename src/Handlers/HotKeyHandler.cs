using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using log4net;
using Velnolor.DesktopOrdbog.Windows;

namespace Velnolor.DesktopOrdbog.Handlers
{
    /// <summary>
    /// The program's global hotkeys, registered on the search bar's window while it is open:
    /// Ctrl+Alt+O searches the text selected in the program in front, Ctrl+Alt+S puts the caret in
    /// the search box, Ctrl+Alt+R moves focus to the result list.
    /// </summary>
    public class HotKeyHandler
    {
        private const int WM_HOTKEY = 0x0312;
        private const uint MOD_ALT = 0x0001;
        private const uint MOD_CONTROL = 0x0002;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

        [DllImport("user32.dll")]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        private readonly ILog _log = LogManager.GetLogger(typeof(HotKeyHandler));
        private readonly MainWindow _mainWindow;
        // The hotkey ids are the indexes; the letter's virtual key code is its upper-case character.
        private readonly char[] _keys = {'O', 'S', 'R'};
        private readonly Action[] _actions;
        private IntPtr _handle;

        public HotKeyHandler(MainWindow mainWindow)
        {
            _mainWindow = mainWindow;
            _actions = new Action[]
            {
                mainWindow.OnSearchFieldPaste,
                mainWindow.OnSearchFieldFocus,
                mainWindow.OnSetFocusOnResultList
            };
            mainWindow.SourceInitialized += (sender, args) => Register();
            mainWindow.Closed += (sender, args) => Unregister();
        }

        private void Register()
        {
            _handle = new WindowInteropHelper(_mainWindow).Handle;
            HwndSource.FromHwnd(_handle).AddHook(WndProc);
            for (var id = 0; id < _keys.Length; id++)
            {
                if (!RegisterHotKey(_handle, id, MOD_CONTROL | MOD_ALT, _keys[id]))
                {
                    // Another program holds the key; the others still work.
                    _log.Warn("Ctrl+Alt+" + _keys[id] + " is taken, error " + Marshal.GetLastWin32Error());
                }
            }
        }

        private void Unregister()
        {
            for (var id = 0; id < _keys.Length; id++)
            {
                UnregisterHotKey(_handle, id);
            }
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_HOTKEY && wParam.ToInt32() >= 0 && wParam.ToInt32() < _actions.Length)
            {
                _actions[wParam.ToInt32()]();
                handled = true;
            }

            return IntPtr.Zero;
        }
    }
}
