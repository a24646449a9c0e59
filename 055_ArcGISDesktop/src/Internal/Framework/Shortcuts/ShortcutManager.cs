namespace ArcGIS.Desktop.Internal.Framework.Shortcuts
{
  /// <summary>The application's keyboard shortcuts.</summary>
  internal sealed class ShortcutManager
  {
  }
}
