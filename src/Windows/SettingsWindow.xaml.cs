/*
 * Edits settings through a SettingsViewModel in a window tied to its owner. Save persists the
 * settings and closes with DialogResult true, Abort closes with false, and Reset reloads defaults
 * while the window stays open.
 */
using System.Windows;
using Velnolor.DesktopOrdbog.ViewModels;
using System.Globalization;

namespace Velnolor.DesktopOrdbog.Windows
{
    public partial class SettingsWindow
    {
        private readonly SettingsViewModel _viewModel;

        public SettingsWindow(Window parent, SettingsViewModel settingsViewModel)
            : base(parent)
        {
            InitializeComponent();
            _viewModel = settingsViewModel;

            SetDpiInfo(_viewModel);

            DataContext = _viewModel;
        }

        private void SetDpiInfo(SettingsViewModel vm)
        {
            // The DPI ratio is shown as text formatted in the current culture.
            vm.DpiInfo = DpiUtils.GetDpiRatio(this).ToString(CultureInfo.CurrentCulture);
        }

        private void OnAbortClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void OnSaveClick(object sender, RoutedEventArgs e)
        {
            _viewModel.Save();
            DialogResult = true;
            Close();
        }

        private void OnResetClick(object sender, RoutedEventArgs e)
        {
            _viewModel.LoadDefault();
        }
    }
}
