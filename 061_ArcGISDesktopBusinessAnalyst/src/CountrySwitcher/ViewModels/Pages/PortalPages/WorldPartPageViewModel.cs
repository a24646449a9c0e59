using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.Model;
using ArcGIS.Desktop.BusinessAnalyst.CountrySwitcher.ViewModels.Variables;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;

namespace ArcGIS.Desktop.BusinessAnalyst.CountrySwitcher.ViewModels.Pages.PortalPages
{
    /// <summary>
    /// Represents the right side on the Variables tab that contains the list of variables.
    /// </summary>
    [SuppressMessage("Usage", "CA2211:Non-constant fields should not be visible", Justification = "<Pending>")]
    [SuppressMessage("Maintainability", "CA1510:Use ArgumentNullException throw helper", Justification = "<Pending>")]
    internal class WorldPartPageViewModel : CountrySetPageViewModelBase
    {
        /// <summary>
        /// The data collection group.
        /// </summary>
        private ICollectionsGroup _group;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorldPartPageViewModel"/> class.
        /// </summary>
        /// <param name="parentPage">The parent page.</param>
        /// <param name="group">The data collections group that represents the World Part(e.g. Europe).</param>
        public WorldPartPageViewModel(PageViewModelBase parentPage, ICollectionsGroup group)
            : base(parentPage, group.Alias)
        {
            // Kept so that GetVariables can ask the data provider for this group's collections by
            // GroupID.
            _group = group;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorldPartPageViewModel"/> class with the category name.
        /// </summary>
        /// <param name="parentPage">The parent page.</param>
        /// <param name="displayName">The page title.</param>
        public WorldPartPageViewModel(PageViewModelBase parentPage, string displayName)
            : base(parentPage, displayName)
        {
        }

        /// <summary>
        /// Gets the variables collection.
        /// </summary>
        /// <returns>The task to run on a thread pool thread.</returns>
        protected override async Task<ObservableCollection<VariableViewModelBase>> GetVariables()
        {
            ObservableCollection<VariableViewModelBase> collection = new ObservableCollection<VariableViewModelBase>();
            // Without a group (the display-name constructor), the page stays empty and no data is
            // loaded.
            if (_group != null)
            {
                List<VariableViewModelBase> countries = new List<VariableViewModelBase>();
                var model = await RootViewModel.RootModel.ValueAsync;

                // The country list is copied to a list on the queued worker so that later lookups
                // do not touch the shared collection off that thread.
                var countriesList = await model.QueuedTaskRun(() => DataCollections.Instance.Countries.ToList());

                IEnumerable<IDataCollectionHeader> collectionHeaders = await model.QueuedTaskRun(() => model.DataProvider.GetDataCollectionsHeaders(_group.GroupID));

                foreach (IDataCollectionHeader collectionHeader in collectionHeaders)
                {
                    // Each variable in a world-part collection stands for one country; its ID
                    // value is matched against the country IDs.
                    foreach (IDataItem<object> variable in await model.QueuedTaskRun(() => model.DataProvider.GetDataCollection(collectionHeader.DataCollectionID).Variables))
                    {
                        // First throws if a variable has no matching country, which fails the
                        // whole load rather than skipping that entry.
                        IGeoenrichmentCountryInfo geoCountry = countriesList.First(info => info.ID.Equals(variable.ID.Value));
                        countries.Add(await RootViewModel.VariableManagerViewModel.CreateCountryVariableViewModel(geoCountry));
                    }
                }
                // Countries are ordered by name before the shared sort runs, so entries that sort
                // as equal keep alphabetical order.
                collection = new ObservableCollection<VariableViewModelBase>(countries.OrderBy(x => x.Name));
                AllCountriesPageViewModel.SortCountries(collection);
            }

            return collection;
        }

        /// <summary>
        /// Returns the name.
        /// </summary>
        /// <returns>The <see cref="System.String"/></returns>
        public override string ToString()
        {
            return DisplayName;
        }
    }
}
