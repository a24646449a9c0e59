/*
 * Gallery that links the selected map surrounds, such as scale bars and north arrows, to a map
 * frame. QueryAsync selects the frame they all share, or nothing if they differ, and ApplyAsync
 * reassigns each selected surround not already on the chosen frame. It uses the base defaults: a
 * None entry, thumbnail tracking and the default tooltip.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	internal class MapSurroundMapFrameGallery : MapFrameGalleryBase
	{
		public MapSurroundMapFrameGallery()
			: base()
		{
			ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged);
		}

		

		#region Initialization
		protected override void Uninitialize()
		{
			base.Uninitialize();
			ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
		}

		private async void OnElementSelectionChanged(ElementSelectionChangedEventArgs args)
		{
			await this.RefreshAsync();
		}
		#endregion

		#region Selection
		public override Task<MapFrameItem> QueryAsync()
		{
			if (LayoutsModule.ActiveLayoutView == null)
				return Task.FromResult<MapFrameItem>(null);

			var mapSurrounds = ElementUtil.SelectedElements?.OfType<MapSurround>();
			if (mapSurrounds == null || !mapSurrounds.Any())
				return Task.FromResult<MapFrameItem>(null);

			// Only2D ends true only when every selected surround is a ScaleBar or NorthArrow;
			// since RefreshAsync runs Fill before QueryAsync, it shapes the list at the next Fill,
			// such as when the drop-down opens.
			var only2D = true;
			var mapFrame = mapSurrounds.First().MapFrameName;
			foreach (var ms in mapSurrounds)
			{
				if (!(ms is ScaleBar) && !(ms is NorthArrow))
				{
					only2D = false;
				}
				if (ms.MapFrameName != mapFrame)
					return Task.FromResult<MapFrameItem>(null);
			}

			this.Only2D = only2D;
			return Task.FromResult(this.FindMapFrameItem(mapFrame));
		}
		#endregion

		#region Apply Changes
		public override async Task ApplyAsync(MapFrameItem MapFrameItem)
		{
			if (LayoutsModule.ActiveLayoutView == null)
				return;

			// Null for the None item, which sets each surround's MapFrame to null.
			var newMapFrameName = MapFrameItem.MapFrame?.Name;

			var mapSurrounds = ElementUtil.SelectedElements?.OfType<MapSurround>().Where(ms => ms.MapFrameName != newMapFrameName);
			if (mapSurrounds != null && mapSurrounds.Any())
			{
				var names = mapSurrounds.Select(ms => ms.Name)?.ToArray();
				if (names != null && names.Any())
					await LayoutsModule.ActiveLayoutView.Layout.DoBulkUpdateAsync(names, true, Resources.OperationUpdateAssociatedMapFrame,
						(cimElement, i) =>
						{
							((cimElement as CIMMapSurround)).MapFrame = newMapFrameName;
						});
			}
		}
		#endregion
	}
}
