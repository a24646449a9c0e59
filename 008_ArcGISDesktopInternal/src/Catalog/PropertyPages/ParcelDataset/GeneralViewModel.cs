/*
 * Backs the general property page of a parcel dataset and writes edited values back to the dataset
 * schema. InitializeAsync repeats the connection and selection checks and loads the general
 * properties into the shared ParcelDatasetModel singleton. It then raises a change notification
 * for each property that forwards to that singleton, and marks the page modified. CommitAsync
 * gathers edited dataset info values and parcel type names into a nested native property set and
 * passes it to a helper that updates the schema, reporting failures in message boxes. Uninitialize
 * resets the singleton shared with the feature classes page.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.PluginDatastore;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ArcGIS.Desktop.Internal.Catalog.Geodatabase.ParcelDataset;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Core;

using ESRI.ArcGIS.ItemIndex;

using System;
using ExtentViewModel = ArcGIS.Desktop.Internal.Mapping.ExtentViewModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

using Trace = System.Diagnostics.Trace; //To resolve some ambiguity with ArcGIS.Core.Diagnostics
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.ParcelDataset
{
    internal class GeneralViewModel : ProjectItemPropertyPage
    {
        private Item _projectItem;

        #region Public Properties

        /// <summary>
        /// Drives the loaded state: true after a successful load, false after an unsupported type
        /// or an exception.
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
        /// This and the forwarding properties below show whatever the singleton currently holds,
        /// which changes when it is loaded and when it is reset.
        /// </summary>
        public PropertiesViewModel DataSourceProperties
        {
            get
            {
                return ParcelDatasetModel.Instance.DataSourceProperties;
            }
        }

        public PropertiesViewModelEx ParcelDatasetInfoViewModel
        {
            get
            {
                return ParcelDatasetModel.Instance.ParcelDatasetInfoViewModel;
            }
        }

        public ObservableCollection<ParcelTypePropertiesModel> ParcelTypeViewModel
        {
            get
            {
                return ParcelDatasetModel.Instance.ParcelTypeViewModel;
            }
        }

        public ExtentViewModel ExtentViewModel
        {
            get
            {
                return ParcelDatasetModel.Instance.ExtentViewModel;
            }
        }

        public SpatialReferenceViewModel SpatialReferenceViewModel
        {
            get
            {
                return ParcelDatasetModel.Instance.SpatialReferenceViewModel;
            }
        }

        public DomainResolutionToleranceViewModel DomainResolutionToleranceViewModel
        {
            get
            {
                return ParcelDatasetModel.Instance.DomainResolutionToleranceViewModel;
            }
        }

        public PropertiesViewModel NoParcelTypeViewModel
        {
            get
            {
                return ParcelDatasetModel.Instance.NoParcelTypeViewModel;
            }
        }

        public bool HasParcelType
        {
            get
            {
                return ParcelDatasetModel.Instance.HasParcelType;
            }
        }

        /// <summary>
        /// Each read builds a new command that can always execute and opens a fixed help topic.
        /// </summary>
        public ICommand LearnMoreCmd
        {
            get => new RelayCommand(() => FrameworkApplication.ShowHelpTopic("120002981"),
                                    () => true, false, false);
        }
        #endregion

        #region Public Methods

        protected override async Task InitializeAsync()
        {
            try
            {
                await base.InitializeAsync();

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

                bool success = false;
                try
                {
                    // An exception from the load is traced here and rethrown to the outer handler.
                    success = await ParcelDatasetModel.Instance.InitializeGeneralPropertiesAsync(ProjectItem.ItemInfoValue);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine($"--------> {GetType().Name} : Initialize failed, exception while retrieving parcel fabric properties: \n" + ex);
                    throw;
                }

                // A false result means the model could not load this dataset, so the page reports
                // an unsupported data type.
                if (!success)
                {
                    SourceIsLoaded = false;
                    PushErrorMessage(Properties.Resources.Error_UnsupportedDataType, true);
                    return;
                }

                // Each forwarded property needs its own notification, since none has a backing
                // field that SetProperty could update.
                NotifyPropertyChanged(() => DataSourceProperties);
                NotifyPropertyChanged(() => ParcelDatasetInfoViewModel);
                NotifyPropertyChanged(() => ParcelTypeViewModel);
                NotifyPropertyChanged(() => NoParcelTypeViewModel);
                NotifyPropertyChanged(() => ExtentViewModel);
                NotifyPropertyChanged(() => SpatialReferenceViewModel);
                NotifyPropertyChanged(() => DomainResolutionToleranceViewModel);

                NotifyPropertyChanged(() => HasParcelType);

                SourceIsLoaded = true;
                // Marks the page modified after every successful load; if the user changed
                // nothing, CommitAsyncInternal finds no edits and returns early.
                IsModified = true;
            }
            catch (Exception ex)
            {
                // Unlike the feature classes page, a failure here keeps the view shown and only
                // clears SourceIsLoaded.
                SourceIsLoaded = false;
                PushErrorMessage(Properties.Resources.Exception_RetrievingProperties, true);

                Trace.WriteLine($"--------> {GetType().Name} : Initialize failed, exception while retrieving parcel fabric properties: \n");
                Trace.WriteLine("--- " + GetType().Name + " : begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- " + GetType().Name + " : end ---");
            }
            // Reached only after a successful load or after the catch; every early return above
            // skips it.
            IsEnabled = true;
        }

        protected override void Uninitialize()
        {
            base.Uninitialize();
            // Resets the shared singleton that the feature classes page also reads.
            ParcelDatasetModel.Reset();
        }

        protected override Task CommitAsync()
        {
            return CommitAsyncInternal();
        }

        /// <summary>
        /// Builds the schema update from edits: dataset info values keyed by their original,
        /// non-localized names, and parcel type names keyed by class id.
        /// </summary>
        internal async Task CommitAsyncInternal()
        {
            try
            {
                var nvDict = new Dictionary<string, object>();
                foreach (var prop in ParcelDatasetInfoViewModel.DisplayProperties)
                {
                    if (prop.HasEdits)
                    {
                        // An int property whose edited text does not parse is dropped. For
                        // example, an original value 5 edited to "12" is sent as the int 12, while
                        // "abc" is skipped.
                        if (prop.OriginalValue is int && !int.TryParse(prop.PropertyValue, out _))
                            continue;

                        // Only properties with an entry in the locale-to-original name map are
                        // sent; display names missing from it are ignored.
                        if (ParcelDatasetModel.Instance.PropertyLocaleOriginalNamesDict.
                            ContainsKey(prop.PropertyName))
                        {
                            object result = (prop.OriginalValue) is int ? int.Parse(prop.PropertyValue) : prop.PropertyValue;

                            // Dictionary.Add throws on a repeated key, so two display names
                            // mapping to one original name would end in the catch below.
                            nvDict.Add(ParcelDatasetModel.Instance.PropertyLocaleOriginalNamesDict[prop.PropertyName], result);
                        }
                    }
                }

                var ptDict = new Dictionary<string, object>();
                foreach (var pt in ParcelTypeViewModel)
                {
                    // Edited parcel types with a blank or whitespace name are skipped, so a name
                    // cannot be cleared through this page.
                    if (pt.HasEdits && !string.IsNullOrWhiteSpace(pt.Name) && !string.IsNullOrEmpty(pt.Name))
                    {
                        ptDict.Add(pt.ClassId, pt.Name);
                    }
                }

                // With no edits in either group, the method returns without touching the schema.
                if ((nvDict.Count() <= 0 && ptDict.Count() <= 0))
                    return;

                // The outer set carries up to two nested sets, ParcelDatasetInfo and ParcelTypes,
                // each added only when its group has entries.
                var nativePropertySet = GeoDatabaseModule.ItemInfoService.CreateNativePropertySet();

                if (nvDict.Count() > 0)
                {
                    var propertySet = GeoDatabaseModule.ItemInfoService.CreateNativePropertySet();
                    foreach (KeyValuePair<string, object> pair in nvDict)
                        propertySet.AddKeyValue(pair.Key, pair.Value);

                    nativePropertySet.AddKeyValue("ParcelDatasetInfo", propertySet);
                }

                if (ptDict.Count() > 0)
                {
                    var parcelTypesSet = GeoDatabaseModule.ItemInfoService.CreateNativePropertySet();
                    foreach (KeyValuePair<string, object> pair in ptDict)
                        parcelTypesSet.AddKeyValue(pair.Key, pair.Value);

                    nativePropertySet.AddKeyValue("ParcelTypes", parcelTypesSet);
                }

                // Passes -1 as the project id when no project is open; a false result shows an
                // error box and ends the commit without throwing.
                if (!await ArcGIS.Desktop.Internal.Core.ItemInfoHelper.
                    UpdateParcelDatasetSchemaFromItemInfoAsync(ProjectItem.ItemInfoValue,
                    Project.Current?.GetID() ?? -1, nativePropertySet))
                {
                    MessageBox.Show(LocalResources.PropertyPagesRes.ParcelDatasetUpdateSchemaPropertiesError,
                        LocalResources.PropertyPagesRes.ParcelDatasetProperties,
                        MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                    return;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are not rethrown. An exception with this one HResult shows the schema
                // lock message, any other shows a general update error, and the details go to the
                // trace.
                MessageBox.Show(
                    ex.HResult == -2147220970 ? LocalResources.PropertyPagesRes.SchemaLock :
                        LocalResources.PropertyPagesRes.ParcelDatasetUpdateSchemaPropertiesException,
                    LocalResources.PropertyPagesRes.ParcelDatasetProperties,
                    MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                Trace.WriteLine($"--------> {GetType().Name} : Commit failed, exception while committing parcel fabric properties: \n" + ex);
                return;
            }
        }

        #endregion
    }
}
