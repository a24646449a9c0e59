using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection
{
  internal sealed partial class BAServicesManager
  {
    /// <summary>
    /// The data source that a stored data source string names, as the given kind of source; only
    /// the kind where the data source service can't read the string.
    /// </summary>
    public DataSourceInfo CreateDataSourceInfo(string dataSource, CalcSource sourceType)
    {
      IDataSourceService service = DataSourceService;
      DataSourceInfo info = service != null ? service.DeserializeDataSource(dataSource, sourceType == CalcSource.Local) : new DataSourceInfo();
      info.source = sourceType;
      return info;
    }

    /// <summary>
    /// The colour-coded layer's properties as the engine reads them for the layer (in the active
    /// map of the project); not valid where there is no colour-coded layer service.
    /// </summary>
    public CCLProperties ReadCCLProperties(CIMBasicFeatureLayer layer)
    {
      IColorCodedLayerService service = ColorCodedLayerService;
      if (service == null || layer == null)
        return new CCLProperties();
      int projectId = Project.Current.GetID();
      DataSourceInfo info = service.GetColorCodedLayerDataSourceInfo(projectId, layer.URI);
      IColorCodedLayerInterop ccl = service.OpenColorCodedLayer(ref info, projectId, MapView.Active?.Map?.URI, layer.URI, false);
      return ccl?.GetColorCodedLayerProperties() ?? new CCLProperties();
    }
  }
}
