using ArcGIS.Core.Data;
using ArcGIS.Core.Data.UtilityNetwork;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom
{
  /// <summary>
  /// Represents the result of combining two or more map map features in a utility network.
  /// </summary>
  public class CombineResult
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal CombineResult(TelecomElement combinedElement, IReadOnlyList<Guid> deletedGlobalIDs)
    {
      // The combined element's own ID may also appear in DeletedGlobalIDs, so callers must not
      // treat every listed ID as gone.
      CombinedElement = combinedElement;
      DeletedGlobalIDs = deletedGlobalIDs;
    }

    /// <summary>
    /// The combined <see cref="TelecomElement"/> after the combine operation completes.
    /// </summary>
    public TelecomElement CombinedElement { get; }
    /// <summary>
    /// The unique identifiers of the features that were no longer are present in the combined telecom line.  The global ID value
    /// of <see cref="CombinedElement"/> may appear in this list.
    /// </summary>
    public IReadOnlyList<Guid> DeletedGlobalIDs { get; }
  }
}
