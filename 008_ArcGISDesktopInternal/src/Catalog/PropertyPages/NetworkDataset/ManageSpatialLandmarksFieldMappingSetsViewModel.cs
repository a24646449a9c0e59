/*
 * Backs a dialog that lists spatial landmarks field mapping sets. The given array is exposed as-is
 * and wrapped in a collection view sorted by landmarks data source name. OnOk and OnCancel set
 * DialogResult to true or false, raise change notification through SetProperty, and return already
 * completed tasks.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Data;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	public sealed class ManageSpatialLandmarksFieldMappingSetsViewModel : ViewModelBase
	{
		private bool?                    _dialogResult;

		private ICollectionView? _fieldMappingSetItemsView;

		public ManageSpatialLandmarksFieldMappingSetsViewModel(SpatialLandmarksFieldMappingSetItemViewModel[] fieldMappingSets)
		{
			FieldMappingSetItems = fieldMappingSets;

			FieldMappingSetItemsView = new CollectionViewSource { Source = FieldMappingSetItems }.View;
			// The name list fills the sort slot and null fills the group slot, so items are
			// ordered by landmarks data source name without grouping.
			ItemsViewShapingUtility.InitializeSortGroupDescriptions(FieldMappingSetItemsView, 
			                                                        [nameof(SpatialLandmarksFieldMappingSetItemViewModel.LandmarksDataSourceName)], null, true);
		}

		/// <summary>
		/// Gets or sets the dialog result.
		/// </summary>
		public bool? DialogResult
		{
			get => _dialogResult;
			set => SetProperty(ref _dialogResult, value, () => DialogResult);
		}

		/// <summary>
		/// Gets the landmark field mapping sets.
		/// </summary>
		public SpatialLandmarksFieldMappingSetItemViewModel[] FieldMappingSetItems { get; }

		/// <summary>
		/// Gets or sets the view of the landmark field mapping sets.
		/// </summary>
		public ICollectionView? FieldMappingSetItemsView
		{
			get => _fieldMappingSetItemsView;
			set => SetProperty(ref _fieldMappingSetItemsView, value, () => FieldMappingSetItemsView);
		}


		public Task OnCancel()
		{
			DialogResult = false;
			// Task.FromResult(0) returns a completed task, so callers awaiting these handlers
			// continue synchronously.
			return Task.FromResult(0);
		}

		public Task OnOk()
		{
			DialogResult = true;
			return Task.FromResult(0);
		}
	}
}
