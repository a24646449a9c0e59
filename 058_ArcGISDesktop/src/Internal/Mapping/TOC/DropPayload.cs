using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  /// <summary>What is dropped on a contents node: map members dragged in the contents.</summary>
  public class DropPayload
  {
    public DropPayload(IEnumerable<MapMember> mapMembers)
    {
      MapMembers = mapMembers?.ToList() ?? new List<MapMember>();
    }

    /// <summary>The members dropped.</summary>
    public IReadOnlyList<MapMember> MapMembers { get; }

    /// <summary>Whether only layers are dropped.</summary>
    public bool ContainsOnlyLayers => MapMembers.Count > 0 && MapMembers.All(member => member is Layer);

    /// <summary>Whether only standalone tables are dropped.</summary>
    public bool ContainsOnlyStandaloneTables => MapMembers.Count > 0 && MapMembers.All(member => member is StandaloneTable);
  }

  /// <summary>Files dropped on a contents node from the file system, to be added as data.</summary>
  public class FileSystemDropPayload : DropPayload
  {
    public FileSystemDropPayload(IEnumerable<string> paths)
      : base(null)
    {
      Paths = paths?.ToList() ?? new List<string>();
    }

    /// <summary>The paths of the files dropped.</summary>
    public IReadOnlyList<string> Paths { get; }
  }
}
