/*
 * Gallery that zooms the active layout's default map frame to the extent of a chosen map view.
 * IsEnabled decides whether it is available, and RefreshAsync either defers to the base refresh or
 * clears the list and shows a disabled message. OnUpdate keeps the control enabled so that this
 * message can be seen. Picking an item runs ZoomToMapView on the QueuedTask thread.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	internal class ZoomToMapViewGallery : MapGalleryBase
	{
		#region Constructor
		private ZoomToMapViewGallery()
			: base(false, true, false, false, false, false)
		{

		}
		#endregion
	
		public override bool IsEnabled()
		{
			var mapFrame = LayoutsModule.ActiveLayoutView?.DefaultMapFrame;
			if (mapFrame == null)
				return false;

			// If MapFrame is both position-linked and selection-linked (all pane maps get centered), is like as if View location wasn't linked at all (Each map zooms to the same location)
			if (mapFrame.ViewLocking.HasFlag(ViewLocking.Position) && mapFrame.ViewLocking.HasFlag(ViewLocking.Selection))
				return false;

			foreach (var pane in FrameworkApplication.Panes)
			{
				// Any one open map pane is enough to enable the gallery.
				if (pane is IMapPane)
					return true;
			}

			return false;
		}

		#region Initialization
		protected override void OnUpdate()
		{
			// Overriden to avoid disabling the fly-out. We'll handle the enableness in RefreshAsync
			this.Enabled = true;
		}

		public override async Task RefreshAsync()
		{
			this.LoadingMessage = Resources.LoadingMapViews;
			// The selection is cleared on every refresh, and because QueryAsync returns null, no
			// item stays selected.
			this.SelectedItem = null;
			this.SelectedIndex = -1;
			if (!IsEnabled())
			{
				this.Clear();
				this.LoadingMessage = Resources.ZoomToMapViewDisabled;
				this.HasFailedToLoadItems = true;
			}
			else
			{
				await base.RefreshAsync();
			}
		}
		#endregion

		#region Selection
		public override Task<MapItem> QueryAsync()
		{
			return Task.FromResult<MapItem>(null);
		}
		#endregion

		#region Changes
		public override async Task ApplyAsync(MapItem mapItem)
		{
			if (mapItem?.MapView == null)
				return;

			var mapFrame = LayoutsModule.ActiveLayoutView?.DefaultMapFrame;
			if (mapFrame == null)
				return;

			await QueuedTask.Run(() =>
			{
				try
				{
					// Exceptions from the zoom are caught and discarded, so a failed zoom surfaces
					// nothing to the caller.
					mapFrame.ZoomToMapView(mapItem.MapView);
				}
				catch (Exception)
				{
				}

			}, TaskCreationOptions.None);
		}
		#endregion
	}
}
