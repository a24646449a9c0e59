/*
 * Hosts the extract-locations feature as a framework module and adds a small search wrapper. The
 * module owns one ExtractLocations object, which it disposes on uninitialize. The static
 * ExtractLocations property exposes that object through GetModule, which finds the module by its
 * id and caches it. Opening the dock pane first checks a license that is computed once, lazily,
 * from the locate service; without a license the pane is disabled and hidden and a message is
 * shown. ArcGISSearch starts a new local search for each query and continues the latest search to
 * fetch more results.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Search.Internal;
using ArcGIS.Desktop.Search.Internal.ServiceContracts;
using System.Windows;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Search
{
    internal sealed class ExtractLocationsModule : Module, IInternalExtractLocationsModule
    {
        /// <summary>
        /// Created with the module; GetModule and the static ExtractLocations property hand out
        /// this single instance.
        /// </summary>
        private ArcGIS.Desktop.Search.Internal.ExtractLocations _extLoc = new ArcGIS.Desktop.Search.Internal.ExtractLocations();

        protected override void Uninitialize()
        {
            base.Uninitialize();
            _extLoc.Dispose();
        }

        protected override bool Initialize()
        {
            if (!base.Initialize())
                return false;

            return true;
        }

        #region Functions

        public static ExtractLocationsModule GetModule()
        {
            // A missing id or failed cast leaves the cache null, so the lookup runs again on the
            // next call.
            if (_thisModule == null)
                _thisModule = FrameworkApplication.FindModule("esri_extractlocations_module") as ExtractLocationsModule;
            return _thisModule;
        }
        
        #endregion

        public void OpenExtractLocationsPane()
        {
            // When there is no license, HasLicense has already disabled and hidden the pane before
            // the message box appears.
            if (!HasLicense())
            {
                DialogManager.ShowMessageBox(ArcGIS.Desktop.Search.ExtractLocations.ExtractLocationsRes.NoLicense, "", MessageBoxButton.OK, MessageBoxImage.Question);
                return;
            }

            DockPane pane = FrameworkApplication.DockPaneManager.Find("esri_extractlocations_dockPane");

            // If the pane is not registered, nothing happens.
            if (pane == null)
                return;
            pane.Activate();
        }
        
        private static ExtractLocationsModule _thisModule = null;
        private static ArcGIS.Desktop.Search.Internal.ServiceContracts.ILocateXTService _locatorXTService = null;

        public static bool HasLicense()
        {
            // The Lazy computes the license answer once and reuses it; with its default mode, an
            // exception from IsLicensed is cached and rethrown on each access. Every call without
            // a license disables and hides the pane again.
            bool hasLicense = _hasLicense.Value;
            if (!hasLicense)
            {
                // disable pane
                DockPane pane = FrameworkApplication.DockPaneManager.Find("esri_extractlocations_dockPane");
                if (pane != null)
                {
                    pane.Enabled = false;
                    pane.Hide();
                }
            }
            return hasLicense;
        }

        private static System.Lazy<bool> _hasLicense = new System.Lazy<bool>(() =>
        {
            return LocatorXTService.IsLicensed();
        });
        
        public static ArcGIS.Desktop.Search.Internal.ExtractLocations ExtractLocations
        {
            get { return GetModule()._extLoc; }
        }
        
        internal static ILocateXTService LocatorXTService
        {
            get
            {
                // Found through ServiceManager on first use and cached; a null result is looked up
                // again on the next access.
                if (_locatorXTService == null)
                    _locatorXTService = ServiceManager.Find<ILocateXTService>();
                return _locatorXTService;
            }
        }
    }

    internal class ArcGISSearch : System.IDisposable
    {
        public ISearchOptions SearchOptions
        {
            get { return _searchOptions; }
            set { _searchOptions = value; }
        }

        private ISearchOptions _searchOptions = new ArcGIS.Desktop.Search.SearchOptions();
        private LocalSearch _localSearch;

        internal ArcGISSearch()
        {
              
        }

        public async System.Threading.Tasks.Task SearchAsync(string searchText, ISearchOptions searchOptions)
        {
            // Each search replaces the stored LocalSearch, and NextStart on the given options is
            // reset to 0 so paging starts at the first result.
            _localSearch = new LocalSearch(searchOptions);

            searchOptions.NextStart = 0;

            await _localSearch.SearchAsync(searchText);

            return;

        }

        public async System.Threading.Tasks.Task SearchMoreAsync(ISearchOptions searchOptions)
        {
            // Continues the LocalSearch from the latest SearchAsync; called before any search,
            // _localSearch is null and a NullReferenceException results.
            await _localSearch.SearchMoreAsync(searchOptions);

            return;
        }

        public async System.Threading.Tasks.Task SearchAsync(string searchText, string fieldName)
        {
            // Both arguments are required. The query is the field name, a colon and a space, then
            // the text, so title and rivers give "title: rivers", and it runs with new default
            // options rather than the SearchOptions property.
            if (string.IsNullOrEmpty(searchText) || string.IsNullOrEmpty(fieldName))
                throw new System.ArgumentNullException();

            ArcGIS.Desktop.Search.SearchOptions searchOptions = new ArcGIS.Desktop.Search.SearchOptions();

            await this.SearchAsync(fieldName + ": " + searchText, searchOptions);

            return;
        }


        public void Dispose()
        {
              
        }
    }
}
