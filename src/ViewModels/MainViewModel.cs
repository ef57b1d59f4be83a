using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Newtonsoft.Json;
using Velnolor.DesktopOrdbog.Resources;
using Velnolor.DesktopOrdbog.Windows;

namespace Velnolor.DesktopOrdbog.ViewModels
{
    /// <summary>
    /// State of the search bar: its width, the search directions the site hands over, the chosen
    /// direction, the login ticket and whether the result window shows.
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
        private readonly MainWindow _mainWindow;
        private double _width;
        private bool _searchDirectionPopUpOpen;
        private bool _resultVisible;
        private SearchTargetViewModel _searchDirection;
        private AuthTicket _authTicket;

        public MainViewModel(MainWindow mainWindow)
        {
            _mainWindow = mainWindow;
            SearchCommand = new DelegateCommand<object>(parameter => PerformSearch());
            SelectSearchDirectionCommand = new DelegateCommand<SearchTargetViewModel>(direction =>
            {
                SearchDirection = direction;
                SearchDirectionPopUpOpen = false;
            });
            ToggleDevToolsCommand = new DelegateCommand<object>(parameter => BrowserWindow.ToggleDevTools());
        }

        public event EventHandler<SearchPerformedEventArgs> SearchPerformed;

        public ICommand SearchCommand { get; }

        public ICommand SelectSearchDirectionCommand { get; }

        public ICommand ToggleDevToolsCommand { get; }

        public BrowserWindow BrowserWindow { get; set; }

        public ApplicationState State { get; set; }

        public ObservableCollection<SearchTargetViewModel> SearchDirections { get; } =
            new ObservableCollection<SearchTargetViewModel>();

        public double Width
        {
            get => _width;
            set => SetField(ref _width, value);
        }

        public bool SearchDirectionPopUpOpen
        {
            get => _searchDirectionPopUpOpen;
            set => SetField(ref _searchDirectionPopUpOpen, value);
        }

        public SearchTargetViewModel SearchDirection
        {
            get => _searchDirection;
            set => SetField(ref _searchDirection, value);
        }

        public AuthTicket AuthTicket
        {
            get => _authTicket;
            private set => SetField(ref _authTicket, value);
        }

        public bool ResultVisible
        {
            get => _resultVisible;
            set
            {
                BrowserWindow.SetBrowserVisible(value);
                SetField(ref _resultVisible, value);
            }
        }

        public void PerformSearch()
        {
            // The directions come from the site's start page; until then there is nothing to
            // search in.
            if (SearchDirection == null) return;
            var searchText = _mainWindow.SearchText.Text;
            BrowserWindow.Search(SearchDirection.Key, searchText);
            SearchPerformed?.Invoke(this, new SearchPerformedEventArgs(searchText));
        }

        /// <summary>
        /// Reads app.searchDirections, a list of { key, name, priority } as the JS bridge hands it
        /// over, in priority order. The chosen direction stays if its key is still offered, else
        /// the first is chosen. A null app changes nothing.
        /// </summary>
        public void PopulateSearchDirections(IDictionary<string, object> app)
        {
            if (!(app?["searchDirections"] is IEnumerable<object> directions)) return;

            var chosenKey = SearchDirection?.Key;
            var targets = directions.Cast<IDictionary<string, object>>()
                .Select(direction => new SearchTargetViewModel
                {
                    Key = (string) direction["key"],
                    DisplayName = (string) direction["name"],
                    Priority = Convert.ToInt32(direction["priority"]),
                    ImageSource = CroppedImageCache.Flags.GetImage((string) direction["key"])
                })
                .OrderBy(target => target.Priority);

            SearchDirections.Clear();
            foreach (var target in targets)
            {
                SearchDirections.Add(target);
            }

            SearchDirection = SearchDirections.FirstOrDefault(target => target.Key == chosenKey) ??
                              SearchDirections.FirstOrDefault();
        }

        public void ParseJsonAuthTicket(string json)
        {
            AuthTicket = JsonConvert.DeserializeObject<AuthTicket>(json, new CompositeIsoDateTimeConverter());
        }

        public void Logout()
        {
            AuthTicket = null;
        }
    }
}
