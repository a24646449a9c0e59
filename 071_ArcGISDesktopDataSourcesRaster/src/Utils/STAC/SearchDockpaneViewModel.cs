/*
 * Base view model for a dockpane that shows search pages as tabs. While initialized it listens for
 * project closing, map closed and application closing. Closing a project hides the pane. Hiding
 * the pane, closing a map or closing the application clears footprints held by the second page
 * when that page is a STACFilterResultsViewModel. Setting ActivePageTabIndex switches pages: it
 * deactivates the current page, starts SyncDataAsync, then activates the page at the new index.
 * _pages and _pageTabs are protected and are not filled here.
 */
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.STAC
{
    /// <summary>
    /// Basic functionalities of the STAC Dockpane.
    /// </summary>
    internal class SearchDockPaneViewModel : DockPane
    {
        private String _title = string.Empty;
        private bool _isPaneEnabled;
        /// <summary>
        /// The value -1 means no tab is selected, so a first assignment of 0 counts as a change and
        /// activates page 0.
        /// </summary>
        private int _activePageTabIndex = -1;

        /// <summary>
        /// Pages are found by position. ActivePageTabIndex indexes this list directly, and
        /// footprint disposal looks only at index 1.
        /// </summary>
        protected List<ISearchCollectionPage> _pages = new List<ISearchCollectionPage>();
        protected ObservableCollection<PanelHeader> _pageTabs = new ObservableCollection<PanelHeader>();
        protected ObservableCollection<CatalogLink> _catalogTraversalLinks = new ObservableCollection<CatalogLink>();
        protected ICommand _navigatePathCommand;

        /// <summary>
        /// Each Subscribe here is paired with an Unsubscribe in UninitializeAsync, so a handler
        /// added in one place must be removed in the other.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            //Subscribe to project events.
            ProjectClosingEvent.Subscribe(OnProjectClosing);
            MapClosedEvent.Subscribe(OnMapClosed);
            ApplicationClosingEvent.Subscribe(OnApplicationClosed);

            await base.InitializeAsync();
        }

        protected override async Task UninitializeAsync()
        {
            //Unsubscribe from project events.
            ProjectClosingEvent.Unsubscribe(OnProjectClosing);
            MapClosedEvent.Unsubscribe(OnMapClosed);
            ApplicationClosingEvent.Unsubscribe(OnApplicationClosed);

            await base.UninitializeAsync();
        }

        /// <summary>
        /// Contains logic to reactivate/sync the Data after its
        /// deactivation. It is called before ActivePage.Activate.
        /// </summary>
        protected virtual Task SyncDataAsync()
        {
            // Default it returns an empty task.
            return Task.CompletedTask;
        }

        /// <summary>
        /// The async void override awaits footprint disposal before base.OnHidden runs. The caller
        /// cannot observe exceptions thrown from it.
        /// </summary>
        protected override async void OnHidden()
        {
            await DisposeFootrpints();
            base.OnHidden();
        }

        private Task OnProjectClosing(ProjectClosingEventArgs arg)
        {
            if (IsVisible)
                Hide();

            // The handler does its work synchronously, so it returns an already completed task.
            return Task.FromResult(0);
        }

        private async void OnMapClosed(MapClosedEventArgs args)
        {
            await DisposeFootrpints();
        }

        private Task OnApplicationClosed(CancelEventArgs args)
        {
            return DisposeFootrpints();
        }

        /// <summary>
        /// Footprints are disposed only when at least two pages exist and the one at index 1 is a
        /// STACFilterResultsViewModel. Otherwise a completed task is returned.
        /// </summary>
        private Task DisposeFootrpints()
        {
            STACFilterResultsViewModel actPage = _pages
                .ElementAtOrDefault(1) as STACFilterResultsViewModel;

            if (actPage != null)
                return actPage.DisposeFootprints();

            return Task.CompletedTask;
        }

        public bool IsPaneEnabled
        {
            get
            {
                return _isPaneEnabled;
            }
            set
            {
                SetProperty(ref _isPaneEnabled, value, () => IsPaneEnabled);
            }
        }

        /// <summary>
        /// The new modifier hides DockPane.Title so that setting it raises change notification
        /// through SetProperty. Code holding a DockPane reference still reads the base property.
        /// </summary>
        public new string Title
        {
            get
            {
                return _title;
            }
            protected set
            {
                SetProperty(ref _title, value, () => Title);
            }
        }

        public ICommand NavigatePathCommand => _navigatePathCommand;

        public NotificationInfo NotificationInfo { get; private set; }

        public void ShowNotification(MessageType msgType, String message)
        {
            // The helper receives the current NotificationInfo and returns the one to show. The
            // explicit notification is needed because the property is a plain auto-property.
            NotificationInfo = DataSourcesRasterUtils.ShowNotification(NotificationInfo, msgType, message, "");
            NotifyPropertyChanged(nameof(NotificationInfo));
        }

        public ObservableCollection<PanelHeader> PageTabs
        {
            get
            {
                return _pageTabs;
            }
            set
            {
                SetProperty(ref _pageTabs, value, () => PageTabs);
            }
        }

        public ObservableCollection<CatalogLink> CatalogTraversalLinks
        {
            get
            {
                return _catalogTraversalLinks;
            }
            set
            {
                SetProperty(ref _catalogTraversalLinks, value, () => CatalogTraversalLinks);
            }
        }

        public bool ShowCatalogTraversalLinks
        {
            // Links are hidden on the last tab, and also when the list is empty or null. For
            // example, with 3 tabs and index 2 the result is false whatever the link count.
            get => ActivePageTabIndex != PageTabs.Count - 1 && _catalogTraversalLinks?.Count > 0;
        }

        public ISearchCollectionPage ActivePage { get; protected set; }

        public int ActivePageTabIndex
        {
            get
            {
                return _activePageTabIndex;
            }
            set
            {
                // SetProperty returns false for an unchanged value, so reselecting the current tab
                // does not reactivate its page.
                if (!SetProperty(ref _activePageTabIndex, value, () => ActivePageTabIndex))
                    return;

                // An out-of-range index is still stored, but no switch happens. For example, -1 or
                // _pages.Count leaves ActivePage unchanged.
                if (_activePageTabIndex < 0 || _activePageTabIndex >= _pages.Count)
                    return;

                NotifyPropertyChanged(nameof(ShowCatalogTraversalLinks));

                // None of these tasks is awaited. The setter only starts deactivation, the sync
                // and activation in that order, then announces the new ActivePage.
                ActivePage?.DeactivateAsync();
                _ = SyncDataAsync();
                ActivePage = _pages[_activePageTabIndex];
                ActivePage?.ActivateAsync();
                NotifyPropertyChanged(nameof(ActivePage));
            }
        }
    }
}
