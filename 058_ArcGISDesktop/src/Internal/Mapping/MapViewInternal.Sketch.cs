/*
 * Passes the viewer's sketch callbacks to the base handlers first, then publishes each one as a
 * map sketch event that carries this view. For a completed sketch, the geometry XML becomes a
 * geometry object and the property set becomes a dictionary keyed by name.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>The map view's sketch callbacks: announced as the view's and as the map view's sketch events.</summary>
  public partial class MapViewInternal
  {
    public override void OnSketchComplete(int sketchId, SketchGeometryType geoType, string geometry, INativePropertySet properties)
    {
      base.OnSketchComplete(sketchId, geoType, geometry, properties);
      // A null or empty geometry string gives a null geometry without being parsed.
      var geometryObject = string.IsNullOrEmpty(geometry) ? null : ArcGIS.Core.Internal.Interop.FromXml(geometry);
      MapSketchComplete.Publish(new MapSketchFinishedEventArgs(this, sketchId, geometryObject, AttributesOf(properties)));
    }

    public override void OnSketchCancelled(int sketchId)
    {
      base.OnSketchCancelled(sketchId);
      MapSketchCancelled.Publish(new MapSketchCancelledEventArgs(this, sketchId));
    }

    public override void OnEditSketchOperationStackChanged(SketchOperationType operationType, SketchOperationStackChangeType changeType)
    {
      base.OnEditSketchOperationStackChanged(operationType, changeType);
      MapSketchUpdated.Publish(new MapSketchUpdatedEventArgs(this, operationType, changeType));
    }

    /// <summary>The entries of the sketch's property set by name (null when it has none).</summary>
    private static IReadOnlyDictionary<string, object> AttributesOf(INativePropertySet properties)
    {
      // A null property set counts as zero entries, so the result is null, not an empty
      // dictionary.
      int count = properties?.Count() ?? 0;
      if (count <= 0)
        return null;
      var attributes = new Dictionary<string, object>();
      for (int i = 0; i < count; i++)
      {
        properties.GetKeyValue(i, out string key, out object value);
        // Assigning by indexer means a repeated key keeps its last value instead of throwing.
        attributes[key] = value;
      }
      return attributes;
    }
  }
}
