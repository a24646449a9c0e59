/*
 * Backs a layer property page that edits the summary statistics of a binning layer's feature
 * reduction. InitializeAsync reads the layer definition and asks the map authoring service for the
 * default statistics. It sorts the definition's aggregate fields into default rows and user-added
 * rows, each wrapped in an AggregateFieldItemViewModel inside BinningFields, and may add one
 * trailing empty row for a new statistic. Removing rows refreshes the empty row's field choices,
 * the page validity and the modified flag. CommitAsync rebuilds the Fields array from the rows in
 * their current order and writes the definition back through LayerPropertiesManager, but only
 * after a successful initialization and a modification.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.PropertyPages;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage;
using ArcGIS.Desktop.Mapping;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Mapping.Symbology;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
  internal class BinningLayerSummaryStatsViewModel : LayerPropertyPage
    {
    #region Fields

        /// <summary>
        /// Rows shown in the grid, in the order they are committed. RemoveSelectedItems replaces
        /// this instance rather than editing it, so bindings learn of the change through the
        /// BinningFields notification.
        /// </summary>
        private BulkObservableCollection<AggregateFieldItemViewModel> _binningFields = new BulkObservableCollection<AggregateFieldItemViewModel>();
        private AggregateFieldItemViewModel _selectedAggregateFieldItem;
        private string _statusMessage = string.Empty;
        private bool _summaryStatsLoaded = false;
        private RelayCommand _removeSelectedItemsCmd = null;
        private RelayCommand _dataGridSelectedItemsCmd = null;
        private RelayCommand _learnMoreCmd = null;
        /// <summary>
        /// Candidate source fields built from the layer's numeric visible fields. It is null when
        /// the layer returned no field info, and then the empty-row helpers do nothing.
        /// </summary>
        private BulkObservableCollection<CIMAggregateField> _aggregateFields_Features = null;
        /// <summary>
        /// Default statistics parsed from the XML that the map authoring service returns. Layer
        /// fields that match one of these by both FieldName and AggregatedFieldName become
        /// non-removable FromFeatureTable rows.
        /// </summary>
        private CIMAggregateField[] _aggregateFieldsForDefaultStats = null;

        /// <summary>
        /// Makes Uninitialize run its cleanup at most once.
        /// </summary>
        bool _disposed = false;
        private bool _showCachedStatisticsWarning = false;

    #endregion Fields

    #region constructor

        public BinningLayerSummaryStatsViewModel()
            : base()
        {
            _removeSelectedItemsCmd = new RelayCommand(() => this.RemoveSelectedItems(), () => CanRemoveSelectedItems(), true, true);
            _dataGridSelectedItemsCmd = new RelayCommand((sender) => this.DataGridSelectedItemsChanged(sender), () => true, true, true);
            _learnMoreCmd = new RelayCommand(() => LearnMore(), () => true, true, true);
        }

    #endregion constructor

    #region Properties

        public bool ShowCachedStaticsWarning
        {
            get { return _showCachedStatisticsWarning; }
            set
            {
                SetProperty(ref _showCachedStatisticsWarning, value, () => ShowCachedStaticsWarning);
            }
        }

        public string StatusMessage
        {
            get { return _statusMessage; }
            set
            {
                SetProperty(ref _statusMessage, value, () => StatusMessage);
            }
        }

        public AggregateFieldItemViewModel SelectedAggregateFieldItem
        {
            get { return _selectedAggregateFieldItem; }
            set
            {
                SetProperty(ref _selectedAggregateFieldItem, value, () => SelectedAggregateFieldItem);
            }
        }

        public BulkObservableCollection<AggregateFieldItemViewModel> BinningFields
        {
            get { return _binningFields; }
        }

        public bool SummaryStatsLoaded
        {
            get { return _summaryStatsLoaded; }
            set
            {
                SetProperty(ref _summaryStatsLoaded, value, () => SummaryStatsLoaded);
            }
        }

    #endregion Properties

    #region methods


        /// <summary>
        /// The _disposed guard makes repeated calls harmless. The three commands are disconnected
        /// before the base cleanup runs.
        /// </summary>
        protected override void Uninitialize()
        {
            if (_disposed)
                return;

            _disposed = true;
            if (_removeSelectedItemsCmd != null)
                _removeSelectedItemsCmd.Disconnect();
            if (_dataGridSelectedItemsCmd != null)
                _dataGridSelectedItemsCmd.Disconnect();
            if (_learnMoreCmd != null)
                _learnMoreCmd.Disconnect();

            base.Uninitialize();
        }


        /// <summary>
        /// Initialize the page when it is about to be activated.
        /// </summary>
        protected async override Task InitializeAsync()
        {
            try
            {
                // Reset before any work, so that a failure in the catch leaves the page showing
                // the not-available message instead of stale rows.
                SummaryStatsLoaded = false;
                StatusMessage = LayerPropertyManagerRes.Loading;
                await base.InitializeAsync();
                // Held false until the very end, because CommitAsync and CanRemoveSelectedItems
                // refuse to act while it is false, and only a run that completes sets it back to
                // true.
                IsInitialized = false;

                if (!IsSingleLayer || this.Layer == null)
                    throw new Exception(@"BinningLayerSummaryStatsViewModel - InitializeAsync, invalid layer object");

                // An invalid layer returns quietly, leaving the loading state in place without
                // taking the error path.
                if (!this.Layer.Valid)
                    return;

                var binningLayer = this.Layer as BinningLayer;
                if (binningLayer == null)
                    throw new Exception(@"BinningLayerSummaryStatsViewModel - InitializeAsync, invalid layer object");

                var baseLayer = LayerPropertiesManager.GetLayerDefinitionToModify(this.Layer);
                if (baseLayer == null)
                    throw new Exception(@"BinningLayerSummaryStatsViewModel - InitializeAsync, invalid baselayer object");

                var geoFeatureLayer = baseLayer as CIMGeoFeatureLayerBase;
                if (geoFeatureLayer == null)
                    throw new Exception(@"BinningLayerSummaryStatsViewModel - InitializeAsync, invalid geoFeatureLayer object");

                if (geoFeatureLayer.FeatureReduction == null)
                    throw new Exception(@"BinningLayerSummaryStatsViewModel - InitializeAsync, invalid FeatureReduction object");

                var binningFeatureReduction = geoFeatureLayer.FeatureReduction as CIMBinningFeatureReduction;
                if (binningFeatureReduction == null)
                    throw new Exception(@"BinningLayerSummaryStatsViewModel - InitializeAsync, invalid binningFeatureReduction object");

                bool cached = false;
                string aggregateFieldsForDefaultStats_string = string.Empty;
                FieldDescription[] aggregateFieldDescription_Features = null;
                // The service query and the field lookup run on the queued task thread. Their
                // results are captured into locals and fields and used after the await.
                await QueuedTask.Run(() =>
                {
                    // The cached out value tells whether the defaults came from a cache, and it
                    // drives the warning flag below.
                    aggregateFieldsForDefaultStats_string = MappingModule.Current.MapAuthoringService.QueryBinningLayerDefaultStatistics(Project.Current.GetID(), binningLayer.URI, out cached);
                    _aggregateFieldsForDefaultStats = XmlUtil.DeserializeXMLEx<CIMAggregateField[]>(aggregateFieldsForDefaultStats_string, false);
                    aggregateFieldDescription_Features = binningLayer.QueryLayerFieldInfo();
                });

                ShowCachedStaticsWarning = cached;

                // Layer-definition fields are split into two lists. Those found among the default
                // statistics stay as FromFeatureTable rows, and those not found are treated as
                // user-added. When no defaults were parsed, match stays false and every field goes
                // to the first list.
                List<CIMAggregateField> aggregateFieldsInLayerDefinition = new List<CIMAggregateField>();
                List<CIMAggregateField> existingUserAddedFields = new List<CIMAggregateField>();
                if (binningFeatureReduction.Fields != null)
                {
                    foreach (var nextField in binningFeatureReduction.Fields)
                    {
                        bool match = false;
                        if (_aggregateFieldsForDefaultStats != null)
                            match = _aggregateFieldsForDefaultStats.FirstOrDefault(val => val.FieldName == nextField.FieldName && val.AggregatedFieldName == nextField.AggregatedFieldName) == null;
                        if (match)
                            existingUserAddedFields.Add(nextField);
                        else
                            aggregateFieldsInLayerDefinition.Add(nextField);
                    }
                }

                _aggregateFields_Features = CreateCIMAggregateFields(aggregateFieldDescription_Features);

                foreach (var nextField in aggregateFieldsInLayerDefinition)
                {
                    var nextAggregateFieldItemViewModel = new AggregateFieldItemViewModel();
                    // A default row is offered only its own field as a choice, so its source field
                    // cannot be switched.
                    await nextAggregateFieldItemViewModel.InitializeAsync(nextField, new BulkObservableCollection<CIMAggregateField>() { nextField }, AggregateFieldItemType.FromFeatureTable, this);
                    _binningFields.Add(nextAggregateFieldItemViewModel);
                }

                foreach (var nextField in existingUserAddedFields)
                {
                    // A user-added row gets the full candidate list, but the entry with the same
                    // source field is swapped for the layer's own field. Its stored settings are
                    // then what the row shows. If there is no such entry, the shared candidate
                    // collection is passed unchanged.
                    var match = _aggregateFields_Features.FirstOrDefault(val => val.AggregatedFieldName == nextField.AggregatedFieldName);
                    BulkObservableCollection<CIMAggregateField> aggregateFields = null;
                    if (match != null)
                    {
                        aggregateFields = new BulkObservableCollection<CIMAggregateField>(_aggregateFields_Features);
                        aggregateFields.Remove(match);
                        aggregateFields.Add(nextField);
                    }
                    else
                        aggregateFields = _aggregateFields_Features;

                    var nextAggregateFieldItemViewModel = new AggregateFieldItemViewModel();
                    await nextAggregateFieldItemViewModel.InitializeAsync(nextField, aggregateFields, AggregateFieldItemType.UserAdded, this);
                    _binningFields.Add(nextAggregateFieldItemViewModel);
                }

                // The trailing empty row for new statistics exists only when the service returned
                // default statistics. It offers no source field whose every statistic type is
                // already used.
                if (!string.IsNullOrEmpty(aggregateFieldsForDefaultStats_string))
                    AddEmptyAggregateFieldItem(true);

                SummaryStatsLoaded = true;
                IsInitialized = true;
            }
            catch (Exception ex)
            {
                StatusMessage = LayerPropertyManagerRes.SummaryStatsNA;
                SummaryStatsLoaded = false;
                IsEnabled = true;
                System.Diagnostics.Trace.WriteLine(@"--- BinningLayerSummaryStatsViewModel : begin ---");
                System.Diagnostics.Trace.WriteLine(ex.Message);
                System.Diagnostics.Trace.WriteLine(@"--- BinningLayerSummaryStatsViewModel : end ---");
            }
        }

        protected override async Task CommitAsync()
        {
            // Nothing is written unless the user changed something and initialization finished for
            // a single valid layer.
            if (!IsModified || LayerPropertiesManager == null || this.Layer == null || !IsSingleLayer || !IsInitialized)
                return;

            if (!this.Layer.Valid)
                return;

            var binningLayer = this.Layer as BinningLayer;
            if (binningLayer == null)
                throw new Exception(@"BinningLayerSummaryStatsViewModel - CommitAsync, invalid layer object");

            var baseLayer = LayerPropertiesManager.GetLayerDefinitionToModify(this.Layer);
            if (baseLayer == null)
                throw new Exception(@"BinningLayerSummaryStatsViewModel - CommitAsync, invalid baselayer object");

            var geoFeatureLayer = baseLayer as CIMGeoFeatureLayerBase;
            if (geoFeatureLayer == null)
                throw new Exception(@"BinningLayerSummaryStatsViewModel - CommitAsync, invalid geoFeatureLayer object");

            if (geoFeatureLayer.FeatureReduction == null)
                throw new Exception(@"BinningLayerSummaryStatsViewModel - CommitAsync, invalid FeatureReduction object");

            var binningFeatureReduction = geoFeatureLayer.FeatureReduction as CIMBinningFeatureReduction;
            if (binningFeatureReduction == null)
                throw new Exception(@"BinningLayerSummaryStatsViewModel - InitializeAsync, invalid binningFeatureReduction object");

            // The new Fields array is built only from the rows, so a field whose row was removed
            // disappears from the definition. The empty row is skipped.
            List<CIMAggregateField> updatedAggregateFields = new List<CIMAggregateField>();
            foreach (var nextItem in BinningFields)
            {
                if (nextItem.FieldItemType == AggregateFieldItemType.Empty)
                    continue;
                // Default rows keep their existing CIM object, and only the alias typed in the row
                // is copied onto it.
                if (nextItem.FieldItemType == AggregateFieldItemType.FromFeatureTable)
                {
                    nextItem.SelectedCIMAggregateField.Alias = nextItem.SelectedResultFieldAlias;
                    updatedAggregateFields.Add(nextItem.SelectedCIMAggregateField);
                    continue;
                }
                // User-added rows get a fresh field. The result name, statistic type and alias
                // come from the row's selections, while display settings such as format,
                // visibility and search mode are copied from the selected source field.
                var nextAggregateField = new CIMAggregateField()
                {
                    AggregatedFieldName = nextItem.SelectedCIMAggregateField.AggregatedFieldName,
                    FieldName = nextItem.SelectedResultFieldName,
                    StatisticType = nextItem.SelectedStatType.DataStatTypeInternal,
                    Alias = nextItem.SelectedResultFieldAlias,
                    Highlight = nextItem.SelectedCIMAggregateField.Highlight,
                    NumberFormat = nextItem.SelectedCIMAggregateField.NumberFormat,
                    ReadOnly = nextItem.SelectedCIMAggregateField.ReadOnly,
                    Searchable = nextItem.SelectedCIMAggregateField.Searchable,
                    SearchMode = nextItem.SelectedCIMAggregateField.SearchMode,
                    ValueAsRatio = nextItem.SelectedCIMAggregateField.ValueAsRatio,
                    Visible = nextItem.SelectedCIMAggregateField.Visible
                };
                updatedAggregateFields.Add(nextAggregateField);
            }

            // The whole array is replaced, then the edited definition is handed back and flagged
            // as modified before the base commit runs.
            binningFeatureReduction.Fields = updatedAggregateFields.ToArray();
            LayerPropertiesManager.UpdateLayerDefinitionToModify(this.Layer, baseLayer);
            LayerPropertiesManager.LayerDefinitionModified = true;
            await base.CommitAsync();
        }

        #region Learn More

        public ICommand LearnMoreCmd
        {
            get { return _learnMoreCmd; }
        }

        private void LearnMore()
        {
            // Opens the help topic for this page.
            FrameworkApplication.ShowHelpTopic("120001734");
        }

        #endregion Learn More

        #region data grid selection changed

        public ICommand DataGridSelectedItemsCmd
        {
            get { return _dataGridSelectedItemsCmd; }
        }

        /// <summary>
        /// Mirrors the grid's multi-selection into each row's IsSelected. All rows are cleared
        /// first, and then every item in the passed list is marked. Any exception, for example from
        /// an unexpected sender, is only traced.
        /// </summary>
        internal void DataGridSelectedItemsChanged(object sender)
        {
            try
            {
                // A null sender or one that is not an IList leaves the current selection flags
                // untouched.
                if (sender == null) return;
                //Cast to the expected list type
                var listView = sender as System.Collections.IList;
                if (listView == null) return;

                foreach (var nextItem in BinningFields)
                    nextItem.IsSelected = false;

                foreach (var nextItem in listView)
                {
                    //Get index
                    var index = BinningFields.IndexOf(nextItem as AggregateFieldItemViewModel);
                    BinningFields[index].IsSelected = true;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(@"--- Symbology dock pane : begin ---");
                System.Diagnostics.Trace.WriteLine(ex.Message);
                System.Diagnostics.Trace.WriteLine(@"--- Symbology dock pane : end ---");
            }
        }

        #endregion data grid selection changed

        #region Remove Selected

        public ICommand RemoveSelectedItemsCmd
        {
            get { return _removeSelectedItemsCmd; }
        }

        /// <summary>
        /// Remove the selected items from the group table
        /// </summary>
        public void RemoveSelectedItems()
        {
            if (!CanRemoveSelectedItems())
                return;

            // Only selected user-added rows are picked. CanRemoveSelectedItems has already
            // required every selected row to be user-added.
            var itemsToRemove = BinningFields.Where(val => val.FieldItemType == AggregateFieldItemType.UserAdded && val.IsSelected);
            if (itemsToRemove == null || itemsToRemove.Count() < 1)
                return;

            // The list is filtered on a copy and then wrapped in a new collection, so the grid
            // receives one property-change notification.
            var updatedList = BinningFields.ToList();
            updatedList.RemoveAll(val => itemsToRemove.Contains(val));
            _binningFields = new BulkObservableCollection<AggregateFieldItemViewModel>(updatedList);
            NotifyPropertyChanged(() => BinningFields);

            //Deselect any selected item
            SelectedAggregateFieldItem = null;

            // After removal, a source field that had all its statistic types used may be free
            // again. The empty row's choices are recomputed, validity is checked again, and the
            // page is marked modified.
            RefreshEmptyAggregateFieldItem();
            CheckForInvalidEntries();
            SetModified();
        }

        /// <summary>
        /// Verifies that the selected items can be removed
        /// </summary>
        public bool CanRemoveSelectedItems()
        {
            if (!IsInitialized)
                return false;

            var selectedItems = BinningFields.Where(val => val.IsSelected);
            if (selectedItems == null || selectedItems.Count() < 1)
                return false;

            var removedItems = selectedItems.Where(val => val.FieldItemType == AggregateFieldItemType.UserAdded);
            if (removedItems == null || removedItems.Count() != selectedItems.Count())
                return false;

            return true;
        }

        #endregion Remove Selected


        /// <summary>
        /// The manager has to be assigned before InitializeAsync runs, because initialization reads
        /// the layer definition through it.
        /// </summary>
        internal async Task InitializeAsyncInternal(LayerPropertiesManager layerPropertiesManager)
        {
            LayerPropertiesManager = layerPropertiesManager;
            await InitializeAsync();
        }

        internal Task CommitAsyncInternal()
        {
            return CommitAsync();
        }

        internal void SetModified()
        {
            IsModified = true;
        }

        /// <summary>
        /// Turns the layer's field descriptions into candidate aggregate fields. Only Double,
        /// Single, Integer and SmallInteger fields that are visible qualify. For example, a visible
        /// Integer field "Pop" gives an entry whose FieldName and AggregatedFieldName are both
        /// "Pop", while a text field or a hidden numeric field is skipped. A null input returns
        /// null, and an input with no qualifying fields returns an empty collection.
        /// </summary>
        private BulkObservableCollection<CIMAggregateField> CreateCIMAggregateFields(FieldDescription[] fieldDescriptions)
        {
            if (fieldDescriptions == null)
                return null;

            List<CIMAggregateField> aggregateFieldList = new List<CIMAggregateField>();

            foreach (var nextField in fieldDescriptions)
            {
                if ((nextField.Type == FieldType.Double) || (nextField.Type == FieldType.Single) || (nextField.Type == FieldType.Integer) || (nextField.Type == FieldType.SmallInteger))
                {
                    if (!nextField.IsVisible)
                        continue;

                    var nextCIMAggregateField = new CIMAggregateField()
                    {
                        AggregatedFieldName = nextField.Name,
                        Highlight = nextField.IsHighlighted,
                        NumberFormat = nextField.NumberFormat,
                        ReadOnly = nextField.IsReadOnly,
                        Searchable = nextField.CIMFieldDescription.Searchable,
                        SearchMode = nextField.CIMFieldDescription.SearchMode,
                        ValueAsRatio = nextField.CIMFieldDescription.ValueAsRatio,
                        Visible = nextField.IsVisible,
                        Alias = nextField.Alias,
                        FieldName = nextField.Name
                    };

                    aggregateFieldList.Add(nextCIMAggregateField);
                }
            }

            return new BulkObservableCollection<CIMAggregateField>(aggregateFieldList);
        }

        /// <summary>
        /// Appends a new empty row whose field choices are the candidate fields. The list is
        /// narrowed only when removeDuplicateFields is true. Without it, every candidate is
        /// offered.
        /// </summary>
        internal void AddEmptyAggregateFieldItem(bool removeDuplicateFields = false)
        {
            if (_aggregateFields_Features == null)
                return;

            List<string> duplicatesList = new List<string>();
            if (removeDuplicateFields)
            {
                var userAddedFields = _binningFields.Where(val => val.FieldItemType != AggregateFieldItemType.Empty);
                foreach (var nextField in userAddedFields)
                {
                    // A source field counts as exhausted when the number of non-empty rows using
                    // it equals the number of statistic types that row supports. For example, if
                    // "Pop" supports three statistic types and three rows already aggregate "Pop",
                    // then "Pop" is listed and left out of the new row's choices.
                    var count = userAddedFields.Count(val => val.SelectedCIMAggregateField.AggregatedFieldName == nextField.SelectedCIMAggregateField.AggregatedFieldName);
                    if (count == nextField.AllSupportedStatTypes.Count())
                        duplicatesList.Add(nextField.SelectedCIMAggregateField.AggregatedFieldName);
                }
            }

            // Each row of an exhausted field adds its name once, so the list is made distinct
            // before filtering.
            duplicatesList = duplicatesList.Distinct().ToList();

            var availableFields = new BulkObservableCollection<CIMAggregateField>();
            foreach (var nextItem in _aggregateFields_Features)
            {
                if (!duplicatesList.Contains(nextItem.AggregatedFieldName))
                    availableFields.Add(nextItem);
            }

            var newItem = new AggregateFieldItemViewModel(availableFields, this);
            _binningFields.Add(newItem);
            NotifyPropertyChanged(() => BinningFields);
        }

        internal void CheckForInvalidEntries()
        {
            // The page is valid only when no row reports a validation error. An empty grid counts
            // as valid.
            var invalidItems = _binningFields.Any(x => x.HasValidationError);
            IsValid = invalidItems == false;
        }

        /// <summary>
        /// Recomputes the existing empty row's field choices with the same exhaustion rule that
        /// AddEmptyAggregateFieldItem uses. It does nothing when there are no candidate fields or
        /// no empty row.
        /// </summary>
        internal void RefreshEmptyAggregateFieldItem()
        {
            if (_aggregateFields_Features == null)
                return;

            var existingEmptyItem = _binningFields.FirstOrDefault(val => val.FieldItemType == AggregateFieldItemType.Empty);
            if (existingEmptyItem == null)
                return;

            List<string> duplicatesList = new List<string>();
            var userAddedFields = _binningFields.Where(val => val.FieldItemType != AggregateFieldItemType.Empty);
            foreach (var nextField in userAddedFields)
            {
                var count = userAddedFields.Count(val => val.SelectedCIMAggregateField.AggregatedFieldName == nextField.SelectedCIMAggregateField.AggregatedFieldName);
                if (count == nextField.AllSupportedStatTypes.Count())
                    duplicatesList.Add(nextField.SelectedCIMAggregateField.AggregatedFieldName);
            }

            duplicatesList = duplicatesList.Distinct().ToList();

            var availableFields = new BulkObservableCollection<CIMAggregateField>();
            foreach (var nextItem in _aggregateFields_Features)
            {
                if (!duplicatesList.Contains(nextItem.AggregatedFieldName))
                    availableFields.Add(nextItem);
            }

            // The comparison uses only the number of available fields. The update is skipped when
            // that number is unchanged, for example when no source field became exhausted or free.
            if (existingEmptyItem.AllSupportedFields.Count == availableFields.Count)
                return;
            existingEmptyItem.UpdateAllSupportedFields(availableFields);
        }

    #endregion methods
    }
}
