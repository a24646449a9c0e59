/*
 * Lets one pane or page offer sketch tools as toggle commands and keep numbered overlay graphics
 * on the map. Initialize builds the commands and Activate enables them. Checking a tool records it
 * as ActiveTool, makes this toolset the static Current and starts the shared map tool by ToolID.
 * That map tool reads Current to choose its sketch, and hands finished geometry back through
 * OnSketchCompleteAsync, which adds a symbol and passes both to the owner's callback. Overlay
 * graphics are kept by id even while hidden, so they can be shown again, flashed or navigated to.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster
{
    /// <summary>
    /// The sketch tools of a pane or page (shown as toggle commands, SketchTools) and the overlay
    /// graphics that it draws on the map, by the ids that AddOverlayGraphicAsync gives. A checked
    /// tool makes SketchToolsetTool the current map tool; the sketch it finishes is handed to the
    /// owner's callback.
    /// </summary>
    public class SketchToolset
    {
        /// <summary>
        /// The id of the map tool that SetCurrentToolAsync starts; DeactivateToolAsync compares the
        /// framework's current tool against it.
        /// </summary>
        internal const string ToolID = "esri_datasourcesraster_SketchToolsetTool";

        private string _idPrefix;
        private string _mapUri;
        private Func<SketchInfo, Task> _onSketchFinished;
        private Action<SketchToolType, string> _onError;
        private readonly List<object> _sketchTools = new List<object>();
        /// <summary>
        /// An entry keeps its geometry and symbol while hidden; only its Overlay is dropped.
        /// </summary>
        private readonly Dictionary<int, OverlayGraphic> _graphics = new Dictionary<int, OverlayGraphic>();
        /// <summary>
        /// Starts at 0 and only grows, so an id freed by RemoveOverlayGraphic is not handed out
        /// again.
        /// </summary>
        private int _nextGraphicID;
        /// <summary>
        /// Feeds every command's CanExecute: false until Activate, and false again after
        /// Uninitialize.
        /// </summary>
        private bool _isActive;

        /// <summary>The toolset whose tool is the current map tool (null when none is).</summary>
        internal static SketchToolset Current { get; private set; }

        public IEnumerable<object> SketchTools => _sketchTools;

        public SketchToolInfo ActiveTool { get; private set; }

        internal bool UseSnapping { get; private set; }

        internal bool UseSelection { get; private set; }

        public void Initialize(string idPrefix, string mapUri, IEnumerable<SketchToolInfo> tools, Func<SketchInfo, Task> onSketchFinished,
                               Action<SketchToolType, string> onError = null, bool useSnapping = true, bool useSelection = true)
        {
            _idPrefix = idPrefix;
            _mapUri = mapUri;
            _onSketchFinished = onSketchFinished;
            _onError = onError;
            UseSnapping = useSnapping;
            UseSelection = useSelection;
            _sketchTools.Clear();
            // A null tools sequence leaves the toolset with no commands.
            foreach (var tool in tools ?? Enumerable.Empty<SketchToolInfo>())
            {
                if (tool.IsSeparator)
                {
                    _sketchTools.Add(new CommandSeparator());
                    continue;
                }
                var info = tool;
                // The caption is the tool id, which SetChecked matches to check the button, so two
                // tools with the same id would be checked together; the command id is the prefix
                // plus the tool id.
                _sketchTools.Add(new ToggleCommandInfo(new RelayCommand(() => ToggleToolAsync(info), () => _isActive), tool.ID, "", (System.Windows.Media.ImageSource)null, _idPrefix + tool.ID));
            }
        }

        public void Uninitialize()
        {
            // Not awaited, but DeactivateToolAsync clears ActiveTool and Current before its first
            // await, so only resetting the framework's tool may finish later.
            _ = DeactivateToolAsync();
            foreach (var graphic in _graphics.Values)
                graphic.Overlay?.Dispose();
            _graphics.Clear();
            _sketchTools.Clear();
            _onSketchFinished = null;
            _onError = null;
            _isActive = false;
        }

        /// <summary>Enables the tools (they stay disabled between Initialize and Activate).</summary>
        public void Activate()
        {
            _isActive = true;
        }

        public async Task DeactivateToolAsync()
        {
            // With no checked tool, Current is left as it is.
            if (ActiveTool == null)
                return;
            SetChecked(null);
            // Only the current toolset resets the map tool, and only while SketchToolsetTool is
            // still the framework's tool, so a tool picked since is left in place.
            if (Current == this)
            {
                Current = null;
                if (FrameworkApplication.CurrentTool == ToolID)
                    await FrameworkApplication.SetCurrentToolAsync(null);
            }
        }

        private async Task ToggleToolAsync(SketchToolInfo tool)
        {
            // Clicking the checked tool again unchecks it and stops the map tool.
            if (ActiveTool == tool)
            {
                await DeactivateToolAsync();
                return;
            }
            // Another toolset's tool is turned off first, so its button unchecks and Current can
            // move here.
            if (Current != null && Current != this)
                await Current.DeactivateToolAsync();
            // ActiveTool and Current are set before the map tool starts, because
            // SketchToolsetTool.OnToolActivateAsync reads Current.ActiveTool to pick its sketch
            // type.
            SetChecked(tool);
            Current = this;
            // The error callback gets the tool's type and the message when the framework does not
            // make the tool current.
            if (!await FrameworkApplication.SetCurrentToolAsync(ToolID))
                _onError?.Invoke(tool.ToolType, "The sketch tool could not be started.");
        }

        private void SetChecked(SketchToolInfo tool)
        {
            ActiveTool = tool;
            foreach (var command in _sketchTools.OfType<ToggleCommandInfo>())
                command.IsChecked = tool != null && command.Caption == tool.ID;
        }

        /// <summary>The sketch geometry that a tool of this type draws.</summary>
        internal static SketchGeometryType GetSketchGeometryType(SketchToolType toolType)
        {
            // For example, Line, LineFixed and Polyline all sketch a line, FeatureSelector
            // sketches a point, and None or any unlisted type falls to Rectangle.
            switch (toolType)
            {
                case SketchToolType.Point:
                case SketchToolType.FeatureSelector:
                    return SketchGeometryType.Point;
                case SketchToolType.Circle:
                    return SketchGeometryType.Circle;
                case SketchToolType.Line:
                case SketchToolType.LineFixed:
                case SketchToolType.Polyline:
                    return SketchGeometryType.Line;
                case SketchToolType.Polygon:
                    return SketchGeometryType.Polygon;
                case SketchToolType.Lasso:
                    return SketchGeometryType.Lasso;
                default:
                    return SketchGeometryType.Rectangle;
            }
        }

        /// <summary>Called by SketchToolsetTool when its sketch is finished.</summary>
        internal async Task<bool> OnSketchCompleteAsync(Geometry geometry)
        {
            // Read first, because deactivating a tool that does not keep active sets ActiveTool to
            // null.
            var tool = ActiveTool;
            if (tool == null)
                return false;
            // A null geometry still reaches the callback, with a null symbol.
            var symbol = geometry == null ? null : MakeSymbolForGeometry(geometry, CIMColor.CreateRGBColor(0, 255, 255));
            // A one-shot tool is turned off before the callback runs, so ActiveTool is null during
            // the callback.
            if (!tool.KeepActive)
                await DeactivateToolAsync();
            if (_onSketchFinished != null)
                await _onSketchFinished(new SketchInfo(tool, geometry, symbol));
            // False only when no tool was checked.
            return true;
        }

        public async Task<int> AddOverlayGraphicAsync(Geometry geometry, CIMSymbolReference symbol)
        {
            var graphic = new OverlayGraphic { Geometry = geometry, Symbol = symbol };
            int id = _nextGraphicID++;
            _graphics[id] = graphic;
            // Drawn at once if the active view shows the toolset's map; otherwise the entry is
            // kept and ShowOverlayGraphicAsync can draw it later.
            await ShowOverlayGraphicAsync(id);
            return id;
        }

        public void RemoveOverlayGraphic(int id)
        {
            // An unknown id is ignored.
            if (!_graphics.TryGetValue(id, out var graphic))
                return;
            graphic.Overlay?.Dispose();
            _graphics.Remove(id);
        }

        public void HideOverlayGraphic(int id)
        {
            if (!_graphics.TryGetValue(id, out var graphic))
                return;
            graphic.Overlay?.Dispose();
            // Clearing Overlay lets ShowOverlayGraphicAsync draw the graphic again, since it skips
            // graphics that already have one.
            graphic.Overlay = null;
        }

        public async Task ShowOverlayGraphicAsync(int id)
        {
            // A graphic that is already drawn is not added a second time.
            if (!_graphics.TryGetValue(id, out var graphic) || graphic.Overlay != null)
                return;
            var view = GetMapView();
            if (view == null || graphic.Geometry == null)
                return;
            // The returned handle is what HideOverlayGraphic and RemoveOverlayGraphic dispose to
            // take the graphic off the view.
            graphic.Overlay = await QueuedTask.Run(() => view.AddOverlay(graphic.Geometry, graphic.Symbol));
        }

        public async Task FlashOverlayGraphicAsync(int id, int msDelay = 1000)
        {
            if (!_graphics.TryGetValue(id, out var graphic))
                return;
            var view = GetMapView();
            if (view == null || graphic.Geometry == null)
                return;
            // A second cyan copy is drawn over the graphic for msDelay milliseconds and then
            // disposed; the graphic's own overlay is left untouched.
            var symbol = MakeSymbolForGeometry(graphic.Geometry, CIMColor.CreateRGBColor(0, 255, 255, 100));
            using (await QueuedTask.Run(() => view.AddOverlay(graphic.Geometry, symbol)))
                await Task.Delay(msDelay);
        }

        public Task NavigateToAsync(int id, bool zoom = true)
        {
            var view = GetMapView();
            if (view == null || !_graphics.TryGetValue(id, out var graphic) || graphic.Geometry == null)
                return Task.CompletedTask;
            // zoom true zooms to the geometry, false only pans to it.
            return zoom ? view.ZoomToAsync(graphic.Geometry) : view.PanToAsync(graphic.Geometry);
        }

        public Task<CIMSymbolReference> MakeSymbolForGeometryAsync(Geometry geometry, CIMColor color)
        {
            // Builds the symbol inside QueuedTask.Run.
            return QueuedTask.Run(() => MakeSymbolForGeometry(geometry, color));
        }

        internal static CIMSymbolReference MakeSymbolForGeometry(Geometry geometry, CIMColor color)
        {
            // Points and multipoints get a size 10 circle, polylines a width 2 line, and any other
            // geometry a hollow fill with a width 2 outline.
            if (geometry is MapPoint || geometry is Multipoint)
                return SymbolFactory.Instance.ConstructPointSymbol(color, 10, SimpleMarkerStyle.Circle).MakeSymbolReference();
            if (geometry is Polyline)
                return SymbolFactory.Instance.ConstructLineSymbol(color, 2).MakeSymbolReference();
            return SymbolFactory.Instance.ConstructPolygonSymbol(color, SimpleFillStyle.Null, SymbolFactory.Instance.ConstructStroke(color, 2)).MakeSymbolReference();
        }

        /// <summary>The active view when it shows the toolset's map (any map when none was given).</summary>
        private MapView GetMapView()
        {
            var view = MapView.Active;
            // With a map URI, a view of another map counts as none, so the graphic methods do
            // nothing while it is active.
            if (view == null || (_mapUri != null && view.Map?.URI != _mapUri))
                return null;
            return view;
        }

        /// <summary>
        /// A null Overlay means the graphic is stored but not drawn.
        /// </summary>
        private class OverlayGraphic
        {
            public Geometry Geometry;
            public CIMSymbolReference Symbol;
            public IDisposable Overlay;
        }
    }
}
