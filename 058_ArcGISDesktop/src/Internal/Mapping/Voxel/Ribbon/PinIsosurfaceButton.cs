/*
 * A ribbon toggle button that pins or unpins the single selected isosurface. It is enabled, and
 * reports a state, only when exactly one isosurface is selected in the active table of contents.
 * The state comes from that isosurface's IsPinned property, and OnUpdate copies it into IsChecked.
 * ApplyAsync submits an UpdateIsosurfaceOperation through the active map's operation manager, and
 * the button refreshes when the isosurface selection changes while a map view is active.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.CommonControls.Ribbon;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.Operations;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Voxel.Ribbon
{
	internal class PinIsosurfaceButton : ToggleButtonBase, IDisposable
	{
		public PinIsosurfaceButton() : base()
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
			// With zero or several isosurfaces selected, the button is disabled.
			if (selectedIsosurfaces == null || selectedIsosurfaces.Count != 1)
			{
				return false;
			}

			return base.IsEnabled();
		}

		public override Task<bool?> QueryAsync()
		{
			var selectedIsosurfaces = MappingModule.ActiveTOC?.SelectedIsosurfaces;
			if (selectedIsosurfaces == null || selectedIsosurfaces.Count != 1)
			{
				return Task.FromResult(default(bool?));
			}

			// A null property value yields the indeterminate state.
			return Task.FromResult((bool?)selectedIsosurfaces.First().GetPropertyValue(VoxelIsosurfaceProperty.IsPinned));
		}

		protected internal override void OnUpdate()
		{
			base.OnUpdate();

			var selectedIsosurfaces = MappingModule.ActiveTOC?.SelectedIsosurfaces;
			if (selectedIsosurfaces == null || selectedIsosurfaces.Count != 1)
			{
				return;
			}

			var isosurface = selectedIsosurfaces.First();
			// IsChecked is true only when IsPinned is exactly true; false or null clears it. When
			// the selection is not exactly one, IsChecked is left as it was.
			IsChecked = (bool?)isosurface.GetPropertyValue(VoxelIsosurfaceProperty.IsPinned) == true;
		}

		public override Task ApplyAsync(bool flag)
		{
			var selectedIsosurfaces = MappingModule.ActiveTOC?.SelectedIsosurfaces;
			if (selectedIsosurfaces == null || selectedIsosurfaces.Count != 1)
			{
				return Task.FromResult(false);
			}

			var isosurface = selectedIsosurfaces.First();

			var map = MappingModule.ActiveMapViewInternal?.Map;
			// Without an active map no operation is created and the result is false.
			if (map == null)
			{
				return Task.FromResult(false);
			}

			// Unlike the slice exclusion button, the toggle value is written to IsPinned as it is,
			// without inversion.
			var operation = new UpdateIsosurfaceOperation(
				MappingModule.ActiveMapViewInternal?.Map, isosurface.VoxelLayer, new[] { isosurface }, VoxelIsosurfaceProperty.IsPinned, new object[] { flag });

			var operationManager = MappingModule.ActiveMapViewInternal?.Map?.OperationManager;
			if (operationManager is null)
			{
				return Task.FromResult(false);
			}

			return operationManager.DoAsync(operation);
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
