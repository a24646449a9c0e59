using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Templates;

namespace ArcGIS.Desktop.DefenseMapping.Internal.Utilities
{
  internal static class GeometryUtilities
  {
    /// <summary>The WGS84 UTM zone of the point (null when the point has no place on the globe). Call on the worker thread.</summary>
    internal static SpatialReference GetUTMSR(MapPoint point)
    {
      if (point == null || point.IsEmpty)
        return null;
      try
      {
        var geographic = point.SpatialReference?.IsGeographic == true ? point : GeometryEngine.Instance.Project(point, SpatialReferences.WGS84) as MapPoint;
        return geographic == null ? null : SpatialReferenceBuilder.CreateWgs84UtmFromLocation(geographic.X, geographic.Y);
      }
      catch (System.ArgumentException)
      {
        return null;
      }
    }

    /// <summary>Creates a row of the template's layer with the attributes (by field name) in one undoable operation of the name.</summary>
    internal static Task<bool> PopulateAttribute(EditingTemplate template, Dictionary<string, object> attributes, string operationName)
    {
      if (template?.MapMember == null)
        return Task.FromResult(false);
      var op = new EditOperation { Name = operationName };
      op.Create(template.MapMember, attributes);
      return op.ExecuteAsync();
    }
  }
}
