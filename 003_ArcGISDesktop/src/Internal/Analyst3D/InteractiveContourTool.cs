/*
 * A point-sketch map tool: when the user clicks a point in the active map view, it sends a contour
 * request for the most recently selected layer in the table of contents, at that X/Y location.
 * OnSketchCompleteAsync checks the geometry, the view and the layer in turn, and returns false at
 * the first one that is missing. After the request it selects that layer again and puts back the
 * crosshair cursor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Analyst3D;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Analyst3D;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Analyst3D
{
    internal class InteractiveContourTool : ArcGIS.Desktop.Internal.Editing.MapTool.MapTool
    {
        /// <summary>
        /// Loads a cursor from a packed application resource URI. A resource that is not found
        /// gives the arrow cursor, and any exception while loading gives the cross cursor, so
        /// cursor setup in the constructor does not throw.
        /// </summary>
        private static Cursor GetCursor(string cursorFile)
        {
            try
            {
                var stream = System.Windows.Application.GetResourceStream(
                    new Uri(cursorFile, UriKind.Relative));
                return stream == null
                    ? Cursors.Arrow
                    : new Cursor(stream.Stream);
            }
            catch
            {
                return Cursors.Cross;
            }
        }

        public InteractiveContourTool()
        {
            // A point sketch in map output mode means OnSketchCompleteAsync gets a single MapPoint
            // whose X and Y are in the map's coordinates.
            this.IsSketchTool = true;
            this.SketchType = SketchGeometryType.Point;
            this.SketchOutputMode = SketchOutputMode.Map;

            this.Cursor = GetCursor("/ArcGIS.Desktop.Analyst3D;component/Cursors/crosshair.cur");
        }

        protected override async System.Threading.Tasks.Task<bool> OnSketchCompleteAsync(Geometry geometry)
        {
            if (geometry == null || geometry.IsEmpty)
                return false;

            MapPoint geom = geometry as MapPoint;
            if (geom == null)
                return false;

            MapView mapView = MapView.Active;
            if (mapView == null || mapView.Map == null)
                return false;

            Map map = mapView.Map;
            Layer activeLayer = null;

            // Any failure while looking up the selected layer leaves activeLayer null, so the
            // method returns false instead of throwing.
            try
            {
                var mappingService = Analyst3DModule.MappingInternal;
                if (mappingService.ActiveTOC != null)
                    activeLayer = mappingService.ActiveTOC.MostRecentlySelectedLayer;
            }
            catch
            {
            }

            if (activeLayer == null)
                return false;

            // The wait cursor stays on while the contour request runs; the crosshair is restored
            // once the await finishes, whether or not it succeeds.
            this.Cursor = Cursors.Wait;
            try
            {
                // Only X and Y from the clicked point are sent; the third coordinate argument is
                // fixed at 0.
                await InteractiveContourCreateClient.CreateContourAsync(Project.Current.GetID(),
                    ((ArcGIS.Desktop.Internal.Mapping.View)Analyst3DModule.MappingInternal.ActiveMapView).ViewerID,
                    map.URI.ToString(), activeLayer.URI.ToString(),
                    geom.X, geom.Y, 0);
            }
            finally
            {
                // The clear and reselect run in finally, so the layer used for the request is
                // still selected even if the request throws.
                Analyst3DModule.MappingInternal.ActiveTOC.ClearSelection();
                Analyst3DModule.MappingInternal.ActiveTOC.SelectLayers(new List<Layer>() { activeLayer }, false);

                this.Cursor = GetCursor("/ArcGIS.Desktop.Analyst3D;component/Cursors/crosshair.cur");
            }
            // This line is reached only when the request finished without an exception; an
            // exception goes on to the caller after the finally block runs.
            return true;
        }
    }
}
