using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// What the catalog shows of an item beside its record: its state when expanded, its details
  /// (size and time modified), its place in sorted lists and in searches, its owner and links.
  /// The kinds of items that know more (portal items, styles) override these.
  /// </summary>
  public partial class Item
  {
    private bool _hasDetails;

    /// <summary>Why the item is marked invalid.</summary>
    public ItemIsInvalidReasonEnum IsInvalidReason { get; set; }

    /// <summary>The menu the item shows inside a project container (else its own menu).</summary>
    protected internal virtual string ContextMenuID_ProjectItem { get; set; }

    /// <summary>The container that holds the item in the project, if any.</summary>
    internal IProjectItemContainer Container { get; set; }

    /// <summary>The portal item the item was made from, for an item linked to one.</summary>
    internal string SourceUri { get; set; }

    /// <summary>The order the item's children are listed in.</summary>
    internal ProjectItemSortOrder SortOrder { get; set; } = ProjectItemSortOrder.DisplayNameAscending;

    /// <summary>Where the next page of a search of the item starts; 0 when there is none.</summary>
    internal int NextStart { get; set; }

    /// <summary>Items of a higher group order are listed first.</summary>
    protected internal virtual int GroupSortOrder
    {
      get => _groupSortOrder ?? (IsContainer ? 1 : 0);
      set => _groupSortOrder = value;
    }
    private int? _groupSortOrder;

    /// <summary>The category and key of a style item.</summary>
    public virtual string Category => null;
    public virtual string Key => null;

    /// <summary>The item's owner, where the kind of item has one (else the owner of its parent is shown).</summary>
    internal virtual string Owner => null;
    internal virtual bool SupportsOwner => false;

    public string DataLastModifiedTime => _itemInfoValue.lastModifiedTime;

    protected internal bool HasChildren => GetChildren().Length > 0;

    /// <summary>The constraints on the item's use ("delete" among them keeps it from being deleted).</summary>
    public string AccessConstraints => _itemInfoValue.accessConstraints;

    /// <summary>A search of the catalog may look into the item.</summary>
    protected virtual bool IsSearchable => true;

    internal virtual bool GetIsSearchable() => IsSearchable;

    /// <summary>The item opens a view of its own (a map, a layout ...).</summary>
    protected internal virtual bool CanOpenView() => false;

    /// <summary>The portal categories of the item; none for an item that is not on a portal.</summary>
    internal virtual CoreModule.OnlineCategories GetCategories() => null;

    /// <summary>A container on disk is marked invalid when its folder or file is gone; true when it is still there.</summary>
    internal virtual Task<bool> OnExpanded()
    {
      string path = PhysicalPath;
      if (IsContainer && !string.IsNullOrEmpty(path) && System.IO.Path.IsPathRooted(path))
        IsInvalid = !Directory.Exists(path) && !File.Exists(path);
      return Task.FromResult(!IsInvalid);
    }

    /// <summary>
    /// Reads the size and time modified of the item on disk once; a geodatabase's folder is
    /// summed only when geodatabase work is allowed.
    /// </summary>
    internal virtual Task GetDetailsAsync(bool allowGdbOperations)
    {
      string path = PhysicalPath;
      if (string.IsNullOrEmpty(path) || !System.IO.Path.IsPathRooted(path))
        return Task.CompletedTask;
      return Task.Run(() =>
      {
        if (File.Exists(path))
        {
          var file = new FileInfo(path);
          FileSize = file.Length;
          _itemInfoValue.lastModifiedTime = file.LastWriteTime.ToString("o");
        }
        else if (Directory.Exists(path))
        {
          var folder = new DirectoryInfo(path);
          _itemInfoValue.lastModifiedTime = folder.LastWriteTime.ToString("o");
          if (allowGdbOperations && path.EndsWith(".gdb", StringComparison.OrdinalIgnoreCase))
            FileSize = folder.EnumerateFiles("*", SearchOption.AllDirectories).Sum(f => f.Length);
        }
        _hasDetails = true;
      });
    }
  }
}
