/*
 * Describes a table-of-contents category by an ID and a read-only list of its map members, typed
 * as object.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Core
{
  public interface IOrthoMappingTOCViewCategory
  {
    string ID { get; }

    IReadOnlyList<object> MapMembers { get; }
  }
}
