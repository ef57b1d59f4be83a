using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Velnolor.DesktopOrdbog.AppBar;
using Velnolor.DesktopOrdbog.Properties;

namespace Velnolor.DesktopOrdbog.ViewModels
{
    /// <summary>
    /// The settings dialog's values: read from the user's settings, written back only by Save.
    /// </summary>
    public class SettingsViewModel : ViewModelBase
    {
        private readonly MainViewModel _mainViewModel;
        private AppBarEdge _edge;
        private bool _topMost;
        private bool _topMostResult;
        private bool _hideInactive;
        private bool _hideInactiveResult;
        private bool _snapToEdges;

        public SettingsViewModel(MainViewModel mainViewModel)
        {
            _mainViewModel = mainViewModel;
            var settings = Settings.Default;
            Edge = settings.Edge;
            TopMost = settings.TopMost;
            TopMostResult = settings.TopMostResult;
            HideInactive = settings.HideInactive;
            HideInactiveResult = settings.HideInactiveResult;
            SnapToEdges = settings.SnapToEdges;
            // The login runs in the result window, which the modal dialog would block, so the
            // dialog closes first.
            LoginCommand = new DelegateCommand<Window>(dialog =>
            {
                dialog.Close();
                _mainViewModel.BrowserWindow.Login();
            });
            LogoutCommand = new DelegateCommand<object>(parameter =>
            {
                _mainViewModel.BrowserWindow.Logout();
                OnPropertyChanged(nameof(Username));
            });
        }

        public ICommand LoginCommand { get; }

        public ICommand LogoutCommand { get; }

        public string DpiInfo { get; set; }

        /// <summary>
        /// The logged-in user's name, or null when nobody is logged in.
        /// </summary>
        public string Username =>
            _mainViewModel.AuthTicket?.IsAuth == true ? _mainViewModel.AuthTicket.Username : null;

        public AppBarEdge Edge
        {
            get => _edge;
            set => SetField(ref _edge, value);
        }

        public bool TopMost
        {
            get => _topMost;
            set => SetField(ref _topMost, value);
        }

        public bool TopMostResult
        {
            get => _topMostResult;
            set => SetField(ref _topMostResult, value);
        }

        public bool HideInactive
        {
            get => _hideInactive;
            set => SetField(ref _hideInactive, value);
        }

        public bool HideInactiveResult
        {
            get => _hideInactiveResult;
            set => SetField(ref _hideInactiveResult, value);
        }

        public bool SnapToEdges
        {
            get => _snapToEdges;
            set => SetField(ref _snapToEdges, value);
        }

        public void Save()
        {
            var settings = Settings.Default;
            settings.Edge = Edge;
            settings.TopMost = TopMost;
            settings.TopMostResult = TopMostResult;
            settings.HideInactive = HideInactive;
            settings.HideInactiveResult = HideInactiveResult;
            settings.SnapToEdges = SnapToEdges;
            settings.Save();
        }

        public void LoadDefault()
        {
            Edge = DefaultValue<AppBarEdge>(nameof(Edge));
            TopMost = DefaultValue<bool>(nameof(TopMost));
            TopMostResult = DefaultValue<bool>(nameof(TopMostResult));
            HideInactive = DefaultValue<bool>(nameof(HideInactive));
            HideInactiveResult = DefaultValue<bool>(nameof(HideInactiveResult));
            SnapToEdges = DefaultValue<bool>(nameof(SnapToEdges));
        }

        private static T DefaultValue<T>(string settingName)
        {
            var defaultValue = (string) Settings.Default.Properties[settingName].DefaultValue;
            return (T) TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(defaultValue);
        }
    }
}
