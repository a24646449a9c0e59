using System;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Editing.TopologyPane
{
  /// <summary>The parcel fabric edits that the topology pane's parcel commands queue on an edit operation.</summary>
  internal static class ParcelEditOperationExtensions
  {
    /// <summary>
    /// Queues the build of the parcels of the parcel fabric that the layer draws. Building (parcels made
    /// from their lines and points, ServiceContracts.IParcelBuild) is the native engine's, which is not
    /// here: the queued edit fails with a message, so the operation reports a failure.
    /// </summary>
    internal static void BuildParcels(this EditOperation operation, Layer layer)
    {
      operation.AddCallback(() => Tuple.Create(false, $"The parcels of {layer.Name} can't be built: the engine's parcel build is not here."),
        new[] { layer }, null);
    }
  }
}
