/*
 * Lets the user choose which building level of the most recently selected layer counts as ground,
 * then places the layer at the surface elevation. The level names and current ground level are
 * read on the QueuedTask worker, and the picker dialog is shown back on the calling thread. If the
 * user confirms, a second worker task gets the layer's anchor point, replaces its Z with the map
 * surface's elevation, and passes the picked index and adjusted point to ElevateToGround. Any
 * exception along the way is shown to the user in a message box.
 */
using System;

using ArcGIS.Core;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Cad.Georeference.Dialog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using Button = ArcGIS.Desktop.Framework.Contracts.Button;

namespace ArcGIS.Desktop.Internal.Cad.Georeference;

internal class PickGroundLevelButton : Button
{
	protected override async void OnClick()
	{
		try
		{
			base.OnClick();

			Layer? layer = Statics.InternalMappingModule.ActiveTOC.MostRecentlySelectedLayer;

			var activeMapView = Statics.InternalMappingModule.ActiveMapView;

			var result = await QueuedTask.Run(() =>
			{
				string[] levels = CadModule.Current.GeoRefService.GetBuildingLevelNames(Project.Current.GetID(), layer.URI);
				// get the layer's selected ground level
				int groundLevel = CadModule.Current.GeoRefService.GetGroundLevel(Project.Current.GetID(), layer.URI);
				return (levels, groundLevel);
			});

			string[] buildingLevels = result.levels;
			// With no building levels there is nothing to pick, so the dialog is not shown.
			if (buildingLevels.Length == 0) return;

			int groundLevel = result.groundLevel;

			var groundPickerVM = new GroundLevelPickerViewModel(buildingLevels, groundLevel);
			DialogManager.ShowDialog(groundPickerVM);

			// A null or false DialogResult means the dialog was closed without confirming, so no
			// elevation change is made.
			if (groundPickerVM.DialogResult is null or false) return;

			await QueuedTask.Run(async () =>
			{
				// a handle to an arcgis pro geometry object, to be turned into a MapPoint
				nint anchorHandle = CadModule.Current.GeoRefService.GetAnchorPoint(Project.Current.GetID(), layer.URI);
				// A zero handle means no anchor point came back, so the layer is left where it is.
				if (anchorHandle == IntPtr.Zero) return;

				if (ArcGIS.Core.Internal.Interop.CreateGeometryWrapperOnHandle(anchorHandle) is not MapPoint anchor) return;

				// The surface query returns the anchor with a surface Z. A status other than Ok,
				// or a result that is not a point, ends the task without elevating.
				SurfaceZsResult elevationResult = await activeMapView.Map.GetZsFromSurfaceAsync(anchor);
				if (elevationResult.Status != SurfaceZsResultStatus.Ok) return;

				if (elevationResult.Geometry is not MapPoint fixedAnchor) return;

				using CoreObjectsBase insertHandle = ArcGIS.Core.Internal.Interop.CreateCoreObjectsBaseFromGeometry(fixedAnchor);
				// The using declaration keeps the core-object wrapper alive until the lambda ends,
				// which is after this call receives its raw handle.
				CadModule.Current.GeoRefService.ElevateToGround(Project.Current.GetID(), activeMapView.ViewerID, layer.URI, activeMapView.MapURI, groundPickerVM.SelectedIndex, ArcGIS.Core.Internal.Interop.GetHandle(insertHandle));

				return;
			});
		}
		catch (Exception ex)
		{
			// report the error to the user
			ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message);
		}


		return;
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
	}
}
