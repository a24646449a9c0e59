namespace ArcGIS.Desktop.Internal.Framework.Ribbon
{
  /// <summary>The ribbon's menus.</summary>
  internal sealed class RibbonMenuHelper
  {
  }

  /// <summary>A command on the quick access toolbar.</summary>
  internal sealed class QuickAccessItem
  {
  }
}
