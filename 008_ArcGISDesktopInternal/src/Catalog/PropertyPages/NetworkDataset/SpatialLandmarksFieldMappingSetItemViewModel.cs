using System.ComponentModel;
using System.Linq;
using System.Text.Json;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// This holds one landmark data source's shared label and level mapping across every assignment
	/// set that uses it. The Edit* properties hold pending choices until ResetEdits copies the
	/// assigned values back over them.
	/// </summary>
	public sealed class SpatialLandmarksFieldMappingSetItemViewModel : ViewModelBase
	{
		private ICollectionView? _landmarksLabelDataSourceFieldItemsView;
		private ICollectionView? _landmarksLevelDataSourceFieldItemsView;
		private DataSourceFieldViewModel? _assignedLandmarksLabelDataSourceField;
		private DataSourceFieldViewModel? _editAssignedLandmarksLabelDataSourceField;
		private DataSourceFieldViewModel? _assignedLandmarksLevelDataSourceField;
		private DataSourceFieldViewModel? _editAssignedLandmarksLevelDataSourceField;

		public SpatialLandmarksFieldMappingSetItemViewModel(AuxiliaryDataSourceViewModel   landmarkDataSource, SpatialLandmarksPropertyAssignmentSetViewModel[] slpAssignmentSets)
		{
            string landmarkDataSourceName = landmarkDataSource.DataSourceName;

			LandmarksDataSource                               = landmarkDataSource;
			// The match is by exact, case-sensitive name, unlike EnumerableFactory, which ignores
			// case. A null array is treated as empty.
			AssociatedSpatialLandmarksPropertyAssignmentSets = (slpAssignmentSets ?? []).Where(a => a.LandmarksDataSource.Name == landmarkDataSourceName).ToArray();

			LandmarksLabelDataSourceFieldItemsView = new CollectionViewSource {Source = landmarkDataSource.DataSourceFields}.View;
			ItemsViewShapingUtility.InitializeSortGroupDescriptions(LandmarksLabelDataSourceFieldItemsView,
			                                                        DataSourceFieldViewModel.OrderedSortPropertyNames,
			                                                        DataSourceFieldViewModel.OrderedGroupPropertyNames);
			LandmarksLabelDataSourceFieldItemsView.Filter = SpatialLandmarksPropertyAssignmentSetViewModel.LandmarksLabelDataSourceFieldItems_Filter;

			// The fields are distinct by the view model's equality. Exactly one shared field is
			// shown as assigned; none, or several differing fields, leave it null.
			var existingAssignedLandmarkFields = AssociatedSpatialLandmarksPropertyAssignmentSets.Select(a => a.AssignedLandmarksLabelDataSourceField).Distinct().ToArray();

			DataSourceFieldViewModel? initialAssignedLabelField = null;

			if (existingAssignedLandmarkFields.Length == 1)
			{
				// When the sets share one assignment it becomes the initial value. If the sets
				// disagree, the value stays null so no single mapping is implied.
				initialAssignedLabelField = existingAssignedLandmarkFields.FirstOrDefault();
			}

			AssignedLandmarksLabelDataSourceField     = initialAssignedLabelField; // which could be, and typically is, the unmapped field

			LandmarksLevelDataSourceFieldItemsView = new CollectionViewSource { Source = landmarkDataSource.DataSourceFields }.View;
			ItemsViewShapingUtility.InitializeSortGroupDescriptions(LandmarksLevelDataSourceFieldItemsView,
			                                                        DataSourceFieldViewModel.OrderedSortPropertyNames,
			                                                        DataSourceFieldViewModel.OrderedGroupPropertyNames);
			LandmarksLevelDataSourceFieldItemsView.Filter = SpatialLandmarksPropertyAssignmentSetViewModel.LandmarksLevelDataSourceFieldItems_Filter;

			var existingAssignedLandmarkLevelFields = AssociatedSpatialLandmarksPropertyAssignmentSets.Select(a => a.AssignedLandmarksLevelDataSourceField).Distinct().ToArray();

			DataSourceFieldViewModel? initialAssignedLevelField = null;

			// This follows the same rule as the label field: a level field is shown only when
			// every associated set agrees on it.
			if (existingAssignedLandmarkLevelFields.Length == 1)
			{
				initialAssignedLevelField = existingAssignedLandmarkLevelFields.FirstOrDefault();
			}

			AssignedLandmarksLevelDataSourceField = initialAssignedLevelField; // which could be, and typically is, the unmapped field


			// The pending edit values must start equal to the assigned ones. It runs last, after
			// both assigned fields are set.
			ResetEdits();
		}

		public AuxiliaryDataSourceViewModel LandmarksDataSource { get; }

		/// <summary>
		/// Gets the view model for the model property <see cref="SpatialLandmarksPropertyAssignmentSet.LandmarksDataSourceName"/>.
		/// </summary>
		/// <returns>The data source name of the network dataset structural data view model.</returns>
		public string LandmarksDataSourceName => LandmarksDataSource.DataSourceName;

		/// <summary>
		/// Gets the landmark instruction models associated with this network landmarks dataset model.
		/// </summary>
		public SpatialLandmarksPropertyAssignmentSetViewModel[] AssociatedSpatialLandmarksPropertyAssignmentSets { get; }

		/// <summary>
		/// Gets or sets the view of the candidate label fields.
		/// </summary>
		public ICollectionView? LandmarksLabelDataSourceFieldItemsView
		{
			get => _landmarksLabelDataSourceFieldItemsView;
			set => SetProperty(ref _landmarksLabelDataSourceFieldItemsView, value, () => LandmarksLabelDataSourceFieldItemsView);
		}

		/// <summary>
		/// Gets or sets the data source field assigned to the label field to the corresponding landmarks source.
		/// </summary>
		public DataSourceFieldViewModel? AssignedLandmarksLabelDataSourceField
		{
			get => _assignedLandmarksLabelDataSourceField;
			set => SetProperty(ref _assignedLandmarksLabelDataSourceField, value, () => AssignedLandmarksLabelDataSourceField);
		}

		/// <summary>
		/// Gets or sets the data source field assigned to the label field to the corresponding landmarks source.
		/// </summary>
		public DataSourceFieldViewModel? EditAssignedLandmarksLabelDataSourceField
		{
			get => _editAssignedLandmarksLabelDataSourceField;
			set => SetProperty(ref _editAssignedLandmarksLabelDataSourceField, value, () => EditAssignedLandmarksLabelDataSourceField);
		}

		/// <summary>
		/// Gets or sets the view of the candidate level fields.
		/// </summary>
		public ICollectionView? LandmarksLevelDataSourceFieldItemsView
		{
			get => _landmarksLevelDataSourceFieldItemsView;
			set => SetProperty(ref _landmarksLevelDataSourceFieldItemsView, value, () => LandmarksLevelDataSourceFieldItemsView);
		}

		/// <summary>
		/// Gets or sets the data source field assigned to the level field to the corresponding landmarks source.
		/// </summary>
		public DataSourceFieldViewModel? AssignedLandmarksLevelDataSourceField
		{
			get => _assignedLandmarksLevelDataSourceField;
			set => SetProperty(ref _assignedLandmarksLevelDataSourceField, value, () => AssignedLandmarksLevelDataSourceField);
		}

		/// <summary>
		/// Gets or sets the data source field assigned to the level field to the corresponding landmarks source.
		/// </summary>
		public DataSourceFieldViewModel? EditAssignedLandmarksLevelDataSourceField
		{
			get => _editAssignedLandmarksLevelDataSourceField;
			set => SetProperty(ref _editAssignedLandmarksLevelDataSourceField, value, () => EditAssignedLandmarksLevelDataSourceField);
		}

		internal void ResetEdits()
		{
			// This discards pending edits by copying the assigned fields back, as on cancel or at
			// construction.
			EditAssignedLandmarksLabelDataSourceField = AssignedLandmarksLabelDataSourceField;
			EditAssignedLandmarksLevelDataSourceField = AssignedLandmarksLevelDataSourceField;
		}
	}
}
