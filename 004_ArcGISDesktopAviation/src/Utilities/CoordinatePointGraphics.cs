/*
 * Draws and tracks the overlay graphics on the active map view for one evaluated obstacle point.
 * In 2D it draws a blue ground marker and a text label built from the point's intersected
 * surfaces. In 3D it draws the ground marker, one marker per intersection and a chain of line
 * segments through them. Every graphic goes through AddGraphic, which records its overlay handle
 * in Graphics so DisposeGraphics can later remove them. UpdateText swaps out only the label.
 * CreateGraphics and UpdateText are async void, so callers can't await them or catch their
 * exceptions.
 */
using ArcGIS.Desktop.Aviation.Models;
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.CIM;
using Geometry = ArcGIS.Core.Geometry;
using System.Collections.Generic;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.Geometry;
using System.Linq;
using ArcGIS.Desktop.Aviation.ViewModels;

namespace ArcGIS.Desktop.Aviation.Utilities
{
    class CoordinatePointGraphics
    {
        public CoordinatePointGraphics(CoordinatePoint point, bool is3D)
        {
            _point = point;
            _Is3D = is3D;
            // AddGraphic fills this list; nothing here reads it back except DisposeGraphics and
            // UpdateText.
            Graphics = new List<EvaluateObstacleGraphic>();
        }
        private CoordinatePoint _point;
        public CoordinatePoint Point
        {
            get
            {
                return _point;
            }
        }
        public List<EvaluateObstacleGraphic> Graphics { get; set; }

        /// <summary>
        /// Chooses between the 3D set (markers and lines) and the 2D set (marker and label); it
        /// also stops CreateTextGraphics from drawing in 3D.
        /// </summary>
        private bool _Is3D;

        /// <summary>
        /// Disposing an overlay handle removes that graphic from the map view, but the entries stay
        /// in Graphics. Handles are null when no view was active at AddGraphic, and those are
        /// skipped.
        /// </summary>
        internal void DisposeGraphics()
        {
            foreach (EvaluateObstacleGraphic graphic in Graphics)
            {
                graphic.graphicDisposable?.Dispose();
            }
        }

        /// <summary>
        /// Fire-and-forget: the method returns at the first await, so graphics may not exist yet
        /// when the caller continues.
        /// </summary>
        internal async void CreateGraphics()
        {
            await InternalCreateGraphics();
        }
        internal async void UpdateText()
        {
            // Only the first text entry is removed before the new label is drawn, which keeps one
            // label per point. In 3D, CreateTextGraphics returns at once, so this only removes.
            if(Graphics.Count(o => o.type == GraphicType.Text) > 0)
            {
                var textGraphic = Graphics.Where(o => o.type == GraphicType.Text).First();
                textGraphic.graphicDisposable?.Dispose();
                Graphics.Remove(textGraphic);
            }
            await CreateTextGraphics();
        }

        private async Task InternalCreateGraphics()
        {
            // CIM symbol construction and overlay calls must run on the ArcGIS Pro main CIM
            // thread, which QueuedTask.Run provides.
            await QueuedTask.Run(async () =>
            {
                if (_Is3D)
                {
                    await CreatePointGraphics();
                    await CreateLineGraphics();
                }
                else
                {
                    CreateGroundPointGraphic();
                    await CreateTextGraphics();
                }
            });

        }
        private void CreateGroundPointGraphic()
        {
            var pointSymbol = new CIMSymbolReference
            {
                Symbol = SymbolFactory.Instance.ConstructPointSymbol(ColorFactory.Instance.BlueRGB, 8,
                    SimpleMarkerStyle.Circle)
            };
            var groundPointGraphic = new CIMPointGraphic
            {
                Location = _point.Point,
                Symbol = pointSymbol
            };
            AddGraphic(groundPointGraphic);
        }

