using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping;

/// <summary>
/// Base of the bookmark and bookmark folder items of the bookmarks pane. The folder interfaces
/// name it; its members come with the pane's view models that use them.
/// </summary>
internal partial class BookmarkViewModel : PropertyChangedBase
{
}
