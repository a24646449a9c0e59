using System;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping;

/// <summary>
/// The members of the bookmarks pane's items that the folder view model overrides and reads: the
/// name and its edit (rename) state, the map and pane the item belongs to, and its bookmark.
/// </summary>
internal partial class BookmarkViewModel : IBookmarkFolderItem, IDisposable
{
  protected string _name;
  protected string _originalName;
  protected bool _isExpanded;
  protected bool _isInEditMode;
  protected bool _renaming;
  protected BookmarkViewModelState _state = BookmarkViewModelState.Normal;
  private bool _isSelected;

  internal BookmarkViewModel(MapBookmarksViewModel mapBookmarks, BookmarksDockPaneViewModel bookmarksDockPane)
  {
    MapBookmarks = mapBookmarks;
    BookmarksDockPane = bookmarksDockPane;
  }

  /// <summary>The map whose bookmarks the item lists.</summary>
  internal MapBookmarksViewModel MapBookmarks { get; }

  internal BookmarksDockPaneViewModel BookmarksDockPane { get; }

  /// <summary>The bookmark of the item (none for maps and folders).</summary>
  public Bookmark Bookmark { get; set; }

  /// <summary>The map or folder the item is listed under.</summary>
  public IBookmarkFolder Folder { get; set; }

  public virtual bool IsMap => false;

  public virtual bool IsFolder => false;

  public bool IsSelected
  {
    get => _isSelected;
    set => SetProperty(ref _isSelected, value, () => IsSelected);
  }

  public bool IsExpanded
  {
    get => _isExpanded;
    set => SetProperty(ref _isExpanded, value, () => IsExpanded);
  }

  public string AutomationId => Name;

  public BookmarkViewModelState State
  {
    get => _state;
    set => SetProperty(ref _state, value, () => State);
  }

  public virtual string Name
  {
    get => _name;
    set => SetProperty(ref _name, value, () => Name);
  }

  public virtual bool IsInEditMode
  {
    get => _isInEditMode;
    set => SetProperty(ref _isInEditMode, value, () => IsInEditMode);
  }

  /// <summary>The name of the folder the item is listed in (none when it sits under its map).</summary>
  public virtual string FolderName
  {
    get => Folder is BookmarkViewModel { IsFolder: true } folder ? folder.Name : null;
    set { }
  }

  public virtual void Rename() { }

  public virtual bool CanRename() => !string.IsNullOrWhiteSpace(_name);

  public virtual void CancelRename() => Name = _originalName;

  /// <summary>The error of the property, for the pane's validation (none).</summary>
  public virtual string this[string propertyName] => null;

  public virtual void Dispose() { }
}
