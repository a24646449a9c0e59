/*
 * Ribbon button that clears the custom-color flag on every selected isosurface that has one, doing
 * the whole reset as one composite operation on the active map's operation manager. Its enabled
 * state is recomputed on framework updates and whenever the TOC's selected isosurface collection
 * changes, through a subscription added in the constructor and removed in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Operations;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Voxel.Ribbon
{
	internal class ResetIsosurfaceColorButton : Button, IDisposable
	{
		public ResetIsosurfaceColorButton()
		{
			((INotifyCollectionChanged)MappingModule.ActiveTOC.SelectedIsosurfaces).CollectionChanged += SelectedIsosurfacesChanged;
		}

		public void Dispose()
		{
			((INotifyCollectionChanged)MappingModule.ActiveTOC.SelectedIsosurfaces).CollectionChanged -= SelectedIsosurfacesChanged;
		}

		protected override async void OnClick()
		{
			var selectedIsosurfaces = MappingModule.ActiveTOC?.SelectedIsosurfaces;
			if (selectedIsosurfaces == null || selectedIsosurfaces.Count == 0)
			{
				return;
			}

			if (MappingModule.ActiveMapViewInternal?.Map == null)
			{
				return;
			}

			var operations = new List<Operation>();

			// Only custom-colored isosurfaces are grouped by voxel layer, so each layer gets one
			// update operation.
			var grouped =
				VoxelLayerUtilities.GetSelectedIsosurfacesByLayer(selectedIsosurfaces.Where(p => p.IsCustomColor).ToArray());

			foreach (var layerGrouping in grouped)
			{
				// The group's first isosurface supplies the layer and map shared by its members.
				var vl = layerGrouping.Value[0].VoxelLayer;
				operations.Add(new UpdateIsosurfaceOperation(vl.Map, vl,
					layerGrouping.Value.ToArray(),
					DesktopService.VoxelIsosurfaceProperty.IsCustomColor,
					Enumerable.Repeat((object)false, layerGrouping.Value.Count).ToArray(),
					""));
			}

			var om = MappingModule.ActiveMapViewInternal?.Map?.OperationManager;

			if (om == null)
			{
				return;
			}

			await om.DoAsync(new CompositeOperation(operations, "", ""));
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
			UpdateState();
		}

		private void SelectedIsosurfacesChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			UpdateState();
		}

		private void UpdateState()
		{
			var selectedIsosurfaces = MappingModule.ActiveTOC?.SelectedIsosurfaces;
			if (selectedIsosurfaces == null || selectedIsosurfaces.Count == 0)
			{
				Enabled = false;
				return;
			}

			// Enabled only when at least one selected isosurface still has a custom color, the
			// same filter OnClick applies.
			Enabled = selectedIsosurfaces.Any(p => p.IsCustomColor);
		}
	}
}
