using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
  public sealed partial class EditOperation
  {
    /// <summary>
    /// Queues the creation of one row in the map member's table (a feature, in a feature layer's
    /// class), given its values by field name; the shape field takes the geometry.
    /// </summary>
    public void Create(MapMember mapMember, Dictionary<string, object> attributes)
    {
      if (mapMember == null)
        throw new ArgumentNullException(nameof(mapMember));
      var values = attributes?.ToDictionary(value => value.Key, value => value.Value) ?? new Dictionary<string, object>();
      _edits.Add(new QueuedEdit(() =>
      {
        using (var table = Inspector.GetTable(mapMember))
        using (var buffer = table.CreateRowBuffer())
        {
          foreach (var value in values)
            buffer[value.Key] = value.Value;
          using (table.CreateRow(buffer)) { }
        }
        return Tuple.Create(true, (string)null);
      }, new List<MapMember> { mapMember }, new List<Tuple<MapMember, long>>(), new List<Dataset>(), null));
    }
  }
}
