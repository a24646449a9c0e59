/*
 * Runs help searches and exposes the results, a count message and a no-results message for
 * binding. Search clears the list, queries the Search object, sets the two visibilities, then
 * fills the list with one SearchResultViewModel per hit. The count visibility is a plain field
 * with no setter. Its change is announced only by the NoResultsVisibility setter or by an explicit
 * notification, so the field must be assigned before those fire.
 */
using System.Collections.ObjectModel;
using System.Linq;

using System.Windows;

namespace ArcGIS.Pro.Help
{
    class SearchViewModel : PropertyChangedBase
    {
        private Search _search;
        private string _searchString;
        private int _resultCount;

        public SearchViewModel(HelpModel helpModel)
        {
            _search = new Search(helpModel);
        }

        public bool IsSearchOK
        {
            get
            {
                return true;
            }
        }

        public string SearchString
        {
            get
            {
                return _searchString;
            }
            set
            {
                _searchString = value;
                NotifyPropertyChanged(() => SearchString);
                // Clearing the search text empties the results and hides both messages. The count
                // field is set after the NoResultsVisibility setter has already notified, which is
                // why an extra notification follows.
                if (string.IsNullOrEmpty(_searchString))
                {
                    _searchResults.Clear();
                    this.NoResultsVisibility = Visibility.Hidden;
                    _countVisibility = Visibility.Hidden;
                    NotifyPropertyChanged(() => SearchCountVisibility);
                }
            }
        }

        public ObservableCollection<SearchResultViewModel> SearchResults
        {
            get
            {
                return _searchResults;
            }
        }

        private readonly ObservableCollection<SearchResultViewModel> _searchResults = new ObservableCollection<SearchResultViewModel>();

        public ObservableCollection<string> HistorySource
        {
            get
            {
                return MainViewModel.Current.HistorySource;
            }
        }

        public void Search(string searchString = "")
        {
            _searchResults.Clear();
            // Assigns the field, not the property, so the setter's clearing and hiding logic does
            // not run mid-search. The change is announced at the end.
            _searchString = searchString;
            var results = _search.SearchSomething(_searchString);

            // A null result leaves the list empty and the visibilities unchanged.
            if (results == null)
            {
                return;
            }

            bool hasInternalError = false;

            // A single hit whose FileName is "error" marks a failed search. The count shows 0 and
            // the no-results message appears, but that hit is still added to the list below.
            if (results.Count == 1 && results.First().FileName == "error")
            {
                _resultCount = 0;
                hasInternalError = true;
            }
            else
            {
                _resultCount = results.Count;
            }
            if (results.Count == 0 | hasInternalError)
            {
                _countVisibility = Visibility.Hidden;
                NoResultsVisibility = Visibility.Visible;
            }
            else
            {
                _countVisibility = Visibility.Visible;
                NoResultsVisibility = Visibility.Hidden;
            }
            foreach (SearchResult result in results)
            {
                var searchVM = new SearchResultViewModel(result);
                _searchResults.Add(searchVM);
            }
            this.NotifyPropertyChanged(() => SearchString);
        }

        public string ResultCount
        {
            get
            {
                // Formats the SearchCount resource with the last stored count.
                return string.Format(Properties.Resources.SearchCount, _resultCount);
            }
        }

        public string NoResults
        {
            get
            {
                return string.Format(Properties.Resources.NoResults, _searchString);
            }
        }

        private Visibility _noResultsVisibility = Visibility.Hidden;

        public Visibility NoResultsVisibility
        {
            get { return _noResultsVisibility; }
            // Also re-raises NoResults, the count visibility and the count text, since those have
            // no setters of their own.
            set
            {
                _noResultsVisibility = value;
                NotifyPropertyChanged(() => NoResultsVisibility);
                NotifyPropertyChanged(() => NoResults);

                NotifyPropertyChanged(() => SearchCountVisibility);
                NotifyPropertyChanged(() => ResultCount);
            }
        }

        private Visibility _countVisibility = Visibility.Hidden;

        public Visibility SearchCountVisibility
        {
            get { return _countVisibility; }
        }
    }
}
