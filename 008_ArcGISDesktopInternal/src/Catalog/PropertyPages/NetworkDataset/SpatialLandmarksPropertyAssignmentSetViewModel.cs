using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

// ReSharper disable InconsistentNaming
#nullable enable

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Represents a complete data model for directions landmarks using node-based labels.
	/// </summary>
	public sealed class SpatialLandmarksPropertyAssignmentSetViewModel : ViewModelBase
	{
		#region private members

		private ICollectionView? _landmarksLabelDataSourceFieldItemsView;
		private ICollectionView? _landmarksLevelDataSourceFieldItemsView;
		private ICollectionView? _candidateCustomSearchToleranceUnitsItemsView;
		private DataSourceFieldViewModel? _assignedLandmarksLabelDataSourceField;
		private DataSourceFieldViewModel? _assignedLandmarksLevelDataSourceField;

		private bool _supportsCustomSearchTolerance;
		private double _assignedCustomSearchToleranceMagnitude;
		private NetworkAttributeUnitsDescriptor _assignedCustomSearchToleranceUnits;
		#endregion

		/// <summary>
		/// Construction.
		/// </summary>
		/// <param name="model">The landmarks property assignment set model.</param>
		/// <param name="landmarksDataSource">The data source holding the landmarks.</param>
		/// <param name="isEditable">Whether the settings may be edited.</param>
		public SpatialLandmarksPropertyAssignmentSetViewModel(
			SpatialLandmarksPropertyAssignmentSet model, AuxiliaryDataSourceViewModel landmarksDataSource,
			bool isEditable)
		{
			Model                 = model;
			LandmarksDataSource   = landmarksDataSource;
			IsEditable            = isEditable;

			Initialize();
		}

		public void Initialize()
		{
			// Setters below write to the model only while IsInitialized is true, so it is cleared
			// first to keep the loaded values from being written back to the landmark source.
			IsInitialized = false;

			var dataSourceFields = LandmarksDataSource.DataSourceFields;
			// The last valid index of DataSourceFields, used with the +1 offset below to map
			// schema field indexes onto the view model list.
			int dataSourceFieldsLastIndex = dataSourceFields.Count - 1;

			LandmarksLabelDataSourceFieldItemsView = new CollectionViewSource {Source = LandmarksDataSource.DataSourceFields}.View;
			ItemsViewShapingUtility.InitializeSortGroupDescriptions(LandmarksLabelDataSourceFieldItemsView,
			                                                        DataSourceFieldViewModel.OrderedSortPropertyNames,
			                                                        DataSourceFieldViewModel.OrderedGroupPropertyNames);
			LandmarksLabelDataSourceFieldItemsView.Filter = LandmarksLabelDataSourceFieldItems_Filter;

			// Only a CollectionView exposes Count after filtering. Any other view counts as zero
			// candidates, which reports too few label fields.
			int candidateLandmarkCount = LandmarksLabelDataSourceFieldItemsView is CollectionView ? (LandmarksLabelDataSourceFieldItemsView as CollectionView)!.Count : 0;

			// One string field is enough for a label, because the label filter drops the unmapped
			// entry and counts only real string fields.
			HasAtLeastMinimumCandidateLabelFields = candidateLandmarkCount >= MinimumRequiredFields;

			string? landmarksLabelFieldName        = LandmarksSourcePropsModel.LabelFieldName;
			var     assignedLandmarsLabelFieldIndex = -1;

			if (!string.IsNullOrWhiteSpace(landmarksLabelFieldName))
			{
				assignedLandmarsLabelFieldIndex = FieldsUtility.QueryFieldIndex(LandmarksDataSource.SchemaSourceItemStruct, landmarksLabelFieldName);
			}

			// DataSourceFields is offset by one from the schema field indexes. Schema index 0 maps
			// to dataSourceFields[1], so an index equal to the last slot or beyond falls back to
			// the unmapped entry, as does -1 for a name that is not found.
			AssignedLandmarksLabelDataSourceField = assignedLandmarsLabelFieldIndex >= 0 && assignedLandmarsLabelFieldIndex < dataSourceFieldsLastIndex
				                                        ? dataSourceFields[assignedLandmarsLabelFieldIndex + 1]
				                                        : DataSourceFieldViewModel.UnmappedDataSourceField;



			LandmarksLevelDataSourceFieldItemsView = new CollectionViewSource {Source = LandmarksDataSource.DataSourceFields}.View;
			ItemsViewShapingUtility.InitializeSortGroupDescriptions(LandmarksLevelDataSourceFieldItemsView,
			                                                        DataSourceFieldViewModel.OrderedSortPropertyNames,
			                                                        DataSourceFieldViewModel.OrderedGroupPropertyNames);
			LandmarksLevelDataSourceFieldItemsView.Filter = LandmarksLevelDataSourceFieldItems_Filter;

			// The level filter keeps the unmapped entry, so the count includes it. That is why the
			// minimum is 2: unmapped plus at least one integral field.
			int candidateLandmarkLevelCount = LandmarksLevelDataSourceFieldItemsView is CollectionView ? (LandmarksLevelDataSourceFieldItemsView as CollectionView)!.Count : 0;
			HasAtLeastMinimumCandidateLevelFields = candidateLandmarkLevelCount >= MinimumOptionalFields;

			string? landmarksLevelFieldName        = LandmarksSourcePropsModel.LevelFieldName;
			var     assignedLandmarsLevelFieldIndex = -1;

			if (!string.IsNullOrWhiteSpace(landmarksLevelFieldName))
			{
				assignedLandmarsLevelFieldIndex = FieldsUtility.QueryFieldIndex(LandmarksDataSource.SchemaSourceItemStruct, landmarksLevelFieldName);
			}

			AssignedLandmarksLevelDataSourceField = assignedLandmarsLevelFieldIndex >= 0 && assignedLandmarsLevelFieldIndex < dataSourceFieldsLastIndex
				                                        ? dataSourceFields[assignedLandmarsLevelFieldIndex + 1]
				                                        : DataSourceFieldViewModel.UnmappedDataSourceField;


			double searchTolerance = LandmarksSourcePropsModel.SearchTolerance;
			esriUnits searchToleranceUnits = LandmarksSourcePropsModel.SearchToleranceUnits;

			bool      supportsCustomSearchTolerance = true;

			// A magnitude of zero or less, or unknown units, means no custom tolerance is stored.
			// The system defaults are shown in its place, so turning the option on later starts
			// from sensible values.
			if (searchTolerance <= 0 || searchToleranceUnits == esriUnits.esriUnknownUnits)
			{
				supportsCustomSearchTolerance = false;
				searchTolerance               = SpatialLandmarksPropertyAssignmentSet.SystemDefaultCustomSearchToleranceMagnitude;
				searchToleranceUnits          = SpatialLandmarksPropertyAssignmentSet.SystemDefaultCustomSearchToleranceUnitsEnumValue;
			}

			// This is set while IsInitialized is still false, so the model keeps its stored zero
			// and unknown units rather than the defaults.
			SupportsCustomSearchTolerance    = supportsCustomSearchTolerance;

			AssignedCustomSearchToleranceMagnitude = searchTolerance;

			CandidateCustomSearchToleranceUnitsItemsView = new CollectionViewSource { Source = NetworkAttributeUnitsEnumManager.BasicDistanceNetworkAttributeUnitsDescriptors?.ToArray() ?? [] }.View;
			// The units are assigned after the magnitude and before IsInitialized is set true, so
			// neither assignment writes to the model.
			AssignedCustomSearchToleranceUnits           = NetworkAttributeUnitsEnumManager.Find(searchToleranceUnits);

			// From here on, the assignment and tolerance setters write edits through to
			// LandmarksSourcePropsModel.
			IsInitialized = true;
		}

		/// <summary>
		/// The constructor always stores a SpatialLandmarksPropertyAssignmentSet, so members below
		/// dereference this value with the null-forgiving operator.
		/// </summary>
		public SpatialLandmarksPropertyAssignmentSet? SpatialLandmarksPropertyAssignmentSetModel => Model as SpatialLandmarksPropertyAssignmentSet;

		/// <summary>
		/// Gets the network landmarks dataset association model.
		/// </summary>
		/// <returns>The landmarks source properties model.</returns>
		public DirectionsLandmarkSource LandmarksSourcePropsModel => SpatialLandmarksPropertyAssignmentSetModel!.LandmarksSourcePropsModel;

		/// <summary>
		/// Gets the view model for the model property <see cref="SpatialLandmarksPropertyAssignmentSet.LandmarksDataSourceName"/>.
		/// </summary>
		/// <returns>The reference to the network dataset structural data view model.</returns>
		public AuxiliaryDataSourceViewModel LandmarksDataSource { get; }

		/// <summary>
		/// Gets the view model for the model property <see cref="SpatialLandmarksPropertyAssignmentSet.LandmarksDataSourceName"/>.
		/// </summary>
		/// <returns>The display name of the network dataset structural data view model.</returns>
		public string LandmarksDataSourceDisplayName => LandmarksDataSource.DisplayName;

		/// <summary>
		/// Gets the edge network source associated with this landmark instructions assignment set.
		/// </summary>
		public string EdgeNetworkSourceName => SpatialLandmarksPropertyAssignmentSetModel!.EdgeNetworkSourceName;

		/// <summary>
		/// Gets the landmarks guidance type.
		/// </summary>
		public SpatialLandmarksGuidanceType GuidanceType => SpatialLandmarksPropertyAssignmentSetModel!.GuidanceType;

		/// <summary>
		/// Gets or sets the initialization state value.
		/// </summary>
		public bool IsInitialized { get; set; }

		/// <summary>
		/// Gets or sets the editing state value override.
		/// </summary>
		public bool IsEditable { get; set; }

		public ICollectionView? LandmarksLabelDataSourceFieldItemsView
		{
			get => _landmarksLabelDataSourceFieldItemsView;
			set => SetProperty(ref _landmarksLabelDataSourceFieldItemsView, value, () => LandmarksLabelDataSourceFieldItemsView);
		}

		/// <summary>
		/// Gets the associated field assigned to the label field to the corresponding landmark source.
		/// </summary>
		public DataSourceFieldViewModel? AssignedLandmarksLabelDataSourceField
		{
			get => _assignedLandmarksLabelDataSourceField;
			set
			{
				// The model is written only when the value actually changed and initialization is
				// done. Clearing to null stores an empty name, which Initialize reads back as
				// unmapped.
				if (SetProperty(ref _assignedLandmarksLabelDataSourceField, value, () => AssignedLandmarksLabelDataSourceField) && IsInitialized)
				{
					LandmarksSourcePropsModel.LabelFieldName = value?.Name ?? string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets whether there are any candidate label fields.
		/// This property is surface to allow setting; it will not alter the state of any other underlying property.
		/// </summary>
		public bool HasAtLeastMinimumCandidateLabelFields { get; set; }


		public ICollectionView? LandmarksLevelDataSourceFieldItemsView
		{
			get => _landmarksLevelDataSourceFieldItemsView;
			set => SetProperty(ref _landmarksLevelDataSourceFieldItemsView, value, () => LandmarksLevelDataSourceFieldItemsView);
		}

		/// <summary>
		/// Gets the associated field assigned to the level field to the corresponding landmark source.
		/// </summary>
		public DataSourceFieldViewModel? AssignedLandmarksLevelDataSourceField
		{
			get => _assignedLandmarksLevelDataSourceField;
			set
			{
				// This follows the same rule as the label setter: only real changes after
				// initialization reach the model, and null becomes an empty name.
				if (SetProperty(ref _assignedLandmarksLevelDataSourceField, value, () => AssignedLandmarksLevelDataSourceField) && IsInitialized)
				{
					LandmarksSourcePropsModel.LevelFieldName = value?.Name ?? string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets whether there are any candidate level fields.
		/// This property is surface to allow setting; it will not alter the state of any other underlying property.
		/// </summary>
		public bool HasAtLeastMinimumCandidateLevelFields { get; set; }

		/// <summary>
		/// Defines the minimum required label fields.
		/// </summary>
		internal static int MinimumRequiredFields => 1;

		/// <summary>
		/// Defines the minimum optional level fields.
		/// </summary>
		internal static int MinimumOptionalFields => 2;

		/// <summary>
		/// Gets or sets a collectionView for <see cref="NetworkAttributeUnitsEnumManager.BasicDistanceNetworkAttributeUnitsDescriptors"/>.
		/// </summary>
		public ICollectionView? CandidateCustomSearchToleranceUnitsItemsView
		{
			get => _candidateCustomSearchToleranceUnitsItemsView;
			set => SetProperty(ref _candidateCustomSearchToleranceUnitsItemsView, value, () => CandidateCustomSearchToleranceUnitsItemsView);
		}

		/// <summary>
		/// Gets whether a <see cref="_assignedCustomSearchToleranceMagnitude"/> value is a not using the <see cref="SpatialLandmarksPropertyAssignmentSet.SystemDefaultCustomSearchToleranceMagnitude" /> value.
		/// </summary>
		public bool HasCustomSearchTolerance => SpatialLandmarksPropertyAssignmentSet.IsCustomSearchTolerance(AssignedCustomSearchToleranceMagnitude, AssignedCustomSearchToleranceUnits.EnumBasicValue);

		/// <summary>
		/// Gets whether a <see cref="_assignedCustomSearchToleranceMagnitude"/> value is a not using the <see cref="SpatialLandmarksPropertyAssignmentSet.SystemDefaultCustomSearchToleranceMagnitude" /> value and if the support is enabled.
		/// </summary>
		public bool UseCustomSearchTolerance => SupportsCustomSearchTolerance && HasCustomSearchTolerance;

		/// <summary>
		/// Gets or sets whether the settings UI supports directions landmarks custom search tolerance.
		/// </summary>
		public bool SupportsCustomSearchTolerance
		{
			get => _supportsCustomSearchTolerance;
			set
			{
				// PropertyChanged is raised only after initialization. A change made during
				// Initialize updates the field silently.
				if (value != _supportsCustomSearchTolerance)
				{
					_supportsCustomSearchTolerance = value;
					if (IsInitialized)
					{
						DirectionsLandmarkSource landmarksSourceModel = SpatialLandmarksPropertyAssignmentSetModel!.LandmarksSourcePropsModel;

						// Turning the option off stores 0 and unknown units, which Initialize
						// reads back as unsupported. The assigned magnitude and units stay in the
						// view model, so turning it on again restores them.
						if (!value)
						{
							landmarksSourceModel.SearchTolerance = 0;
							landmarksSourceModel.SearchToleranceUnits = esriUnits.esriUnknownUnits;
						}
						else
						{
							landmarksSourceModel.SearchTolerance = _assignedCustomSearchToleranceMagnitude;
							landmarksSourceModel.SearchToleranceUnits = _assignedCustomSearchToleranceUnits.EnumBasicValue;
						}

						NotifyPropertyChanged(() => SupportsCustomSearchTolerance);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the assigned directions landmarks custom search tolerance magnitude.
		/// </summary>
		public double AssignedCustomSearchToleranceMagnitude
		{
			get => _assignedCustomSearchToleranceMagnitude;
			set
			{
				// While custom tolerance is off, the value is kept locally but not written or
				// notified. It reaches the model when SupportsCustomSearchTolerance is turned on.
				if (value != _assignedCustomSearchToleranceMagnitude)
				{
					_assignedCustomSearchToleranceMagnitude = value;
					// PropertyChanged is raised only in this branch, so edits made while
					// unsupported do not notify bindings.
					if (IsInitialized && SupportsCustomSearchTolerance)
					{
						SpatialLandmarksPropertyAssignmentSetModel!.LandmarksSourcePropsModel.SearchTolerance = value;
						NotifyPropertyChanged(() => AssignedCustomSearchToleranceMagnitude);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the assigned directions landmarks custom search tolerance units.
		/// </summary>
		public NetworkAttributeUnitsDescriptor AssignedCustomSearchToleranceUnits
		{
			get => _assignedCustomSearchToleranceUnits;
			set
			{
				// Descriptors are compared by reference or the type's own equality. A change is
				// written only while custom tolerance is supported.
				if (value != _assignedCustomSearchToleranceUnits)
				{
					_assignedCustomSearchToleranceUnits = value;
					if (IsInitialized && SupportsCustomSearchTolerance)
					{
						SpatialLandmarksPropertyAssignmentSetModel!.LandmarksSourcePropsModel.SearchToleranceUnits = value.EnumBasicValue;
						NotifyPropertyChanged(() => AssignedCustomSearchToleranceUnits);
					}
				}
			}
		}

		/// <summary>
		/// Defines the collection of property names for groups.
		/// </summary>
		internal static string[] OrderedGroupPropertyNames => _orderedGroupPropertyNames ??= [nameof(LandmarksDataSourceDisplayName)];
		private static string[]? _orderedGroupPropertyNames;

		/// <summary>
		/// Defines the collection of property names for grid sorting.
		/// </summary>
		internal static string[] OrderedSortPropertyNames => _orderedSortPropertyNames ??= [nameof(GuidanceType), nameof(EdgeNetworkSourceName)];
		private static string[]? _orderedSortPropertyNames;

		/// <summary>
		/// Defines the collection of property names for grid filtering.
		/// </summary>
		internal static string[] OrderedFilterPropertyNames => _orderedFilterPropertyNames ??= [];
		private static string[]? _orderedFilterPropertyNames;


		#region Private methods

		private void DirectionsLandmarksCustomSearchToleranceUnits_ItemsView_CurrentChanged(object sender, EventArgs eargs)
		{
		}

		/// <summary>
		/// Generate a view model instance for the specified model instance and its associated data sources.
		/// </summary>
		/// <param name="landmarksPropertyAssignmentSetModels">The landmarks property assignment set models.</param>
		/// <param name="candidateLandmarkDataSources">The data sources that may hold the landmarks.</param>
		/// <param name="isEditable">Whether the settings may be edited.</param>
		/// <returns>The view models for the models whose data source was found.</returns>
		internal static IEnumerable<SpatialLandmarksPropertyAssignmentSetViewModel> EnumerableFactory(
			SpatialLandmarksPropertyAssignmentSet[]            landmarksPropertyAssignmentSetModels,
			AuxiliaryDataSourceViewModel[]                     candidateLandmarkDataSources,
			bool                                               isEditable)
		{
			// An empty array, not null, is returned when either input is missing or empty.
			var viewModels = new SpatialLandmarksPropertyAssignmentSetViewModel[0];

			if (landmarksPropertyAssignmentSetModels is null || !landmarksPropertyAssignmentSetModels.Any()
			                                                  || candidateLandmarkDataSources is null || !candidateLandmarkDataSources.Any())
			{
				return viewModels;
			}

			var landmarksPropertyAssignmentSetViewModelCollection = new List<SpatialLandmarksPropertyAssignmentSetViewModel>();

			foreach (SpatialLandmarksPropertyAssignmentSet landmarksPropertyAssignmentSetModel in landmarksPropertyAssignmentSetModels)
			{
				// Null models, and models without landmark source properties, are skipped without
				// error.
				if (landmarksPropertyAssignmentSetModel?.LandmarksSourcePropsModel is { } landmarksSourcePropsModel)
				{
					// associate it with a data source if possible 
					var thisLandmarksDataSourceName = landmarksPropertyAssignmentSetModel.LandmarksDataSourceName;
					// The match is by name, case-insensitively, among actual data sources only,
					// and the first match wins. A model whose source is not found gets no view
					// model, so the result can be shorter than the input.
					AuxiliaryDataSourceViewModel? landmarksDataSourceModel =
						candidateLandmarkDataSources.FirstOrDefault(lds => lds.IsActualDataSource && string.Equals(lds.Name, thisLandmarksDataSourceName, StringComparison.OrdinalIgnoreCase));

					if (landmarksDataSourceModel is not null)
					{
						var spatialLandmarksPropertyAssignmentSetViewModel = new SpatialLandmarksPropertyAssignmentSetViewModel(landmarksPropertyAssignmentSetModel, landmarksDataSourceModel,
						                                                                                                         isEditable);

						landmarksPropertyAssignmentSetViewModelCollection.Add(spatialLandmarksPropertyAssignmentSetViewModel);
					}
				}
			}

			return landmarksPropertyAssignmentSetViewModelCollection.ToArray();
		}

		internal static bool LandmarksLabelDataSourceFieldItems_Filter(object dataSourceFieldItem)
		{
			if(dataSourceFieldItem is not DataSourceFieldViewModel dataSourceField)
			{
				return false;
			}

			// The unmapped entry is excluded from label candidates, so the label view lists only
			// real string fields.
			if (ReferenceEquals(dataSourceField, DataSourceFieldViewModel.UnmappedDataSourceField))
			{
				return false;
			}

			if (dataSourceField.FieldType != esriFieldType.esriFieldTypeString)
			{
				return false;
			}

			return true;
		}

		internal static bool LandmarksLevelDataSourceFieldItems_Filter(
			object dataSourceFieldItem)
		{
			if (dataSourceFieldItem is not DataSourceFieldViewModel dataSourceField)
			{
				return false;
			}

			// The unmapped entry is kept in the level list, so a level field can be cleared. Label
			// and level filters differ on purpose here, which is why their minimum counts differ.
			if (ReferenceEquals(dataSourceField, DataSourceFieldViewModel.UnmappedDataSourceField))
			{
				return true;
			}

			esriFieldType dataSourceFieldFieldType = dataSourceField.FieldType;
			// Only integral field types qualify as levels.
			if (!FieldsUtility.IntegralFieldTypeSet.Contains(dataSourceFieldFieldType))
			{
				return false;
			}

			return true;
		}
		#endregion
	}
}
