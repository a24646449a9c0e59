using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>A parcel fabric record: the features edited under it carry its global id.</summary>
  internal class ParcelRecord
  {
    internal ParcelRecord(Guid guid) => Guid = guid;

    internal Guid Guid { get; }
  }

  /// <summary>
  /// The parcel fabric's record heads-up display: the parcel layer whose records it shows, the record
  /// that is active, and the selection of a record's features.
  /// </summary>
  internal class ParcelRecordHUD
  {
    internal ParcelRecordHUD(ParcelLayer parcelLayer) => ParcelLayer = parcelLayer;

    internal ParcelLayer ParcelLayer { get; }

    /// <summary>The record that parcel edits go into; null while none is active.</summary>
    internal ParcelRecord ActiveParcelRecord { get; set; }

    /// <summary>
    /// Selects in the parcel layer's feature layers the features that the record created (or, when
    /// <paramref name="retired"/>, retired), in place of their selection.
    /// </summary>
    internal Task SelectFeaturesInRecord(Guid recordGuid, bool retired) => QueuedTask.Run(() =>
    {
      string field = retired ? "RetiredByRecord" : "CreatedByRecord";
      foreach (var layer in ParcelLayer.GetLayersAsFlattenedList().OfType<FeatureLayer>())
      {
        var ids = new List<long>();
        using (var table = layer.GetTable())
        {
          if (table == null || table.GetDefinition().FindField(field) < 0)
            continue;
          using (var cursor = table.Search(null, false))
            while (cursor.MoveNext())
              using (var row = cursor.Current)
                if (Guid.TryParse(Convert.ToString(row[field]), out var guid) && guid == recordGuid)
                  ids.Add(row.GetObjectID());
        }
        layer.ClearSelection();
        if (ids.Count > 0)
          layer.Select(new QueryFilter { ObjectIDs = ids }, SelectionCombinationMethod.Add);
      }
    });
  }
}
