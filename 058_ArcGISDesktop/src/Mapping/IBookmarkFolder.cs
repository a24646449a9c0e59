/*
 * Extends a bookmark folder item with observable child bookmark view models and a folder manager.
 */
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Mapping
{
    internal interface IBookmarkFolder : IBookmarkFolderItem
    {
        ObservableCollection<BookmarkViewModel> Children { get; }

        BookmarkFolderManager FolderManager { get; }
    }
}
