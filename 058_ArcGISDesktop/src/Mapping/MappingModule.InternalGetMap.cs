namespace ArcGIS.Desktop.Mapping
{
  internal sealed partial class MappingModule
  {
    /// <summary>The map of the path in the current project (opened when it is not yet).</summary>
    internal Map InternalGetMap(string mapPath) => GetMap(mapPath);
  }
}
