using System.IO;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Models.Utilities
{
  public static partial class Util
  {
    /// <summary>The documents being imported into the project now (their paths, without case).</summary>
    private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, byte> _importingDocs =
      new System.Collections.Concurrent.ConcurrentDictionary<string, byte>(System.StringComparer.OrdinalIgnoreCase);

    /// <summary>Notes the document's import as started (true) or ended (false).</summary>
    internal static void LogImportingDoc(string path, bool importing)
    {
      if (string.IsNullOrEmpty(path))
        return;
      if (importing)
        _importingDocs[path] = 0;
      else
        _importingDocs.TryRemove(path, out _);
    }

    /// <summary>Whether the document is being imported now (its metadata is then not edited).</summary>
    internal static bool IsImportingDocLog(string path) => !string.IsNullOrEmpty(path) && _importingDocs.ContainsKey(path);

    /// <summary>True for the portal's places and items in the catalog (the portal place, its folders, groups and items).</summary>
    internal static bool IsOnlineItem(ItemBaseVM item) =>
      item is OnlineItemVM || item is OnlineVM || item is OnlineChildItemVM
      || item?.ItemTypeID?.StartsWith("portal") == true || item?.GraphItem?.CacheItem is OnlineItem;

    /// <summary>A start-up project must be a project file of this application that exists.</summary>
    internal static bool IsDefaultProjectValid(string path) =>
      !string.IsNullOrEmpty(path) && File.Exists(path)
      && string.Equals(Path.GetExtension(path), (System.Windows.Application.Current as ProBasedApp)?.ProjectFileExtension ?? ".aprx", System.StringComparison.OrdinalIgnoreCase);

    /// <summary>The point symbol of a symbol's XML; null for none.</summary>
    internal static CIMPointSymbol GetPointSymbol(string symbolXml) =>
      string.IsNullOrWhiteSpace(symbolXml) ? null : ArcGIS.Core.Internal.CIM.XmlUtil.FromXml<CIMPointSymbol>(symbolXml);

    /// <summary>A node can be expanded when its item holds others; an item not known yet gives the default.</summary>
    internal static bool IsGraphItemExpandable(GraphItem graphItem, bool defaultValue) =>
      graphItem?.CacheItem == null ? defaultValue : graphItem.CacheItem.IsContainer;
  }
}
