using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class Map
  {
    /// <summary>Renames the map in the engine, which reports the new name back (on the worker thread).</summary>
    public void SetName(string name)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      MappingModule.Current.MapAuthoringService.UpdateMapProperty(Project.Current.GetID(), URI, MapProperty.Name, new object[] { name });
    }
  }
}
