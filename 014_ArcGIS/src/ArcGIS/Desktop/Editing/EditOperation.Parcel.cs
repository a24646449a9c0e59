// Stand-in (the native engine's parcel record edit): the queued edit fails with a message; see README.
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
  public sealed partial class EditOperation
  {
    /// <summary>
    /// Queues the adding of the selected features (layer and object ids) to the parcel layer's active record,
    /// taken into the source's feature type (with the subtype value, when given), the source features' attributes
    /// overridden when asked. The adding itself (ServiceContracts.IParcelAddToActiveRecord) is the native
    /// engine's, which is not here: the queued edit fails with a message, so the operation reports a failure.
    /// </summary>
    internal void AddToActiveParcelRecord(ParcelLayer parcelLayer, IEnumerable<Tuple<Layer, IEnumerable<long>>> layerToSelection,
      Layer sourceMapMember, bool isSelectionSet, bool overrideAttributes, object subtypeValue)
    {
      if (parcelLayer == null)
        throw new ArgumentNullException(nameof(parcelLayer));
      var members = new List<MapMember> { parcelLayer };
      members.AddRange(layerToSelection?.Select(sel => sel.Item1) ?? Enumerable.Empty<Layer>());
      AddCallback(() => Tuple.Create(false, $"The features can't be added to the active record of {parcelLayer.Name}: the engine's parcel record edit is not here."),
        members, null);
    }
  }
}
