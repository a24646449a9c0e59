using System.Collections.Generic;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing.Events
{
  public sealed partial class EditCompletedEventArgs
  {
    /// <summary>The map members whose every row is to be read anew (the knowledge graph module scans them for link charts); none unless the edit sets them.</summary>
    public IReadOnlyList<MapMember> InvalidateAllMembers { get; init; } = new List<MapMember>();
  }
}
