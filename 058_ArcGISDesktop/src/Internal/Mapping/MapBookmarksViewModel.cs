using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.Mapping;

/// <summary>A map of the bookmarks pane: its path and the bookmarks and folders listed under it.</summary>
internal class MapBookmarksViewModel : BookmarkViewModel, IBookmarkFolder
{
  private ObservableCollection<BookmarkViewModel> _children = new();

  internal MapBookmarksViewModel(string mapPath, string mapName, BookmarksDockPaneViewModel bookmarksDockPane)
    : base(null, bookmarksDockPane)
  {
    MapPath = mapPath;
    _name = _originalName = mapName;
  }

  public override bool IsMap => true;

  /// <summary>The URI of the map.</summary>
  public string MapPath { get; }

  public ObservableCollection<BookmarkViewModel> Children
  {
    get => _children;
    set => SetProperty(ref _children, value, () => Children);
  }

  /// <summary>A map is no folder of another list: it has no folder manager.</summary>
  public BookmarkFolderManager FolderManager => null;
}
