namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Class used to hold commands
  /// </summary>
  internal class Commands
  {
  }
}
