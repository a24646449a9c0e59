using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A new mosaic layer of a mosaic dataset's data connection.</summary>
  public class MosaicLayerCreationParams : LayerCreationParams
  {
    public MosaicLayerCreationParams(CIMDataConnection dataConnection) : base(dataConnection) { }
  }

  /// <summary>A new catalog layer of a catalog dataset (made on the worker thread, which gives the dataset's data connection).</summary>
  public class CatalogLayerCreationParams : LayerCreationParams
  {
    public CatalogLayerCreationParams(CatalogDataset catalogDataset) : base(MappingModule.Current.GetDataConnectionForDataset(catalogDataset)) { }

    /// <summary>The query the new layer starts with, made active; null for none.</summary>
    public DefinitionQuery DefinitionQuery { get; set; }
  }
}
