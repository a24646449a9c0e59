/*
 * Enumerates six bookmark UI element input events, with implicit values 0 through 5.
 */
namespace ArcGIS.Desktop.Mapping
{
    internal enum BookmarkUIElementEvent
    {
      PreviewMouseLeftButtonDown,
      PreviewMouseLeftButtonUp,
      PreviewDragOver,
      KeyDown,
      GotFocus,
      ContextMenuOpening
    }
}
