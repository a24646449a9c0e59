using System;
using System.Collections.Concurrent;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class StyleProjectItem
  {
    /// <summary>A style the user made or added (personal, user, mobile or web), not one of the system's core styles.</summary>
    public bool IsCustomStyle => StyleType != StyleType.Core && StyleType != StyleType.Invalid;

    /// <summary>A mobile style (.stylx made for mobile maps).</summary>
    public bool IsMobileStyle => StyleType == StyleType.Mobile;

    /// <summary>The count of content searches running on each style path (StyleContentViewModel's Loading).</summary>
    private static readonly ConcurrentDictionary<string, int> _contentLoading = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>Counts a content search of the style of the path as started (loading) or ended.</summary>
    internal static void SetContentLoading(string stylePath, bool loading)
    {
      if (stylePath == null)
        return;
      _contentLoading.AddOrUpdate(stylePath, loading ? 1 : 0, (_, count) => Math.Max(0, count + (loading ? 1 : -1)));
    }

    /// <summary>Whether a search of the style's content is still running.</summary>
    public bool IsContentLoading() => Path != null && _contentLoading.TryGetValue(Path, out int count) && count > 0;
  }
}
