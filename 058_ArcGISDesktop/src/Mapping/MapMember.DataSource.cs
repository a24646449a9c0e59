using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  public abstract partial class MapMember
  {
    /// <summary>Renames the member in the engine, which reports the new name back (on the worker thread).</summary>
    public void SetName(string name)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      MappingModule.Current.MapAuthoringService.UpdateMapMember(ProjectID, Map?.URI, new[] { URI }, LayerProperty.Name, new object[] { name });
    }

    /// <summary>Points the member at the dataset: the engine repairs its data connection (on the worker thread).</summary>
    public void ReplaceDataSource(Dataset dataset)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      CIMDataConnection connection = MappingModule.Current.GetDataConnectionForDataset(dataset);
      MappingModule.Current.MapAuthoringService.RepairMap(ProjectID, Map?.URI, URI, connection.ToXml(), true, null);
    }
  }
}
