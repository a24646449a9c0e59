using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The bookmark folders (the group names of the bookmarks) of a map.</summary>
  internal partial class BookmarksManager
  {
    /// <summary>Whether a bookmark of the map is listed in a folder of the name.</summary>
    internal static bool FindBookmarkFolderName(string folderName, string mapPath)
    {
      var definitions = MappingModule.Current?.FindMap(mapPath)?.GetDefinition()?.Bookmarks;
      return definitions != null && definitions.Any(b => b != null && !string.IsNullOrEmpty(b.GroupName) && b.GroupName == folderName);
    }

    /// <summary>
    /// Moves the bookmarks (all of one map) into the folder of the name, at the target index (-1: where they are),
    /// as one edit of the engine. The two flags of the callers have no place in the engine's edit.
    /// </summary>
    internal static async Task<int> BatchedRegroupBookmarksAsync(Bookmark[] bookmarks, int targetIndex, double oldScrollOffset, double newScrollOffset,
      string newGroupName, bool flag1, bool flag2, Progressor progressor)
    {
      if (bookmarks == null || bookmarks.Length == 0)
        return -1;
      var mapPath = bookmarks[0].MapURI;
      var definitions = MappingModule.Current?.FindMap(mapPath)?.GetDefinition()?.Bookmarks ?? Array.Empty<ArcGIS.Core.CIM.CIMBookmark>();
      var indices = bookmarks.Select(b => Array.IndexOf(definitions, b.GetDefinition()))
        .Select((index, i) => index >= 0 ? index : Array.FindIndex(definitions, d => d?.Name == bookmarks[i].Name))
        .Where(index => index >= 0).ToArray();
      return await BatchedRegroupBookmarksNativeAsync(mapPath, indices, targetIndex, oldScrollOffset, newScrollOffset, newGroupName, progressor);
    }
  }
}
