/*
 * Gallery for choosing what a new map frame will show: ApplyAsync stores the chosen map path, plus
 * its view, bookmark or a full-extent marker, in LayoutsModule.InsertDefaults, then activates a
 * map frame drawing tool. It keeps no selection, and when built with the parameterless constructor
 * it refreshes whenever a map view outside a layout becomes active.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	internal class NewMapFrameSourceGallery : MapGalleryBase
	{
		#region Constructor
		protected NewMapFrameSourceGallery()
			: base(false, true, true, true, true, true)
		{
			ActiveMapViewChangedEvent.Subscribe(OnActiveMapChanged);
		}

		/// <summary>
		/// Unlike the parameterless constructor, this one does not subscribe to
		/// ActiveMapViewChangedEvent; Uninitialize unsubscribes either way.
		/// </summary>
		protected NewMapFrameSourceGallery(bool viewingModeFilter = false, bool includeViews = false, bool includeBookmarks = false, bool showNone = true, bool showDefault = true, bool updateRibbon = true)
			: base(viewingModeFilter, includeViews, includeBookmarks, showNone, showDefault, updateRibbon)
		{

		}
		#endregion

		#region Initialization
		protected override void Uninitialize()
		{
			base.Uninitialize();
			ActiveMapViewChangedEvent.Unsubscribe(OnActiveMapChanged);
		}

		private void OnActiveMapChanged(ActiveMapViewChangedEventArgs e)
		{
			// Ignore layout outcoming maps
			if (FrameworkApplication.Panes.ActivePane is LayoutPaneViewModel)
				return;

			// Ignore empty maps
			if (e.IncomingView == null)
				return;

			// Not awaited; the refresh carries on after this handler returns.
			this.RefreshAsync();
		}
		#endregion

		#region Selection
		public override Task<MapItem> QueryAsync()
		{
			return Task.FromResult<MapItem>(null);
		}
		#endregion

		#region Apply Changes
		public override Task ApplyAsync(MapItem mapItem)
		{
			// A null item changes neither the insert defaults nor the current tool.
			if (mapItem == null)
				return Task.FromResult(0);

            LayoutsModule.InsertDefaults.InsertMapPath = mapItem.MapPath;

            if (mapItem.MapView != null)
                LayoutsModule.InsertDefaults.InsertMapData = mapItem.MapView;
            // If it's not a map view, it must be a bookmark, or else an empty map
            else if(mapItem.Data is Bookmark)            
                LayoutsModule.InsertDefaults.InsertMapData = mapItem.Data;            
            else            
                LayoutsModule.InsertDefaults.InsertMapData = "FullExtent";
            
			// Reuses the last map frame tool when one is recorded, otherwise the rectangle tool.
			FrameworkApplication.CurrentTool = string.IsNullOrEmpty(NewElementToolBase.LastMapFrameTool) ? "esri_layouts_newMapFrameRectangleTool" : NewElementToolBase.LastMapFrameTool;
			return Task.FromResult(0);
		}
		#endregion
	}
}
