/*
 * Two view models back an environments tab: one for the suitability pane and one for the locate
 * pane. Each holds a pane environments view model and a collection of that pane's filtered items,
 * and sets both through SetProperty so bound views can be notified. Neither constructor fills
 * anything in, so callers must assign SAMEnvVM and Items themselves.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.GeoProcessing.SAEnvironments;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    internal class SuitabilityEnvironmentViewModel : SuitabilityBase
    {
        private SuitabilityPaneEnvironmentsViewModel _samEnvVM;

        public override string Title
        {
            get
            {
                // Both classes return this same resource, so the tab caption does not tell
                // suitability from locate.
                return SaModelsResources.EnvironmentsTab;
            }
        }
        /// <summary>
        /// Starts empty so Items is never null before assignment; replacing the collection goes
        /// through the setter, while adding items raises the collection's own change events
        /// instead.
        /// </summary>
        private ObservableCollection<SuitabilityPaneEnvironmentsViewModel.suitabilityFilteredItem> _items = new ObservableCollection<SuitabilityPaneEnvironmentsViewModel.suitabilityFilteredItem>();
        
        public SuitabilityEnvironmentViewModel()
        {
            
        }

        public SuitabilityPaneEnvironmentsViewModel SAMEnvVM
        {
            get { return _samEnvVM; }
            set { SetProperty(ref _samEnvVM, value, () => SAMEnvVM); }
        }

        public ObservableCollection<SuitabilityPaneEnvironmentsViewModel.suitabilityFilteredItem> Items
        {
            get { return _items; }
            set { SetProperty(ref _items, value, () => Items); }
        }
    }

    /// <summary>
    /// Mirrors SuitabilityEnvironmentViewModel but is typed to the locate pane and its
    /// locateFilteredItem.
    /// </summary>
    internal class LocateEnvironmentViewModel : SuitabilityBase
    {
        private LocatePaneEnvironmentsViewModel _samEnvVM;

        public override string Title
        {
            get
            {
                return SaModelsResources.EnvironmentsTab;
            }
        }
        private ObservableCollection<LocatePaneEnvironmentsViewModel.locateFilteredItem> _items = new ObservableCollection<LocatePaneEnvironmentsViewModel.locateFilteredItem>();
       
        public LocateEnvironmentViewModel()
        {
        }
        public LocatePaneEnvironmentsViewModel SAMEnvVM
        {
            get { return _samEnvVM; }
            set { SetProperty(ref _samEnvVM, value, () => SAMEnvVM); }
        }

        public ObservableCollection<LocatePaneEnvironmentsViewModel.locateFilteredItem> Items
        {
            get { return _items; }
            set { SetProperty(ref _items, value, () => Items); }
        }
    }
}
