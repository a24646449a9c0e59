/*
 * Wraps one search hit for display, exposing its title, description and file name. Its command
 * opens the hit's file name as a URI through the root view model and then sets the main view's
 * selected index to 0.
 */
using System;
using System.Windows.Input;

namespace ArcGIS.Pro.Help
{
    class SearchResultViewModel
    {
        private SearchResult _searchResult;

        public SearchResultViewModel(SearchResult searchResult)
        {
            _searchResult = searchResult;
        }
        public String Title
        {
            get
            {
                if (string.IsNullOrEmpty(_searchResult.Title))
                {
                    return string.Empty;
                }
                // Removes every occurrence of the fixed product prefix, so "ArcGIS Professional -
                // Editing" becomes "Editing". A null or empty title yields an empty string.
                return _searchResult.Title.Replace("ArcGIS Professional - ", "");
            }
        }

        public String Description
        {
            get
            {
                return _searchResult.Description;
            }
        }

        public String FileName
        {
            get
            {
                return _searchResult.FileName;
            }
        }

        public ICommand OpenTargetCmd
        {
            get
            {
                return new RelayCommand((param) =>
                {
                    OpenTarget();
                });
            }
        }

        private void OpenTarget()
        {
            try
            {
                // Passing isFromSearch true makes the root model load the matched topic's own
                // location. Any exception, such as from a FileName that is not a valid URI, is
                // swallowed, so the click does nothing.
                RootViewModel.NavigateUri(new Uri(FileName), true, Title);
                MainViewModel.Current.SelectedIndex = 0;
            }
            catch (Exception)
            {
            }
        }
    }
}
