using System;
using System.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
  public sealed partial class EditOperation
  {
    /// <summary>Drops the queued edits without running them; the operation can't be executed afterwards.</summary>
    public void Abort()
    {
      _edits.Clear();
      _executed = true;
    }

    /// <summary>Queues the creation of a feature from the template: its default values, with the geometry as the shape.</summary>
    public void Create(EditingTemplate template, Geometry geometry)
    {
      if (template == null)
        throw new ArgumentNullException(nameof(template));
      var attributes = template.Inspector.Where(attribute => !attribute.IsGeometryField && attribute.CurrentValue != null)
        .ToDictionary(attribute => attribute.FieldName, attribute => attribute.CurrentValue);
      var shapeField = (template.MapMember as FeatureLayer)?.GetFeatureClass()?.GetDefinition()?.GetShapeField();
      if (shapeField != null)
        attributes[shapeField] = geometry;
      Create(template.MapMember, attributes);
    }
  }
}
