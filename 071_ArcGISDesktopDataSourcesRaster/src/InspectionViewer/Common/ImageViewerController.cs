using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Common
{
  /// <summary>
  /// Drives the map control of an image viewer: the control is handed to it by the viewer's map,
  /// its view's drawing and first extent are passed to the overridable handlers, and symbols are
  /// drawn at a point as elements of the viewer's own graphics layer.
  /// </summary>
  internal class ImageViewerController
  {
    protected MapControl _mapControl;
    private bool _firstExtentSeen;

    /// <summary>The map control the viewer shows.</summary>
    internal MapControl MapControl => _mapControl;

    /// <summary>The view of the map control.</summary>
    internal MapControlView ImageView => _mapControl?.GetMapControlView();

    /// <summary>The map the view shows.</summary>
    internal Map Map => ImageView?.Map;

    /// <summary>The name of the graphics layer that holds the viewer's overlays.</summary>
    internal string GraphicsLayerName { get; set; } = "ImageViewerOverlays";

    /// <summary>Takes the viewer's map control: listens to its view and lets the controller customize it.</summary>
    internal Task SetMapControlAsync(MapControl control)
    {
      if (ImageView is MapControlView old)
      {
        old.ViewerDrawingCompleted -= View_ViewerDrawingCompleted;
        old.ViewerExtentChanged -= View_ViewerExtentChanged;
      }
      _mapControl = control;
      _firstExtentSeen = false;
      if (ImageView is MapControlView view)
      {
        view.ViewerDrawingCompleted += View_ViewerDrawingCompleted;
        view.ViewerExtentChanged += View_ViewerExtentChanged;
      }
      return control == null ? Task.CompletedTask : CustomizeInspectionMapControlAsync(control);
    }

    private void View_ViewerDrawingCompleted(object sender, EventArgs e) => OnMapControlViewerDrawingCompleted(e);

    private void View_ViewerExtentChanged(object sender, EventArgs e)
    {
      if (_firstExtentSeen)
        return;
      _firstExtentSeen = true;
      OnFirstViewerExtentChanged();
    }

    /// <summary>Removes the overlays: the elements of the viewer's graphics layer.</summary>
    internal virtual Task ClearOverlaysAsync()
    {
      return QueuedTask.Run(() =>
      {
        FindGraphicsLayer()?.RemoveElements();
      });
    }

    /// <summary>Called when the view finished a drawing.</summary>
    internal virtual void OnMapControlViewerDrawingCompleted(EventArgs e)
    {
    }

    /// <summary>Called once the control is handed over, to set up its view.</summary>
    internal virtual Task CustomizeInspectionMapControlAsync(MapControl control) => Task.CompletedTask;

    /// <summary>Called when the view shows its first extent.</summary>
    protected virtual void OnFirstViewerExtentChanged()
    {
    }

    internal virtual void LogError(string msg, string className, string functionName, bool logToProject = false)
    {
      System.Diagnostics.Trace.TraceError($"{className}.{functionName}: {msg}");
    }

    internal void LogError(Exception exception, string functionName, string className)
    {
      LogError(exception?.Message, className, functionName);
    }

    /// <summary>
    /// Draws each symbol at the point, in order, as an element of the viewer's graphics layer (made
    /// when the map has none); none when the view shows no map.
    /// </summary>
    internal Task<IReadOnlyList<Element>> OverlaySymbolsAtPointAsync(MapPoint point, IReadOnlyList<CIMSymbolReference> symbols)
    {
      return QueuedTask.Run<IReadOnlyList<Element>>(() =>
      {
        var elements = new List<Element>();
        var layer = FindGraphicsLayer();
        if (layer == null && Map != null)
        {
          string uri = MappingModule.Current.MapAuthoringService.CreateGraphicsLayer(Project.Current.GetID(), Map.URI, GraphicsLayerName);
          layer = string.IsNullOrEmpty(uri) ? null : Map.FindLayer(uri, true) as GraphicsLayer;
        }
        if (layer == null || point == null)
          return elements;
        foreach (var symbol in symbols ?? Array.Empty<CIMSymbolReference>())
        {
          var element = layer.AddElement(new CIMPointGraphic { Location = point, Symbol = symbol }, "", false);
          if (element != null)
            elements.Add(element);
        }
        return elements;
      });
    }

    private GraphicsLayer FindGraphicsLayer() =>
      Map?.GetLayersAsFlattenedList().OfType<GraphicsLayer>().FirstOrDefault(x => x.Name == GraphicsLayerName);
  }
}
