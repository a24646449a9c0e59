namespace ArcGIS.Desktop.Internal.Framework.Ribbon
{
  /// <summary>The ribbon's menus.</summary>
  internal sealed class RibbonMenuHelper
  {
  }
}
