using System.Windows;
using Velnolor.DesktopOrdbog.Handlers;
using Velnolor.DesktopOrdbog.Windows;

namespace Velnolor.DesktopOrdbog
{
    public partial class App
    {
        private HotKeyHandler _hotKeyHandler;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            var mainWindow = new MainWindow();
            _hotKeyHandler = new HotKeyHandler(mainWindow);
            mainWindow.Show();
        }
    }
}
