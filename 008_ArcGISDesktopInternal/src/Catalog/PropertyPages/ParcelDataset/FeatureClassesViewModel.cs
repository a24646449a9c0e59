/*
 * Backs a property page that lists the feature classes of one selected parcel dataset.
 * InitializeAsync first runs the base setup. It then checks that properties can be shown, that a
 * data connection exists and that exactly one project item is selected. Only then does it ask the
 * shared ParcelDatasetModel singleton to load the feature classes. FeatureClasses reads straight
 * from that singleton, so the page raises a change notification after a successful load and then
 * sets SourceIsLoaded. Uninitialize resets the singleton, which also holds the data the general
 * page reads.
 */
using ArcGIS.Core.Data.PluginDatastore;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.Geodatabase.ParcelDataset;
using ArcGIS.Desktop.Mapping;

using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;

using Trace = System.Diagnostics.Trace; //To resolve some ambiguity with ArcGIS.Core.Diagnostics
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.ParcelDataset
{
    internal class FeatureClassesViewModel : ProjectItemPropertyPage
    {
        /// <summary>
        /// Holds the first selected project item; it is set only once initialization gets past the
        /// selection checks.
        /// </summary>
        private Item _projectItem;

        #region Public Properties

        /// <summary>
        /// True only after a successful load; an unsupported dataset sets it false.
        /// </summary>
        private bool _sourceIsLoaded;
        public bool SourceIsLoaded
        {
            get => _sourceIsLoaded;
            set
            {
                SetProperty(ref _sourceIsLoaded, value, () => SourceIsLoaded);
            }
        }

        /// <summary>
        /// Has no backing field: the collection belongs to the shared singleton, so its contents
        /// change whenever the model is loaded or reset.
        /// </summary>
        public ObservableCollection<ParcelFeatureClassModel> FeatureClasses
        {
            get
            {
                return ParcelDatasetModel.Instance.FeatureClasses;
            }
        }

        #endregion

        #region Public Methods

        protected override async Task InitializeAsync()
        {
            try
            {
                await base.InitializeAsync();

                // When the base class reports that properties cannot be shown, the page stops
                // quietly with nothing loaded.
                if (!CanShowProperties)
                    return;

                if (DataConnection == null)
                {
                    // For an unregistered parcel fabric, the properties are disonnected since the associated
                    // database property set is incorrect (some properties are not yet defined). This is normal
                    // behavior and we do not want to flood the user with errors as they may be working with other
                    // datasets in the Catalog.
                    PushErrorMessage(Properties.Resources.ParcelDatasetUnavailable, true);

                    return;
                }

                // Anything other than a single selected item only writes a trace line and leaves
                // the page unloaded.
                if (ProjectItemManager == null || !IsSingleProjectItem)
                {
                    Trace.WriteLine($"--------> {GetType().Name} : Initialize failed, select one item only");

                    return;
                }

                if (ProjectItemManager.ProjectItems == null || !IsProjectItemSelected)
                {
                    Trace.WriteLine($"--------> {GetType().Name} : Initialize failed, nothing is selected");

                    return;
                }

                _projectItem = ProjectItemManager.ProjectItems[0];
                if (_projectItem == null)
                {
                    Trace.WriteLine($"--------> {GetType().Name} : Initialize failed, selected item is null");

                    return;
                }

                // Stays false when the model reports it could not load the dataset, which is
                // treated as an unsupported data type rather than as an exception.
                bool success = false;
                try
                {
                    success = await ParcelDatasetModel.Instance.InitializeFeatureClassesAsync(ProjectItem.ItemInfoValue);
                }
                catch (Exception ex)
                {
                    // An exception from the load is traced and rethrown, so the outer handler
                    // hides the view and pushes an error message.
                    Trace.WriteLine($"--------> {GetType().Name} : Initialize failed, exception while retrieving parcel fabric feature class properties: \n" + ex);
                    throw;
                }

                if (!success)
                {
                    SourceIsLoaded = false;
                    PushErrorMessage(Properties.Resources.Error_UnsupportedDataType, true);
                    return;
                }

                // Raised after the load so bindings re-read the collection the singleton now
                // holds.
                NotifyPropertyChanged(() => FeatureClasses);

                SourceIsLoaded = true;
            }
            catch (Exception ex)
            {
                // Any exception, including the rethrown load failure, hides the whole page instead
                // of clearing SourceIsLoaded.
                ShowView = false;

                PushErrorMessage(Properties.Resources.Exception_RetrievingProperties, true);

                Trace.WriteLine($"--------> {GetType().Name} : Initialize failed, exception while retrieving parcel fabric feature class properties: \n");
                Trace.WriteLine("--- " + GetType().Name + " : begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- " + GetType().Name + " : end ---");
            }
        }

        protected override void Uninitialize()
        {
            base.Uninitialize();
            // Resets the shared singleton after base teardown; the general page does the same, so
            // closing either page resets data the other reads.
            ParcelDatasetModel.Reset();
        }

        #endregion
    }
}
