/*
 * Keeps one overlay graphic in the active map view, holding its symbol, the caller's geometry and
 * the geometry actually drawn. The view returns a disposable handle for the graphic, and disposing
 * that handle removes it. Show, update and hide all work through this handle. Static helpers look
 * up the active view on every call and return early when there is none. They wait for the view to
 * be ready before adding a graphic, flash a short highlight on the main CIM thread, or navigate to
 * a geometry.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.DataSourcesRaster;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster {
	public sealed class OverlayGraphicWrapper : IDisposable {
		/// <summary>
		/// Handle for the drawn graphic, or null when nothing is shown; disposing it removes the
		/// graphic from the view.
		/// </summary>
		private IDisposable _graphic;
		public OverlayGraphicWrapper(Geometry geometry, CIMSymbolReference symbol) {
			Symbol = symbol;
			RenderedGeometry = Geometry = geometry;
		}

		internal object Tag { get; set; }

		public CIMSymbolReference Symbol { get; private set; }

		public Geometry Geometry { get; private set; }

		/// <summary>
		/// The geometry actually drawn; it differs from Geometry after an update marked as
		/// reprojected.
		/// </summary>
		public Geometry RenderedGeometry { get; private set; }

		public void Dispose() {
			Symbol = null;
			RenderedGeometry = Geometry = null;
			RemoveFromViewer();
		}

		/// <summary>
		/// Returns false without redrawing when a graphic is already shown; otherwise true only if
		/// the view returned a handle.
		/// </summary>
		public async Task<bool> AddToActiveViewerAsync() {
			if (_graphic != null)
				return false;

			_graphic = await AddToActiveViewerAsync(RenderedGeometry, Symbol);

			return _graphic != null;
		}

		public Task ShowAsync() {
			return this.AddToActiveViewerAsync();
		}

		public Task NavigateToAsync(bool zoom = true) {
			return NavigateToAsync(RenderedGeometry, zoom);
		}

		public Task FlashAsync(int msDelay = 1000) {
			return FlashGeometryAsync(RenderedGeometry, msDelay);
		}

		public void Hide() {
			RemoveFromViewer();
		}

		/// <summary>
		/// A null argument is filled from the current state, so passing only a symbol redraws
		/// RenderedGeometry with that symbol. Geometry changes only when a geometry is given and
		/// isReprojected is false.
		/// </summary>
		public async Task<bool> UpdateAsync(Geometry geometry, CIMSymbolReference symbol, bool isReprojected = false) {
			if (geometry == null && symbol == null)
				return false;
			var geomSpecified = geometry != null;
			symbol = symbol ?? Symbol;
			geometry = geometry ?? RenderedGeometry;
			var graphic = await AddToActiveViewerAsync(geometry, symbol);

			if (graphic == null)
				return false;

			// The old graphic is removed only after the new one was added, so a failed add leaves
			// the old one visible.
			RemoveFromViewer();
			_graphic = graphic;
			Symbol = symbol;
			RenderedGeometry = geometry;
			if (geomSpecified && !isReprojected)
				Geometry = geometry;
			return true;
		}

		public void RemoveFromViewer() {
			// Clears the field before disposing, so a later call (such as Dispose after Hide) does
			// nothing more.
			var dispose = _graphic;
			_graphic = null;
			dispose?.Dispose();
		}

		internal static async Task<IDisposable> AddToActiveViewerAsync(Geometry geometry, CIMSymbolReference symbol) {
			// get the current view
			var view = DataSourcesRasterModule.MappingInternal.ActiveMapView;

			if (view == null)
				return null;

			// 15 waits of 200 ms come to about 3 seconds; after that the add is tried even if the
			// view is still not ready.
			var counter = 0;

			// Activeview may not yet be initialized
			while (!view.IsReady && counter < 15) { // timeout after approximately 3 seconds
				counter++;
				await Task.Delay(200);
			}

			return await view.AddOverlayGraphicAsync(geometry, symbol);
		}

		internal static Task FlashGeometryAsync(Geometry geometry, int msDelay = 1000) {

			var view = DataSourcesRasterModule.MappingInternal.ActiveMapView;

			if (view == null || geometry == null)
				return Task.CompletedTask;

			// Currently the overlay graphic API requires that we are on the ArcGIS pro MCT.
			return QueuedTask.Run(async () => {
				try {
					CIMSymbolReference symbol = null;
					// Points and lines get a cyan symbol (RGB 0,255,255 with alpha 100); all other
					// geometry uses the polygon highlight symbol.
					if ((geometry is MapPoint) || (geometry is Polyline))
						symbol = MakeSymbolForGeometry(geometry, ColorFactory.Instance.CreateRGBColor(0, 255, 255, 100));
					else
						symbol = EventingSketchTool.GetPolygonHighlightSymbol();

					// The graphic is removed when the using block ends, msDelay milliseconds after
					// it was added.
					using (await view.AddOverlayGraphicAsync(geometry, symbol)) {
						await Task.Delay(msDelay);
					};
				}
				catch (Exception ex) {
					DataSourcesRasterUtils.ProcessException("OverlayGraphicWrapper", "FlashAsync", ex, "");
				}
			});
		}

		internal static Task NavigateToAsync(Geometry geometry, bool zoom = true) {
			var view = DataSourcesRasterModule.MappingInternal.ActiveMapView;

			if (view == null)
				return Task.CompletedTask;

			return view.NavigateToAsync(geometry, true, 2, 2, true, zoom);
		}

		/// <summary>
		/// Points become 10-point circle markers; polylines use the line symbol, and any other
		/// geometry uses the polygon symbol.
		/// </summary>
		internal static CIMSymbolReference MakeSymbolForGeometry(Geometry geometry, CIMColor color) {
			if (geometry is MapPoint)
				return SymbolFactory.Instance.ConstructPointSymbol(color, 10, SimpleMarkerStyle.Circle).MakeSymbolReference();

			if (geometry is Polyline)
				return EventingSketchTool.GetDefaultEditLineSymbol(color);

			return EventingSketchTool.GetPolygonSymbol(color);
		}
	}
}
