namespace ArcGIS.Desktop.Framework.Wrappers
{
  /// <summary>A configured command as the ribbon and the menus show it.</summary>
  internal class CommandWrapper
  {
  }
}
