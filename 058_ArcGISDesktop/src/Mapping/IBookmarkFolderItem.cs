/*
 * Describes a bookmark tree entry that may be a map or folder, with selection, folder, name and
 * automation id.
 */
namespace ArcGIS.Desktop.Mapping
{
    internal interface IBookmarkFolderItem
    {
        bool IsMap { get; }

        bool IsFolder { get; }

        bool IsSelected { get; }

        IBookmarkFolder Folder { get; }
        string Name { get; }

        string AutomationId { get; }
    }
}
