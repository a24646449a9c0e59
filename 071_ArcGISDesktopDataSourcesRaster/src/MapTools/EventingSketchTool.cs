using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping.Controls;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The raster sketch tool that several screens share (the fiducial editor, the inspection features, the
  /// second application's radiometric calibration). A caller sets the tool's context (an id that it
  /// recognises again), the sketch type and symbol, and activates it; each finished sketch is published
  /// with that context through SketchCompletedEvent, and the callers act only on their own context.
  /// </summary>
  internal sealed class EventingSketchTool : MapTool
  {
    /// <summary>The tool's id in the configuration (the active tool changed event names it).</summary>
    internal const string ToolID = "esri_datasourcesraster_EventingSketchTool";

    private static SketchGeometryType _sketchType = SketchGeometryType.Rectangle;
    private static CIMSymbolReference _sketchSymbol;
    private static string _previousToolID;

    public EventingSketchTool()
    {
      IsSketchTool = true;
      SketchOutputMode = SketchOutputMode.Map;
    }

    /// <summary>The context the last caller set; the published sketches carry it.</summary>
    internal static string ToolContextID { get; private set; }

    /// <summary>The layer the context's sketch is made over (may be null).</summary>
    internal static Layer ContextLayer { get; private set; }

    /// <summary>A geometry (as XML) the context's sketch starts from (may be null).</summary>
    internal static string SketchGeometryXml { get; private set; }

    /// <summary>The map control view the context sketches in; null for the active map view.</summary>
    internal static MapControlView View { get; private set; }

    /// <summary>True while this tool is the current tool.</summary>
    internal static bool IsActive => FrameworkApplication.CurrentTool == ToolID;

    internal static void SetContext(string toolContextID, Layer layer, string sketchGeometryXml, MapControlView view = null)
    {
      ToolContextID = toolContextID;
      ContextLayer = layer;
      SketchGeometryXml = sketchGeometryXml;
      View = view;
    }

    internal static void SetSketchType(SketchGeometryType sketchType, CIMSymbolReference sketchSymbol)
    {
      _sketchType = sketchType;
      _sketchSymbol = sketchSymbol;
    }

    /// <summary>Makes the tool current (again), with the context and sketch type set last; the tool that was
    /// current before is kept and made current again when this one is deactivated.</summary>
    internal static Task ReactivateAsync()
    {
      string currentToolID = FrameworkApplication.CurrentTool;
      if (currentToolID != ToolID)
        _previousToolID = currentToolID;
      return FrameworkApplication.SetCurrentToolAsync(ToolID);
    }

    /// <summary>Gives the tool that was current before back its place, if this tool is current.</summary>
    internal static Task DeactivateAsync()
    {
      if (!IsActive)
        return Task.CompletedTask;
      return FrameworkApplication.SetCurrentToolAsync(_previousToolID);
    }

    /// <summary>Deactivates the tool whatever context holds it, and drops the context; a failure is only traced.</summary>
    internal static async Task TryForcedDeactivateAsync()
    {
      try
      {
        await DeactivateAsync();
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine($"EventingSketchTool.TryForcedDeactivateAsync: {ex.Message}");
      }
      SetContext(null, null, null);
    }

    internal static CIMSymbolReference GetPolygonSymbol(CIMColor color)
    {
      return SymbolFactory.Instance.ConstructPolygonSymbol(color, SimpleFillStyle.Solid,
        SymbolFactory.Instance.ConstructStroke(color, 1.5)).MakeSymbolReference();
    }

    /// <summary>The symbol that flashes a polygon: a translucent cyan fill with a cyan outline.</summary>
    internal static CIMSymbolReference GetPolygonHighlightSymbol()
    {
      return SymbolFactory.Instance.ConstructPolygonSymbol(ColorFactory.Instance.CreateRGBColor(0, 255, 255, 40), SimpleFillStyle.Solid,
        SymbolFactory.Instance.ConstructStroke(ColorFactory.Instance.CreateRGBColor(0, 255, 255), 2)).MakeSymbolReference();
    }

    internal static CIMSymbolReference GetDefaultEditLineSymbol(CIMColor color)
    {
      return SymbolFactory.Instance.ConstructLineSymbol(color, 2).MakeSymbolReference();
    }

    protected override Task OnToolActivateAsync(bool hasMapViewChanged)
    {
      SketchType = _sketchType;
      return base.OnToolActivateAsync(hasMapViewChanged);
    }

    protected override Task<bool> OnSketchCompleteAsync(Geometry geometry)
    {
      SketchCompletedEvent.Publish(new EventingSketchToolEventArgs(ToolContextID, geometry, _sketchSymbol));
      return Task.FromResult(true);
    }
  }

  /// <summary>A finished sketch of the eventing sketch tool, with the context it was made in.</summary>
  internal sealed class EventingSketchToolEventArgs : EventArgs
  {
    internal EventingSketchToolEventArgs(string toolContextID, Geometry finishedSketch, CIMSymbolReference sketchSymbol)
    {
      ToolContextID = toolContextID;
      FinishedSketch = finishedSketch;
      SketchSymbol = sketchSymbol;
    }

    internal string ToolContextID { get; }

    internal Geometry FinishedSketch { get; }

    internal CIMSymbolReference SketchSymbol { get; }
  }

  /// <summary>Published for each sketch that the eventing sketch tool finishes.</summary>
  internal sealed class SketchCompletedEvent : CompositePresentationEvent<EventingSketchToolEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<EventingSketchToolEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<SketchCompletedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<SketchCompletedEvent>().Unregister(token);
    }

    internal static void Publish(EventingSketchToolEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<SketchCompletedEvent>().Broadcast(args);
    }
  }
}
