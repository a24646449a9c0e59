using System;
using System.Diagnostics;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>Small helpers the editing code shares.</summary>
  internal static class EditUtil
  {
    /// <summary>
    /// Handles an exception that is caught so that a UI callback goes on: it is written to the
    /// trace listeners and not rethrown.
    /// </summary>
    internal static void BlindCatchHandler(Exception e)
    {
      Trace.TraceWarning("Editing: exception caught and not rethrown: {0}", e);
    }

    /// <summary>Reports a fault the editing code found and goes on (written to the trace listeners).</summary>
    internal static void MessageError(string message)
    {
      Trace.TraceError("Editing: {0}", message);
    }

    /// <summary>Whether editing handles the layer's kind: layers of features (feature, annotation, dimension layers).</summary>
    internal static bool IsLayerTypeSupported(Layer layer) => layer is BasicFeatureLayer;

    /// <summary>Whether the layer comes from a tiled (cached) service, whose features cannot be edited. On the worker thread.</summary>
    internal static bool IsTiledService(Layer layer) => layer.GetDefinition() is CIMTiledServiceLayer;
  }
}
