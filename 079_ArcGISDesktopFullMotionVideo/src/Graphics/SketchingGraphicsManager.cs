/*
 * Keeps one in-progress sketch graphic on the video pane and hands its finished geometry to the
 * associated map view's sketch-complete handler. StartSketchAsync reads the symbol XML, the layer
 * shape type and the sketch type from the current editing template, and these properties are then
 * shared by redraw, completion and the creation of each new empty graphic. Each click appends a
 * map coordinate to the graphic. Point layers complete on the first click, while other shapes
 * redraw on a single click and complete on a multi-click. Escape restarts the sketch and F2
 * completes it. UpdateSketch builds a geometry bag on the QueuedTask and passes its handle, with
 * the cursor position, to the camera transform for drawing.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.FullMotionVideo.LocalResources;
using ArcGIS.Desktop.FullMotionVideo.ServiceContracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.FullMotionVideo.Graphics
{
   internal sealed class SketchingGraphicsManager : GraphicsManagerBase, IToolGraphicsManager
  {
    internal const string EditingSketchPointTool = "esri_editing_SketchPointTool";
    internal const string EditingSketchLineTool = "esri_editing_SketchLineTool";
    internal const string EditingSketchPolygonTool = "esri_editing_SketchPolygonTool";
    internal const string EditingSketchMultipointTool = "esri_editing_SketchMultiPointTool";

    /// <summary>
    /// Cursor position used for the last redraw; it is InvalidVP when UpdateSketch gets null, as
    /// after clicks and pauses.
    /// </summary>
    private System.Windows.Point _cursorPosition = InvalidVP;

    public SketchingGraphicsManager(VideoPaneViewModel videoPaneVM) : base(videoPaneVM)
    {
    }

    protected override Task UninitializeAsyncImpl() => RemoveAsyncImpl();

    /// <summary>
    /// Only the first graphic counts; it is null when Graphics is empty, and UpdateSketch,
    /// CompleteSketch and the click handler then do nothing.
    /// </summary>
    private Graphic Graphic => Graphics.FirstOrDefault();

    private string SymbolXML { get; set; }

    private SketchGeometryType? SketchGeometryType { get; set; }

    private mitaDorType LayerGeometryType { get; set; }

    protected override Task UpdateAsyncImpl(object data) => UpdateSketch(data as System.Windows.Point?);

    protected override Task RemoveAsyncImpl() => ResetSketch();

    /// <summary>
    /// Because of short-circuiting, reset true skips StartSketchAsync and re-adds an empty graphic
    /// from the template properties already captured. With false, the template is re-read, and if
    /// that fails the existing graphics are left untouched.
    /// </summary>
    private async Task InitializeGraphicsAsyncInternal(bool reset = true)
    {
      if (reset || await StartSketchAsync())
        await ResetSketch(true);
    }

    private async Task ResetSketch(bool addGraphic = false)
    {
      // The overlay is reset before the graphics list is cleared, so no stale sketch stays drawn.
      await ResetOverlay();
      await BackgroundTask.Run(() =>
      {
        Graphics.Clear();
        if (addGraphic)
          Graphics.Add(new Graphic(GraphicType.Sketch, geomType: LayerGeometryType));
      });
    }

    private async Task UpdateSketch(System.Windows.Point? cursorPosition)
    {
      if (!IsActive || Graphic == null)
        return;

      // Both are declared outside the try so the finally can dispose the builder. The handle is
      // taken from the builder and is used only while the overlay call is awaited, before
      // disposal.
      GeometryBagBuilder builder = null;
      System.IntPtr hGeometries = System.IntPtr.Zero;
      try
      {
        await QueuedTask.Run(() =>
        {
          builder = new GeometryBagBuilder(WGS84);
          Graphic.GetGeometry(builder);
          hGeometries = Interop.GetHandle(builder);
        });

        await UpdateGraphicsOnVideoOverlay((vvParams, buffer) =>
        {
          // A null position becomes InvalidVP, so the sketch is drawn without a cursor point.
          _cursorPosition = cursorPosition ?? InvalidVP;
          var sketchPoint = new WKSPoint { X = _cursorPosition.X, Y = _cursorPosition.Y };
          VideoPaneVM.Video.CameraTransform.UpdateSketchGraphicsVideoOverlay(SymbolXML, vvParams, sketchPoint, hGeometries, buffer);
        });
      }
      finally
      {
        builder?.Dispose();
      }
    }

    private async Task CompleteSketch()
    {
      await QueuedTask.Run(() =>
      {
        // The sketch type is still null if StartSketchAsync never succeeded, so the map view is
        // asked directly.
        if (SketchGeometryType == null)
        {
          var mapView = VideoPaneVM.Video.AssociatedMapView.ToMapView();
          if (mapView != null)
            SketchGeometryType = EditingModuleInternal.GetSketchType(mapView);
        }
        // The geometry is serialized in the map spatial reference, not in WGS84, before it is
        // handed on.
        if (SketchGeometryType != null && Graphic != null)
          VideoPaneVM.Video.AssociatedMapView.OnSketchComplete(0, SketchGeometryType.Value, Graphic.GetGeometryXML(MapSR), null);
      });
      // With the default reset, a fresh empty graphic follows, using the same template properties.
      await InitializeGraphicsAsyncInternal();
    }

    Task IToolGraphicsManager.InitializeGraphicsAsync(bool active) => Task.CompletedTask;

    /// <summary>
    /// Activation re-reads the current template through a non-reset start, and deactivation clears
    /// the sketch.
    /// </summary>
    Task IToolGraphicsManager.InitializeGraphicsAsyncImpl() =>
      IsActive ? InitializeGraphicsAsyncInternal(false) : RemoveAsyncImpl();

    Task IToolGraphicsManager.PauseAsync() => Task.CompletedTask;

    /// <summary>
    /// A pause redraws the sketch without a cursor point.
    /// </summary>
    Task IToolGraphicsManager.PauseAsyncImpl() => IsActive ? UpdateSketch(null) : Task.CompletedTask;

    Task IToolGraphicsManager.HandleKeyUpAsync(System.Windows.Input.KeyEventArgs e) => Task.CompletedTask;

    Task IToolGraphicsManager.HandleKeyUpAsyncImpl(System.Windows.Input.KeyEventArgs e)
    {
      if (e.Key == System.Windows.Input.Key.Escape)
        return InitializeGraphicsAsyncInternal();
      if (e.Key == System.Windows.Input.Key.F2)
        return CompleteSketch();
      return Task.CompletedTask;
    }

    Task IToolGraphicsManager.HandleClickAsync(System.Windows.Input.MouseButtonEventArgs e, System.Windows.Point videoPoint, WKSPointZ mapCoord) => Task.CompletedTask;

    async Task IToolGraphicsManager.HandleClickAsyncImpl(System.Windows.Input.MouseButtonEventArgs e, System.Windows.Point videoPoint, WKSPointZ mapCoord)
    {
      if (Graphic == null)
        return;
      // The click's map coordinate is added to the graphic before the shape decides whether to
      // complete.
      await BackgroundTask.Run(() => Graphic.UpdateMapGeometry(mapCoord));
      switch (LayerGeometryType)
      {
        case mitaDorType.mitaDorPoint:
          await CompleteSketch();
          break;
        case mitaDorType.mitaDorPolygon:
        case mitaDorType.mitaDorPolyline:
        case mitaDorType.mitaDorMultipoint:
          // A ClickCount of 1 only redraws, and a count of 2 or more completes. Layer types not
          // listed get the point added but no redraw.
          await (e.ClickCount == 1 ? UpdateSketch(null) : CompleteSketch());
          break;
      }
    }

    /// <summary>
    /// The checks are nested, so if any of them fails the properties stay unchanged and false is
    /// returned.
    /// </summary>
    private Task<bool> StartSketchAsync() => QueuedTask.Run<bool>(() =>
    {
      var mapView = VideoPaneVM.Video.AssociatedMapView?.ToMapView();
      if (mapView != null)
        if (EditingModuleInternal.TemplateManager?.CurrentTemplate is EditingTemplate editingTemplate)
          if (editingTemplate.MapMember is FeatureLayer featureLayer)
            if (editingTemplate.GetSymbol() is CIMSymbolReference cimSymbolReference)
            {
              SymbolXML = cimSymbolReference.ToXml();
              LayerGeometryType = featureLayer.ShapeType;
              SketchGeometryType = EditingModuleInternal.GetSketchType(mapView);
              return true;
            }
      return false;
    });
  }
}
