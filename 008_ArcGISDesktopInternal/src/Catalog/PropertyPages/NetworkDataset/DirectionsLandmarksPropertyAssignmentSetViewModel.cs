/*
 * Wraps one landmarks property assignment set for editing. It picks the label and level fields and
 * an optional custom search tolerance for a landmarks data source, and writes user choices back
 * into the model's landmark source properties. Initialize builds filtered field views and reads
 * the current assignments from the model while IsInitialized is false, so the setters only fill
 * backing fields; once IsInitialized is true, the same setters write through to the model.
 * EnumerableFactory builds one view model per assignment set whose named data source is found
 * among the candidates, and the static filters decide which fields each list offers.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public sealed class DirectionsLandmarksPropertyAssignmentSetViewModel : ViewModelBase
    {
        // Constructor.
        public DirectionsLandmarksPropertyAssignmentSetViewModel(DirectionsLandmarksPropertyAssignmentSet model,
                                                                 AuxiliaryDataSourceViewModel landmarksDataSource,
                                                                 bool isEditable)
        {
            Model = model;

            LandmarksDataSource = landmarksDataSource;
            IsEditable = isEditable;

            this.Initialize();
        }

        /// <summary>
        /// Public and callable again later: it clears IsInitialized first, so rebuilding the views
        /// and re-reading the model never writes back into the model.
        /// </summary>
        public void Initialize()
        {
            IsInitialized = false;

            var landmarksDataSchemaFlatFieldList = LandmarksDataSource.DataSourceFields;
            // The last valid position in the flat field list, used below to bound the shifted
            // lookup of assigned fields.
            var landmarksDataSchemaFlatFieldLastIndex = landmarksDataSchemaFlatFieldList.Count - 1;

            #region Candidate Label Fields
            // Each field role builds its own CollectionViewSource over the same field list, so the
            // label and level filters apply to separate views.
            this.LandmarksLabelDataSourceFieldItemsView = new CollectionViewSource { Source = LandmarksDataSource.DataSourceFields }.View;
            ItemsViewShapingUtility.InitializeSortGroupDescriptions(this.LandmarksLabelDataSourceFieldItemsView, DataSourceFieldViewModel.OrderedSortPropertyNames, DataSourceFieldViewModel.OrderedGroupPropertyNames);
            // Candidate label fields contain only string fields.
            this.LandmarksLabelDataSourceFieldItemsView.Filter = LandmarksLabelDataSourceFieldItems_Filter;

            // == Update "Has..." properties.
            int numCandidateLandmarkLabelDataSourceFields = (this.LandmarksLabelDataSourceFieldItemsView as System.Windows.Data.CollectionView)?.Count ?? 0;
            // The count comes from the filtered CollectionView, so only string fields count, and
            // with none the label flag is false. A view that is not a CollectionView counts as 0.
            this.HasAtLeastMinimumCandidateLabelFields = (numCandidateLandmarkLabelDataSourceFields >= MinimumRequiredFields);
            // --

            var landmarksLabelFieldName = this.LandmarksSourcePropsModel.LabelFieldName;
            // -1 marks "no assigned field". It is kept when the model's label field name is null,
            // empty or whitespace, and also when QueryFieldIndex finds no match.
            int assignedLandmarksLabelDataSchemaFlatFieldIndex = -1;
            if (!string.IsNullOrWhiteSpace(landmarksLabelFieldName))
            {
                assignedLandmarksLabelDataSchemaFlatFieldIndex = FieldsUtility.QueryFieldIndex(LandmarksDataSource.DataSourceSchemaItemStruct, landmarksLabelFieldName);
            }
            // The flat field list is read at schema index plus one, so it is offset by one from
            // the schema. A schema index of 2 selects list position 3. Any index below 0, or one
            // whose shifted position would pass the last list entry, falls back to
            // UnmappedDataSourceField.
            this.AssignedLandmarksLabelDataSourceField = ((assignedLandmarksLabelDataSchemaFlatFieldIndex >= 0) && (assignedLandmarksLabelDataSchemaFlatFieldIndex < landmarksDataSchemaFlatFieldLastIndex))
                                                         ? landmarksDataSchemaFlatFieldList[assignedLandmarksLabelDataSchemaFlatFieldIndex + 1]
                                                         : DataSourceFieldViewModel.UnmappedDataSourceField;
            #endregion Candidate Label Fields

            #region Candidate Level Fields
            this.LandmarksLevelDataSourceFieldItemsView = new CollectionViewSource { Source = LandmarksDataSource.DataSourceFields }.View;
            ItemsViewShapingUtility.InitializeSortGroupDescriptions(this.LandmarksLevelDataSourceFieldItemsView, DataSourceFieldViewModel.OrderedSortPropertyNames, DataSourceFieldViewModel.OrderedGroupPropertyNames);
            // Candidate level fields should contain integer fields (ignoring blob, shape, date).
            this.LandmarksLevelDataSourceFieldItemsView.Filter = LandmarksLevelDataSourceFieldItems_Filter;

            // == Update "Has..." properties.
            int numCandidateLandmarkLevelDataSourceFields = (this.LandmarksLevelDataSourceFieldItemsView as System.Windows.Data.CollectionView)?.Count ?? 0;
            // The level filter lets UnmappedDataSourceField through. If that entry is in the list,
            // this threshold means at least one integral field beyond it.
            this.HasAtLeastMinimumCandidateLevelFields = (numCandidateLandmarkLevelDataSourceFields >= MinimumOptionalFields);
            // --

            var landmarksLevelFieldName = this.LandmarksSourcePropsModel.LevelFieldName;
            int assignedLandmarksLevelDataSchemaFlatFieldIndex = -1;
            if (!string.IsNullOrWhiteSpace(landmarksLevelFieldName))
            {
                assignedLandmarksLevelDataSchemaFlatFieldIndex = FieldsUtility.QueryFieldIndex(LandmarksDataSource.DataSourceSchemaItemStruct, landmarksLevelFieldName);
            }
            // Same shifted lookup as the label field: schema index plus one into the flat list,
            // otherwise UnmappedDataSourceField.
            this.AssignedLandmarksLevelDataSourceField = ((assignedLandmarksLevelDataSchemaFlatFieldIndex >= 0) && (assignedLandmarksLevelDataSchemaFlatFieldIndex < landmarksDataSchemaFlatFieldLastIndex))
                                                         ? landmarksDataSchemaFlatFieldList[assignedLandmarksLevelDataSchemaFlatFieldIndex + 1]
                                                         : DataSourceFieldViewModel.UnmappedDataSourceField;
            #endregion Candidate Level Fields

            #region Custom Landmarks Search Tolerance
            {
                // == Settings from Model.
                var customSearchToleranceMagnitude = LandmarksSourcePropsModel.SearchTolerance;
                var customSearchToleranceUnits = LandmarksSourcePropsModel.SearchToleranceUnits;
                bool supportsCustomSearchTolerance = true;

                // A stored magnitude of zero or less, or unknown units, means the model has no
                // custom tolerance. The system defaults are then shown in the editor, and
                // SupportsCustomSearchTolerance starts false, so those defaults are not written to
                // the model unless the user turns the tolerance on.
                if ((customSearchToleranceMagnitude <= 0.0) || (customSearchToleranceUnits == esriUnits.esriUnknownUnits))
                {
                    supportsCustomSearchTolerance = false;
                    customSearchToleranceMagnitude = DirectionsLandmarksPropertyAssignmentSet.SystemDefaultCustomSearchToleranceMagnitude;
                    customSearchToleranceUnits = DirectionsLandmarksPropertyAssignmentSet.SystemDefaultCustomSearchToleranceUnitsEnumValue;
                }

                // These assignments happen before IsInitialized is set, so the setters only store
                // backing fields and neither touch the model nor notify.
                this.SupportsCustomSearchTolerance = supportsCustomSearchTolerance;
                this.AssignedCustomSearchToleranceMagnitude = customSearchToleranceMagnitude;

                {
                    // A null descriptor list falls back to an empty array, leaving the units view
                    // with no items.
                    var customSearchToleranceUnitsItemsView = new CollectionViewSource
                    {
                        Source = NetworkAttributeUnitsEnumManager.BasicDistanceNetworkAttributeUnitsDescriptors?.ToArray() ?? new NetworkAttributeUnitsDescriptor[0]
                    }.View;
                    this.CandidateCustomSearchToleranceUnitsItemsView = customSearchToleranceUnitsItemsView;
                    // Find maps the model's esriUnits value, or the default units chosen above, to
                    // its descriptor.
                    this.AssignedCustomSearchToleranceUnits = NetworkAttributeUnitsEnumManager.Find(customSearchToleranceUnits);
                }
            }
            #endregion Custom Landmarks Search Tolerance

            // From here on, the field and tolerance setters write user changes through to the
            // model.
            this.IsInitialized = true;
        }

        // == Model properties.
        public DirectionsLandmarksPropertyAssignmentSet LandmarksPropertyAssignmentSetModel => Model as DirectionsLandmarksPropertyAssignmentSet;
        /// <summary>
        /// Every model read and write in this class goes through this property and the cast of
        /// Model above.
        /// </summary>
        public DirectionsLandmarkSource LandmarksSourcePropsModel => this.LandmarksPropertyAssignmentSetModel.LandmarksSourcePropsModel;

        public AuxiliaryDataSourceViewModel LandmarksDataSource
        {
            get;
        }

        public string LandmarksDataSourceDisplayName
        {
            get => LandmarksDataSource.DisplayName;
        }
        public string EdgeNetworkSourceName
        {
            get => this.LandmarksPropertyAssignmentSetModel.EdgeNetworkSourceName;
        }

        /// <summary>
        /// RelateType and GuidanceType are read straight from the model each time, and their names
        /// are used as filter and sort keys below.
        /// </summary>
        public NetworkSourceRelateType RelateType => this.LandmarksPropertyAssignmentSetModel.RelateType;
        public DirectionsLandmarksGuidanceType GuidanceType => this.LandmarksPropertyAssignmentSetModel.GuidanceType;

        public bool IsInitialized
        {
            get; set;
        }
        public bool IsEditable
        {
            get; set;
        }

        public ICollectionView LandmarksLabelDataSourceFieldItemsView
        {
            get => _landmarksLabelDataSourceFieldItemsView;
            set => SetProperty(ref _landmarksLabelDataSourceFieldItemsView, value, () => LandmarksLabelDataSourceFieldItemsView);
        }
        private ICollectionView _landmarksLabelDataSourceFieldItemsView = null;

        public DataSourceFieldViewModel AssignedLandmarksLabelDataSourceField
        {
            get => _assignedLandmarksLabelDataSourceField;
            set
            {
                // SetProperty returns true only when the value changed, so the model is written
                // only on a real change, and only after Initialize has finished.
                if (SetProperty(ref _assignedLandmarksLabelDataSourceField, value, () => AssignedLandmarksLabelDataSourceField))
                {
                    // Not initializing; update the model.
                    if (IsInitialized)
                    {
                        // A null selection stores an empty string as the label field name.
                        this.LandmarksSourcePropsModel.LabelFieldName = value?.Name ?? string.Empty;
                    }
                }
            }
        }
        private DataSourceFieldViewModel _assignedLandmarksLabelDataSourceField = null;
        public bool HasAtLeastMinimumCandidateLabelFields
        {
            get; set;
        }

        public ICollectionView LandmarksLevelDataSourceFieldItemsView
        {
            get => _landmarksLevelDataSourceFieldItemsView;
            set => SetProperty(ref _landmarksLevelDataSourceFieldItemsView, value, () => LandmarksLevelDataSourceFieldItemsView);
        }
        private ICollectionView _landmarksLevelDataSourceFieldItemsView = null;

        public DataSourceFieldViewModel AssignedLandmarksLevelDataSourceField
        {
            get => _assignedLandmarksLevelDataSourceField;
            set
            {
                if (SetProperty(ref _assignedLandmarksLevelDataSourceField, value, () => AssignedLandmarksLevelDataSourceField))
                {
                    // Not initializing; update the model.
                    if (IsInitialized)
                    {
                        // A null selection stores an empty string as the level field name.
                        this.LandmarksSourcePropsModel.LevelFieldName = value?.Name ?? string.Empty;
                    }
                }
            }
        }
        private DataSourceFieldViewModel _assignedLandmarksLevelDataSourceField = null;
        public bool HasAtLeastMinimumCandidateLevelFields
        {
            get; set;
        }

        /// <summary>
        /// The label list needs at least one string field, since its filter excludes
        /// UnmappedDataSourceField.
        /// </summary>
        internal static int MinimumRequiredFields => 1;
        internal static int MinimumOptionalFields => 2; // One is the EMPTY field.

        #region Custom Search Tolerance
        public ICollectionView CandidateCustomSearchToleranceUnitsItemsView
        {
            get => _candidateCustomSearchToleranceUnitsItemsView;
            set => SetProperty(ref _candidateCustomSearchToleranceUnitsItemsView, value, () => CandidateCustomSearchToleranceUnitsItemsView);
        }
        private ICollectionView _candidateCustomSearchToleranceUnitsItemsView = null;

        /// <summary>
        /// Delegates to the model's static check on the current magnitude and the units
        /// descriptor's EnumBasicValue. UseCustomSearchTolerance is true only when the support
        /// toggle is on and this check also passes.
        /// </summary>
        public bool HasCustomSearchTolerance => DirectionsLandmarksPropertyAssignmentSet.IsCustomSearchTolerance(AssignedCustomSearchToleranceMagnitude, AssignedCustomSearchToleranceUnits.EnumBasicValue);
        public bool UseCustomSearchTolerance => (SupportsCustomSearchTolerance && HasCustomSearchTolerance);

        public bool SupportsCustomSearchTolerance
        {
            get => _supportsCustomSearchTolerance;
            set
            {
                // Compares by hand instead of using SetProperty, so NotifyPropertyChanged below is
                // raised only inside the initialized branch.
                if (value != _supportsCustomSearchTolerance)
                {
                    _supportsCustomSearchTolerance = value;

                    // Not initializing; update the model.
                    if (IsInitialized)
                    {
                        var landmarksModel = this.LandmarksPropertyAssignmentSetModel.LandmarksSourcePropsModel;

                        // Turning support off stores 0.0 and unknown units, which Initialize later
                        // reads back as "no custom tolerance". Turning it on pushes the magnitude
                        // and units held in the editor, such as the defaults loaded by Initialize.
                        if (!value)
                        {
                            landmarksModel.SearchTolerance = 0.0;
                            landmarksModel.SearchToleranceUnits = esriUnits.esriUnknownUnits;
                        }
                        else
                        {
                            landmarksModel.SearchTolerance = _assignedCustomSearchToleranceMagnitude;
                            landmarksModel.SearchToleranceUnits = _assignedCustomSearchToleranceUnits.EnumBasicValue;
                        }

                        NotifyPropertyChanged(nameof(SupportsCustomSearchTolerance));
                    }
                }
            }
        }
        public double AssignedCustomSearchToleranceMagnitude
        {
            get => _assignedCustomSearchToleranceMagnitude;
            set
            {
                // While support is off, the magnitude is kept only in the view model. It reaches
                // the model when SupportsCustomSearchTolerance is switched on.
                if (value != _assignedCustomSearchToleranceMagnitude)
                {
                    _assignedCustomSearchToleranceMagnitude = value;

                    // Not initializing; update the model.
                    if (IsInitialized && SupportsCustomSearchTolerance)
                    {
                        // The change notification is raised only when the model is written, so
                        // edits made while support is off raise none.
                        this.LandmarksPropertyAssignmentSetModel.LandmarksSourcePropsModel.SearchTolerance = value;
                        NotifyPropertyChanged(nameof(AssignedCustomSearchToleranceMagnitude));
                    }
                }
            }
        }
        public NetworkAttributeUnitsDescriptor AssignedCustomSearchToleranceUnits
        {
            get => _assignedCustomSearchToleranceUnits;
            set
            {
                // Compares descriptor references. A change made while support is off stays local
                // until support is switched on.
                if (value != _assignedCustomSearchToleranceUnits)
                {
                    _assignedCustomSearchToleranceUnits = value;

                    // Not initializing; update the model.
                    if (IsInitialized && SupportsCustomSearchTolerance)
                    {
                        // The model stores the descriptor's EnumBasicValue, not the descriptor
                        // itself.
                        this.LandmarksPropertyAssignmentSetModel.LandmarksSourcePropsModel.SearchToleranceUnits = value.EnumBasicValue;
                        NotifyPropertyChanged(nameof(AssignedCustomSearchToleranceUnits));
                    }
                }
            }
        }

        private bool _supportsCustomSearchTolerance = false;
        private double _assignedCustomSearchToleranceMagnitude = 0.0;
        private NetworkAttributeUnitsDescriptor _assignedCustomSearchToleranceUnits = null;
        #endregion Custom Search Tolerance

        #region Sort Group Criteria
        private static string[] _orderedGroupPropertyNames = null;
        /// <summary>
        /// Built on first read and cached, so every later read returns the same array. The entries
        /// are names of properties on this class.
        /// </summary>
        internal static string[] OrderedGroupPropertyNames
        {
            get
            {
                if (_orderedGroupPropertyNames == null)
                {
                    _orderedGroupPropertyNames = new[] { nameof(LandmarksDataSourceDisplayName) };
                }
                return _orderedGroupPropertyNames;
            }
        }
        #endregion Sort Group Criteria

        #region Sort Criteria
        private static string[] _orderedSortPropertyNames = null;
        internal static string[] OrderedSortPropertyNames
        {
            get
            {
                if (_orderedSortPropertyNames == null)
                {
                    // Sort keys in priority order: guidance type first, then edge network source
                    // name.
                    _orderedSortPropertyNames = new[] { nameof(GuidanceType), nameof(EdgeNetworkSourceName) };
                }
                return _orderedSortPropertyNames;
            }
        }
        #endregion Sort Criteria

        #region Filter Criteria
        private static string[] _orderedFilterPropertyNames = null;
        internal static string[] OrderedFilterPropertyNames
        {
            get
            {
                if (_orderedFilterPropertyNames == null)
                {
                    // The single filter key is the relate type property name.
                    _orderedFilterPropertyNames = new[] { nameof(RelateType) };
                }
                return _orderedFilterPropertyNames;
            }
        }
        #endregion Filter Criteria

        private void DirectionsLandmarksCustomSearchToleranceUnits_ItemsView_CurrentChanged(object sender, EventArgs eargs)
        {
        }

        #region Enumeration Creation
        /// <summary>
        /// Returns one view model per assignment set whose LandmarksDataSourceName matches a
        /// candidate data source. Assignment sets without a match, and those with null source
        /// properties, are skipped, so the result can be shorter than the input.
        /// </summary>
        internal static System.Collections.Generic.IEnumerable<DirectionsLandmarksPropertyAssignmentSetViewModel> EnumerableFactory(DirectionsLandmarksPropertyAssignmentSet[] landmarksPropertyAssignmentSetModels,
                                                                                                                                    AuxiliaryDataSourceViewModel[] candidateLandmarkDataSources,
                                                                                                                                    bool isEditable,
                                                                                                                                    CultureInfo formatProvider)
        {
            var nodes = new DirectionsLandmarksPropertyAssignmentSetViewModel[] { };

            // If either input is null or empty, an empty array is returned and no view models are
            // built.
            bool isNull = (landmarksPropertyAssignmentSetModels == null) || !landmarksPropertyAssignmentSetModels.Any() ||
                          (candidateLandmarkDataSources == null) || !candidateLandmarkDataSources.Any();
            if (isNull)
            {
                // Return default.
                return nodes;
            }

            var nodesList = new System.Collections.Generic.List<DirectionsLandmarksPropertyAssignmentSetViewModel>();
            foreach (var landmarksPropertyAssignmentSetModel in landmarksPropertyAssignmentSetModels ?? new DirectionsLandmarksPropertyAssignmentSet[] { })
            {
                if (landmarksPropertyAssignmentSetModel?.LandmarksSourcePropsModel == null)
                {
                    continue;
                }

                string thisLandmarksDataSourceName = landmarksPropertyAssignmentSetModel.LandmarksDataSourceName;
                // The match takes the first candidate that is an actual data source and whose name
                // is equal ignoring case. For example, a model naming "Landmarks" matches a source
                // named "LANDMARKS".
                AuxiliaryDataSourceViewModel landmarkDataSource =
                    (candidateLandmarkDataSources ?? new AuxiliaryDataSourceViewModel[] { })
                        .FirstOrDefault(lds => lds.IsActualDataSource && string.Equals(lds.Name, thisLandmarksDataSourceName, StringComparison.OrdinalIgnoreCase));
                if (landmarkDataSource == null)
                {
                    continue;
                }

                DirectionsLandmarksPropertyAssignmentSetViewModel node =
                    new DirectionsLandmarksPropertyAssignmentSetViewModel(landmarksPropertyAssignmentSetModel, landmarkDataSource, isEditable);
                nodesList.Add(node);
            }

            return nodesList.ToArray();
        }

        /// <summary>
        /// Decides which fields the label list offers: it passes only string-typed
        /// DataSourceFieldViewModel items.
        /// </summary>
        internal static bool LandmarksLabelDataSourceFieldItems_Filter(object dataSourceFieldItem)
        {
            var currentSourceField = dataSourceFieldItem as DataSourceFieldViewModel;
            if (currentSourceField == null)
            {
                return false;
            }

            // The unmapped entry is excluded, so the label list holds only real string fields.
            if (currentSourceField == DataSourceFieldViewModel.UnmappedDataSourceField)
            {
                return false;
            }

            if (currentSourceField.FieldType != esriFieldType.esriFieldTypeString)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Decides which fields the level list offers: it passes UnmappedDataSourceField plus
        /// fields whose type is in FieldsUtility.IntegralFieldTypeSet.
        /// </summary>
        internal static bool LandmarksLevelDataSourceFieldItems_Filter(object dataSourceFieldItem)
        {
            var currentSourceField = dataSourceFieldItem as DataSourceFieldViewModel;
            if (currentSourceField == null)
            {
                return false;
            }

            if (currentSourceField == DataSourceFieldViewModel.UnmappedDataSourceField)
            {
                // Keeping the unmapped entry in the level list lets the level field be left
                // unassigned.
                return true;
            }

            var currentSourceFieldType = currentSourceField.FieldType;
            // Any type outside FieldsUtility.IntegralFieldTypeSet is rejected, including string,
            // date, blob and shape types.
            if (!FieldsUtility.IntegralFieldTypeSet.Contains(currentSourceFieldType))
            {
                return false;
            }

            return true;
        }
        #endregion Enumeration Creation
    }
}
