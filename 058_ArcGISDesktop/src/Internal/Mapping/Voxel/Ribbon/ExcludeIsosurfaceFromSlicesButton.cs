/*
 * A ribbon toggle button that excludes the selected isosurfaces from slices by setting their
 * Sliceable property to the opposite of the toggle state. It listens to the active table of
 * contents' isosurface selection and refreshes its state when that selection changes while a map
 * view is active. QueryAsync shows a definite state only when every selected isosurface has the
 * same Sliceable value. ApplyAsync groups the isosurfaces that need to change by voxel layer and
 * submits all the per-layer updates as one composite operation through the active map's operation
 * manager.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.CommonControls.Ribbon;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.Operations;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Voxel.Ribbon
{
	internal class ExcludeIsosurfaceFromSlicesButton : ToggleButtonBase, IDisposable
	{
		public ExcludeIsosurfaceFromSlicesButton() : base()
		{
			MappingModule.ActiveTOC.SelectedIsosurfaces.CollectionChanged += SelectedIsosurfacesChanged;
		}

		public void Dispose()
		{
			MappingModule.ActiveTOC.SelectedIsosurfaces.CollectionChanged -= SelectedIsosurfacesChanged;
		}
		public override bool IsEnabled()
		{
			var selectedIsosurfaces = MappingModule.ActiveTOC?.SelectedIsosurfaces;
			// With no table of contents or an empty selection the button is disabled; otherwise
			// the base class rules decide.
			if (selectedIsosurfaces == null || selectedIsosurfaces.Count == 0)
			{
				return false;
			}

			return base.IsEnabled();
		}

		public override Task<bool?> QueryAsync()
		{
			var selectedIsosurfaces = MappingModule.ActiveTOC?.SelectedIsosurfaces;
			if (selectedIsosurfaces == null || selectedIsosurfaces.Count == 0)
			{
				return Task.FromResult(default(bool?));
			}

			// The first item's Sliceable value is the reference. For example, {true, true} yields
			// unchecked, {false, false} yields checked, and {true, false} yields the indeterminate
			// null state, as does a null item after the first.
			var firstSliceable = (bool?)selectedIsosurfaces[0]?.GetPropertyValue(VoxelIsosurfaceProperty.Sliceable);
			for (var i = 1; i < selectedIsosurfaces.Count; ++i)
			{
				if (selectedIsosurfaces[i] != null && firstSliceable == (bool?)selectedIsosurfaces[i].GetPropertyValue(VoxelIsosurfaceProperty.Sliceable))
				{
					continue;
				}

				return Task.FromResult(default(bool?));
			}

			// Checked means excluded, so the shared value is negated; a null reference value stays
			// null.
			return Task.FromResult(!firstSliceable);
		}

		public override Task ApplyAsync(bool flag)
		{
			// The toggle means "exclude", so the value written to Sliceable is its inverse.
			var sliceable = !flag;
			var selectedIsosurfaces = MappingModule.ActiveTOC?.SelectedIsosurfaces;
			if (selectedIsosurfaces == null || selectedIsosurfaces.Count == 0)
			{
				return Task.FromResult(false);
			}

			// Only isosurfaces whose current value differs from the target are kept. For example,
			// selecting three with two already non-sliceable and turning the toggle on changes
			// just the third. The rest are then grouped per voxel layer.
			var groups = VoxelLayerUtilities.GetSelectedIsosurfacesByLayer(selectedIsosurfaces.Where(p => (bool?)p.GetPropertyValue(VoxelIsosurfaceProperty.Sliceable) != sliceable).ToArray());

			var operations = new System.Collections.Generic.List<Operation>();

			foreach (var group in groups)
			{
				VoxelLayer voxelLayer = group.Value[0].VoxelLayer;
				// Each group's layer comes from its first entry, and the operation receives one
				// copy of the new value per isosurface in that group.
				operations.Add(new UpdateIsosurfaceOperation(
					voxelLayer.Map, voxelLayer, group.Value.ToArray(), VoxelIsosurfaceProperty.Sliceable, Enumerable.Repeat<object>(sliceable, group.Value.Count).ToArray()));
			}

			var operationManager = MappingModule.ActiveMapViewInternal?.Map?.OperationManager;
			if (operationManager is null)
			{
				return Task.FromResult(false);
			}

			// The operation list can be empty when every selected isosurface already had the
			// target value.
			return operationManager.DoAsync(new CompositeOperation(operations, "", ""));
		}

		private async void SelectedIsosurfacesChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Refresh only while a map view is active.
			if (ArcGIS.Desktop.Mapping.MappingModule.ActiveMapViewInternal == null)
			{
				return;
			}

			await RefreshAsync();
		}
	}
}
