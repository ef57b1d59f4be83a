using System.Windows;
using Velnolor.DesktopOrdbog.Windows;

namespace Velnolor.DesktopOrdbog
{
    public partial class App
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            new MainWindow().Show();
        }
    }
}
