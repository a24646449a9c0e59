/*
 * Ribbon gallery of maps that shows which map the selected layout map frames use and lets the user
 * repoint them. QueryAsync picks the map the selection shares, and ApplyAsync rewrites the URI and
 * viewing mode of the selected frames in one bulk update. Selection changes and element property
 * changes call RefreshAsync so the shown choice stays in step.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Properties;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	internal class MapFrameSourceGallery : MapGalleryBase
	{
		#region Constructor
		protected MapFrameSourceGallery()
			: base(false, false, false, true, true, true)
		{
			ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged);
			ElementEvent.Subscribe(this.OnElementEvent);
		}
		#endregion

		#region Initialization
		protected override void Uninitialize()
		{
			base.Uninitialize();
			ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
			ElementEvent.Unsubscribe(this.OnElementEvent);
		}
		#endregion

		#region Selection
		public override Task<MapItem> QueryAsync()
		{
			string path = null;

			var elementContainer = LayoutsModule.ActiveElementView?.ElementContainer;
			if (elementContainer != null)
			{
				var selectedMapFrames = ElementUtil.GetSelectedElements(elementContainer)?.OfType<MapFrame>();
				if (selectedMapFrames != null)
				{
					foreach (var mapFrame in selectedMapFrames)
					{
						// Frames with an empty MapPath are skipped, and the first non-empty path
						// becomes the candidate; for example paths "p1", "", "p1" give p1, while
						// "p1", "p2" return null so nothing is selected.
						if (String.IsNullOrEmpty(path))
							path = mapFrame.MapPath;
						else if (!String.IsNullOrEmpty(mapFrame.MapPath) && path != mapFrame.MapPath)
							return Task.FromResult<MapItem>(null);
					}
				}
			}

			// Also reached with a null path when no map frame with a path is selected.
			return Task.FromResult(this.FindMapItem(path));
		}

		private async void OnElementSelectionChanged(ElementSelectionChangedEventArgs args)
		{
			await this.RefreshAsync();
		}

		private async void OnElementEvent(ElementEventArgs args)
		{
			switch (args?.Hint)
			{
				case ElementEventHint.PropertyChanged:
					await this.RefreshAsync();
					break;
			}
		}
		#endregion

		#region Apply Changes
		public override async Task ApplyAsync(MapItem mapItem)
		{
			if (LayoutsModule.ActiveLayoutView == null)
				return;

			var newPath = mapItem.MapPath;
			var mapProjectItem = mapItem.Data as MapProjectItem;
			// Items whose Data is not a MapProjectItem fall back to MapViewingMode.Map.
			MapViewingMode newViewingMode = mapProjectItem != null ? mapProjectItem.ViewingMode : MapViewingMode.Map;

			var mapFrames = ElementUtil.SelectedElements?.OfType<MapFrame>();
			if (mapFrames == null || !mapFrames.Any())
				return;

			List<string> frames = new List<string>();
			foreach (var mapFrame in mapFrames)
			{
				// A frame is updated only if its path differs or its map's default viewing mode
				// differs; frames that already match are left out, and no update runs when none
				// remain.
				if (mapFrame.MapPath != newPath || ((mapFrame.Map != null) && (mapFrame.Map.DefaultViewingMode != newViewingMode)))
					frames.Add(mapFrame.Name);
			}

			if (0 < frames.Count)
				await LayoutsModule.ActiveLayoutView.Layout.DoBulkUpdateAsync(frames.ToArray(), true, Resources.OperationUpdateAssociatedMap,
					(cimElement, i) =>
					{
						(cimElement as CIMMapFrame).URI = newPath;
						(cimElement as CIMMapFrame).View.ViewingMode = newViewingMode;
					});
		}
		#endregion
	}
}