        private async Task CreateTextGraphics()
        {
            if (this._Is3D)
            {
                return;
            }
            // The label's text symbol is rebuilt from the stored serialized setting on every call,
            // so a changed setting applies to the next label.
            var cimTextSymbol = Utils.Deserialize<CIMSymbolReference>(Settings.Default.ObstacleInfoTextSymbol);
            // A point with no intersected surfaces gets no label. An empty generated text, for
            // example when no display property is selected, also draws nothing.
            if (_point.IntersectedSurfaces.Count > 0)
            {
                var intersectedText = await GraphicUtils.EvaluateObstacleGenerateIntersectedText(_point);
                if (string.IsNullOrEmpty(intersectedText))
                {
                    return;
                }

                CIMTextGraphic textGraphic = new CIMTextGraphic { Text = intersectedText, Shape = _point.Point, Symbol = cimTextSymbol };
                AddGraphic(textGraphic);
            }
        }
        /// <summary>
        /// The ground marker is blue. Each intersection gets a red X when DeltaHeight &gt; 0,
        /// otherwise a green circle. For example, delta 2.5 gives a red X, while 0 or -1 gives a
        /// green circle.
        /// </summary>
        private async Task CreatePointGraphics()
        {
            await QueuedTask.Run(() =>
             {
                 var pointSymbol = new CIMSymbolReference
                 {
                     Symbol = SymbolFactory.Instance.ConstructPointSymbol(ColorFactory.Instance.BlueRGB, 8,
                         SimpleMarkerStyle.Circle)
                 };
                 var groundPointGraphic = new CIMPointGraphic
                 {
                     Location = _point.Point,
                     Symbol = pointSymbol
                 };
                 var pointColor = ColorFactory.Instance.GreenRGB;
                 SimpleMarkerStyle pointStyle = SimpleMarkerStyle.Circle;
                 AddGraphic(groundPointGraphic);
                 foreach (var intersection in _point.IntersectedSurfaces)
                 {
                     pointColor = intersection.DeltaHeight > 0 ? ColorFactory.Instance.RedRGB : ColorFactory.Instance.GreenRGB;
                     pointStyle = intersection.DeltaHeight > 0 ? SimpleMarkerStyle.X : SimpleMarkerStyle.Circle;
                     pointSymbol = new CIMSymbolReference
                     {
                         Symbol = SymbolFactory.Instance.ConstructPointSymbol(pointColor, 8,
                            pointStyle)
                     };
                     var pointGraphic = new CIMPointGraphic
                     {
                         Location = intersection.MapPoint,
                         Symbol = pointSymbol
                     };
                     AddGraphic(pointGraphic);
                 }
             });
        }
        
        /// <summary>
        /// Segments climb from the ground point through the intersections in ascending Z order. The
        /// colour starts green and turns red after the first intersection with DeltaHeight &gt; 0,
        /// so the segment ending at that intersection stays green. For intersections at Z 100
        /// (delta -3), 120 (delta +2) and 140 (delta -1), the segments ground→100 and 100→120 are
        /// green, and 120→140 is red.
        /// </summary>
        private async Task CreateLineGraphics()
        {
            Geometry.MapPoint toPoint;
            CIMColor color = ColorFactory.Instance.GreenRGB;
            Geometry.MapPoint fromPoint = _point.Point;
            // Sorting uses the top of each intersection point's extent, which for a single point
            // is its own Z.
            List<EvaluateObstacleModel> orderedIntersections = _point.IntersectedSurfaces.OrderBy(o => o.MapPoint.Extent.ZMax).ToList();

            await QueuedTask.Run(async () =>
            {
                foreach (var intersection in orderedIntersections)
                {
                    toPoint = intersection.MapPoint;
                    var line = await CreateLineGraphic(fromPoint,toPoint,color);
                    AddGraphic(line);
                    if(intersection.DeltaHeight > 0)
                    {
                        color = ColorFactory.Instance.RedRGB;
                    }
                    toPoint = intersection.MapPoint;
                    fromPoint = intersection.MapPoint;
                }
            });
        }
        private async Task<CIMLineGraphic> CreateLineGraphic(Geometry.MapPoint from, Geometry.MapPoint to, CIMColor color)
        {
            return await QueuedTask.Run(() =>
            {
                CIMLineGraphic Line = new CIMLineGraphic();

                CIMStroke stroke = SymbolFactory.Instance.ConstructStroke(color);
                stroke.Width = 5;
                stroke.LineStyle3D = Simple3DLineStyle.Solid;

                CIMSymbol pLineSymbol = new CIMLineSymbol() { SymbolLayers = new[] { stroke } };
                Geometry.Polyline polyline;
                using (PolylineBuilder pb = new PolylineBuilder(new List<Geometry.MapPoint>() { from, to }) { HasZ = true })
                {
                    polyline = pb.ToGeometry();
                }

                var symRef = new CIMSymbolReference()
                {
                    Symbol = pLineSymbol
                };

                CIMLineGraphic lineGraphic = new CIMLineGraphic
                {
                    Line = polyline,
                    Symbol = symRef
                };
                return lineGraphic;
            });
        }
        /// <summary>
        /// Any graphic that is not text or a line is recorded as Point, including the
        /// intersected point markers.
        /// </summary>
        private void AddGraphic(CIMGraphic graphic)
        {
            GraphicType type = graphic is CIMTextGraphic ? GraphicType.Text : graphic is CIMLineGraphic ? GraphicType.Line : GraphicType.Point;
            // With no active map view, the overlay is null but the graphic is still recorded.
            var overlay = MapView.Active?.AddOverlay(graphic);
            Graphics.Add(new EvaluateObstacleGraphic { graphic = graphic, graphicDisposable = overlay, type = type });
        }
    }
}
