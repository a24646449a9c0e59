using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// Turns a catalog item or path into its trail: the nodes of the catalog tree from the top place
  /// down to it, as a breadcrumb shows them; and compares paths as the file system does.
  /// </summary>
  internal static class ConvertItemHelper
  {
    /// <summary>The trail of a node found for a path or item.</summary>
    internal sealed class TrailResult
    {
      public TrailResult(IList trail) => Trail = trail;

      public IList Trail { get; }
    }

    /// <summary>True when the two paths name the same place: full paths compared without case, separators or a trailing separator.</summary>
    internal static bool IsPathEqual(this string path, string otherPath)
    {
      if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(otherPath))
        return string.IsNullOrEmpty(path) && string.IsNullOrEmpty(otherPath);
      return string.Equals(Normalize(path), Normalize(otherPath), StringComparison.OrdinalIgnoreCase);
    }

    private static string Normalize(string path)
    {
      string normalized = path.Replace('/', '\\').TrimEnd('\\');
      try
      {
        if (Path.IsPathRooted(normalized) && !normalized.Contains("://"))
          normalized = Path.GetFullPath(normalized).Replace('/', '\\').TrimEnd('\\');
      }
      catch (Exception e) when (e is ArgumentException || e is NotSupportedException || e is PathTooLongException)
      {
      }
      return normalized;
    }

    /// <summary>The nodes from the top place down to the node.</summary>
    internal static IList GetTrail(ItemBaseVM item)
    {
      var trail = new List<ItemBaseVM>();
      for (var node = item; node != null; node = node.Parent as ItemBaseVM)
        trail.Insert(0, node);
      return trail;
    }

    /// <summary>The trail of the node of the path under the root, its parents loaded on the way; null when no node has the path.</summary>
    internal static async Task<IList> CreateTrailAsync(ContentRootVM rootVM, string path)
    {
      var node = rootVM?.FindItem(path);
      if (node == null)
        return null;
      var trail = (List<ItemBaseVM>)GetTrail(node);
      foreach (var parent in trail)
        await parent.EnsureLoaded();
      return trail;
    }

    /// <summary>The trail of the node that shows the item (found by its path) under the root; null when there is none.</summary>
    internal static async Task<TrailResult> ConvertToTrailAsync(Item item, ContentRootVM rootVM)
    {
      var trail = await CreateTrailAsync(rootVM, item?.Path);
      return trail == null ? null : new TrailResult(trail);
    }
  }
}
