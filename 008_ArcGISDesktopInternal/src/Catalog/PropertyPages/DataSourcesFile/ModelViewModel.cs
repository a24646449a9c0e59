/*
 * Fills a property page with model metadata for one selected catalog item. The data is a top-level
 * native property set split into model, geolocation and transformation sections, plus an array of
 * CAD models. InitializeAsync runs the same guard chain as the other data-source pages and fetches
 * the set and the array in one call. It then copies each section that is present into its own
 * name/value collection and raises that section's Show flag. A missing model section sets
 * HasErrors, while the other two sections are optional. ReinitializeAsync clears every collection
 * and flag before reloading, then refreshes the first expander's header.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Extensions;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DataSourcesFile
{
    internal class ModelViewModel : ProjectItemPropertyPage
    {
        #region Members
        /// <summary>
        /// Keys looked up in the top-level property set. Each one maps to a nested property set
        /// whose entries become one bound collection.
        /// </summary>
        internal const String DataSourcesModelPropertiesKey = "DATASOURCES_MODEL_PROPERTIES";
        internal const String DataSourcesGeoLocationPropertiesKey = "DATASOURCES_GEOLOCATION_PROPERTIES";
        internal const String DataSourcesTransformationPropertiesKey = "DATASOURCES_TRANSFORM_PROPERTIES";

        /// <summary>
        /// Readonly collections keep the same instances bound to the view; refreshes clear and
        /// refill them.
        /// </summary>
        private readonly ObservableCollection<NameValuePairViewModel> _modelProperties =
            new ObservableCollection<NameValuePairViewModel>();
        private readonly ObservableCollection<NameValuePairViewModel> _geoLocationProperties =
            new ObservableCollection<NameValuePairViewModel>();
        private readonly ObservableCollection<NameValuePairViewModel> _transformProperties =
            new ObservableCollection<NameValuePairViewModel>();
        /// <summary>
        /// Holds one CadModelViewModel per CadModel returned alongside the property set.
        /// </summary>
        private readonly ObservableCollection<CadModelViewModel> _cadModels =
            new ObservableCollection<CadModelViewModel>();

        private ArcGIS.Desktop.Core.Item _projectItem;
        private bool _showModels;
        private bool _showModelProperties;
        private bool _showGeoLocationProperties;
        private bool _showTransformProperties;
        /// <summary>
        /// Set only when the model section key is absent. Missing geolocation or transformation
        /// sections leave it false.
        /// </summary>
        private bool _hasErrors;

        #endregion Members

        #region constructors

        /// <summary>
        ///     Creates a new instance of the Model View Model class
        /// </summary>
        public ModelViewModel() { }

        ~ModelViewModel() { }

        #endregion constructors

        #region Public Properties

        public ObservableCollection<NameValuePairViewModel> ModelProperties
        {
            get { return _modelProperties; }
        }

        public ObservableCollection<NameValuePairViewModel> GeoLocationProperties
        {
            get { return _geoLocationProperties; }
        }

        public ObservableCollection<NameValuePairViewModel> TransformProperties
        {
            get { return _transformProperties; }
        }

        public ObservableCollection<CadModelViewModel> CadModels
        {
            get { return _cadModels; }
        }



        public bool ShowModelProperties
        {
            get
            {
                return _showModelProperties;
            }
            set
            {
                SetProperty(ref _showModelProperties, value, () => ShowModelProperties);
            }
        }
        public bool ShowGeoLocationProperties
        {
            get
            {
                return _showGeoLocationProperties;
            }
            set
            {
                SetProperty(ref _showGeoLocationProperties, value, () => ShowGeoLocationProperties);
            }
        }

        public bool ShowTransformProperties
        {
            get
            {
                return _showTransformProperties;
            }
            set
            {
                SetProperty(ref _showTransformProperties, value, () => ShowTransformProperties);
            }
        }

        public bool ShowModels
        {
            get
            {
                return _showModels;
            }
            set
            {
                SetProperty(ref _showModels, value, () => ShowModels);
            }
        }

        public bool HasErrors
        {
            get
            {
                return _hasErrors;
            }
            set
            {
                SetProperty(ref _hasErrors, value, () => HasErrors);
            }
        }

        /// <summary>
        /// Picks the first expander's title from the selected item's TypeID. A null item, or a
        /// TypeID starting with bimfile such as bimfile_workspace, gets the model wording; every
        /// other TypeID gets the drawing wording. It reads ProjectItemManager directly and is
        /// notified only after a reload.
        /// </summary>
        public string FirstExpanderHeader
        {
            get
            {
                if (ProjectItemManager.ProjectItems[0] == null)
                    return PropertyPagesRes.DataSourcesModelProperties;

                if (!ProjectItemManager.ProjectItems[0].TypeID.StartsWith("bimfile"))
                    return PropertyPagesRes.DataSourcesDrawingProperties;

                return PropertyPagesRes.DataSourcesModelProperties;
            }
        }

        #endregion Public Properties

        #region Protected

        /// <summary>
        /// Base reinitialization runs first, then every collection and flag is reset. The resets
        /// are needed because InitializeAsync only adds rows and only raises flags; without them
        /// the previous item's sections would stay visible.
        /// </summary>
        protected override async Task ReinitializeAsync()
        {
            await base.ReinitializeAsync();

            // wipe out existing properties
            ModelProperties.Clear();
            ShowModelProperties = false;
            GeoLocationProperties.Clear();
            ShowGeoLocationProperties = false;
            TransformProperties.Clear();
            ShowTransformProperties = false;
            CadModels.Clear();
            ShowModels = false;
            // Cleared as well, because a reload for an item that does have model properties never
            // sets it back to false.
            HasErrors = false;

            await InitializeAsync();
            // Raised after the reload so the header reflects the newly selected item's TypeID.
            NotifyPropertyChanged(() => FirstExpanderHeader);
        }

        /// <summary>
        /// Each failed guard returns early and leaves ShowView unchanged. An exception thrown in
        /// the body reaches the outer catch, which hides the view.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            try
            {
                await base.InitializeAsync();

                // only do this when resources have not been cleaned up
                if (!CanShowProperties)
                    return;

                // geodatabase connection is required for this to succeed.
                if (DataConnection == null)
                {
                    PushErrorMessage(Resources.Error_CannotConnectToDatabase, true);
                    return;
                }

                if (this.ProjectItemManager == null || !IsSingleProjectItem)
                {
                    Trace.WriteLine(String.Concat("--------> ", GetType().Name, " : Initialize failed, select one item only"));
                    return;
                }

                if (ProjectItemManager.ProjectItems == null || !IsProjectItemSelected)
                {
                    Trace.WriteLine(string.Concat("--------> ", this.GetType().Name, " : Initialize failed, nothing is selected"));
                    return;
                }

                // The single-selection guard has already passed, so index 0 is the only selected
                // item.
                _projectItem = ProjectItemManager.ProjectItems[0];
                if (_projectItem == null)
                {
                    Trace.WriteLine(String.Concat("--------> ", GetType().Name, " : Initialize failed, selected item is null"));
                    return;
                }

                // check if the item is supported.
                var result = await Utilities.IsItemSupportedAsync(_projectItem.ItemInfoValue);
                var supportError = result.Item1;
                var supported = result.Item2;

                // Any result other than true aborts the load. A null or empty reason is replaced
                // by the generic unsupported-file message.
                if (supported != true)
                {
                    PushErrorMessage(String.IsNullOrEmpty(supportError) ? PropertyPagesRes.DataSourceFileUnsupported : supportError, true);
                    return;
                }

                INativePropertySet nativePropertySet;
                CadModel[] cadModels;
                // Yields the top-level property set and the CAD model array together. A failure
                // here is traced and pushed as an error message, then returns.
                try
                {
                    (nativePropertySet, cadModels) = await ItemInfoHelper.GetDataSourcesModelPropertiesFromItemInfoAsync(ProjectItem.ItemInfoValue);
                }
                catch (Exception e)
                {
                    Trace.WriteLine(String.Concat("--------> ", GetType().Name, " : Initialize failed, exception while retrieving datasources file properties: \n", e));
                    PushErrorMessage(Resources.Exception_RetrievingProperties, true);
                    return;
                }
                // When the key is present, its nested entries are copied and its expander is
                // shown. When it is absent, the page is marked as having errors.
                if (nativePropertySet.ContainsKey(DataSourcesModelPropertiesKey))
                {
                    // The as cast yields null when the stored value is not a property set. In that
                    // case the helper adds nothing, but the flag below is still raised.
                    INativePropertySet propertySet = nativePropertySet.GetValue(DataSourcesModelPropertiesKey) as INativePropertySet;

                    PopulateNameValuePairCollection(propertySet, _modelProperties);

                    ShowModelProperties = true;

                }
                else
                {
                    // model properties are required for metadata to be considered valid
                    HasErrors = true;
                }

                // Geolocation is optional; its absence leaves HasErrors untouched.
                if (nativePropertySet.ContainsKey(DataSourcesGeoLocationPropertiesKey))
                {
                    INativePropertySet propertySet = nativePropertySet.GetValue(DataSourcesGeoLocationPropertiesKey) as INativePropertySet;

                    PopulateNameValuePairCollection(propertySet, _geoLocationProperties);

                    ShowGeoLocationProperties = true;
                }

                // The transformation section follows the same optional pattern.
                if (nativePropertySet.ContainsKey(DataSourcesTransformationPropertiesKey))
                {
                    INativePropertySet propertySet = nativePropertySet.GetValue(DataSourcesTransformationPropertiesKey) as INativePropertySet;

                    PopulateNameValuePairCollection(propertySet, _transformProperties);

                    ShowTransformProperties = true;
                }

                //scanning through the cadmodel props and adding it to cadmodels list for binding in view 
                if (cadModels != null && cadModels.Length > 0)
                {
                    // Models are wrapped in array order. A null or empty array leaves the list
                    // empty and ShowModels false.
                    foreach (CadModel model in cadModels)
                    {
                        CadModels.Add(new CadModelViewModel(model));
                    }
                    ShowModels = true;
                }

                // enable view since properties were succesfully retrieved and populated.
                ShowView = true;
            }
            catch (Exception ex)
            {
                // Hides the page and pushes the generic retrieval message. Only the exception
                // message is traced between the begin and end markers.
                ShowView = false;
                PushErrorMessage(Resources.Exception_RetrievingProperties, true);
                Trace.WriteLine(String.Concat("--------> ", GetType().Name, " : Initialize failed, exception while retrieving feature dataset properties: \n"));
                Trace.WriteLine(String.Concat("--- ", GetType().Name, " : begin ---"));
                Trace.WriteLine(ex.Message);
                Trace.WriteLine(String.Concat("--- ", GetType().Name, " : end ---"));
            }
            // Runs after a completed load or after the outer catch, not after the early returns
            // inside the try.
            IsEnabled = true;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Appends every entry of a native property set to the destination by index, from 0 up to
        /// Count() minus one. Each value is turned into text with Convert.ToString, which maps a
        /// null value to an empty string. Example: a set with two entries appends two rows in index
        /// order, each built with true as the third argument. Existing destination items are kept.
        /// The method returns true when a source was given, and false with nothing added for a null
        /// source.
        /// </summary>
        private bool PopulateNameValuePairCollection(INativePropertySet source, IList<NameValuePairViewModel> destination)
        {
            if (source != null)
            {
                for (int i = 0; i < source.Count(); i++)
                {
                    string sKey;
                    object sValue;
                    source.GetKeyValue(i, out sKey, out sValue);

                    destination.Add(new NameValuePairViewModel(sKey, Convert.ToString(sValue), true));
                }

                return true;
            }

            return false;
        }
        #endregion
    }
}
