using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.DataSourcesRaster.RasterProcessing;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
  /// <summary>
  /// Proxy for one editing session of the engine's raster function editor
  /// (<see cref="IRasterFunctionEditor"/>): it opens functions and inputs, wires inputs into
  /// functions by id and answers what the inputs know. The functions' definitions come from the
  /// system functions' registry it is made with. Calls go to the engine, so they run on the
  /// QueuedTask thread.
  /// </summary>
  internal class RFxEditorProxy : IRasterInfoHelper
  {
    private readonly IRasterFunctionEditor _nativeEditor;
    private RasterFunctionsRegistry _registry;

    internal RFxEditorProxy(IRasterFunctionEditor nativeEditor, RasterFunctionsRegistry registry)
    {
      _nativeEditor = nativeEditor;
      _registry = registry;
    }

    /// <summary>
    /// Starts an editing session. Without a registry the system functions' registry is read when a
    /// definition is first asked for.
    /// </summary>
    internal static RFxEditorProxy Create(RasterFunctionsRegistry registry)
    {
      var nativeEditor = DataSourcesRasterModule.RasterFunctionEditorService.CreateEditor(null);
      return new RFxEditorProxy(nativeEditor, registry);
    }

    private static int RepositoryID => Project.Current.GetID();

    #region Functions

    /// <summary>The definition of the function of that URI; null when the registry has none.</summary>
    internal RFxDefinition GetRasterFunctionDefinition(string uri)
    {
      if (_registry == null)
        _registry = RasterFunctionsManager.GetRasterFunctionsRegistry();
      return _registry?.GetDefinition(uri);
    }

    /// <summary>A new function of that URI, in a container of this session.</summary>
    internal RFxContainerProxy OpenNewFunction(string uri, bool isWkRFT)
    {
      var container = _nativeEditor.OpenNewFunction(uri, isWkRFT);
      return container == null ? null : RFxContainerProxy.Create(this, container, uri);
    }

    internal object Execute(string command, object input) => _nativeEditor.Execute(RepositoryID, command, input);

    /// <summary>Ends the session.</summary>
    internal void Close() => _nativeEditor.Close();

    #endregion
    #region Wiring inputs

    internal void SetInputRaster(long targetId, string argName, long sourceId) => _nativeEditor.SetInputRaster(targetId, argName, sourceId);

    /// <summary>Sets the sources of an array argument: they replace those set before unless append.</summary>
    internal void SetInputRasters(long targetId, string argName, long[] sourceIds, bool append = false) =>
      _nativeEditor.SetInputRasters(targetId, argName, sourceIds, append);

    internal void SetInputTable(long targetId, string argName, long sourceId) => _nativeEditor.SetInputTable(targetId, argName, sourceId);

    internal void SetInputGeometry(long targetId, string argName, long sourceId) => _nativeEditor.SetInputGeometry(targetId, argName, sourceId);

    #endregion
    #region Opening inputs

    internal IRasterFunctionInputRaster OpenRasterInput(ItemInfoValue itemInfo) =>
      RFxInputProxyBase.CreateSub(_nativeEditor.OpenRasterInput(itemInfo).DeserializeJSONObject<RFxRasterInputInfo>(), this, true) as IRasterFunctionInputRaster;

    /// <summary>The layer's raster as an input that keeps the layer.</summary>
    internal IRasterFunctionInputRaster OpenLayerAsRasterInput(Layer layer)
    {
      var info = _nativeEditor.OpenLayerAsRasterInput(RepositoryID, layer.Map?.URI, layer.URI).DeserializeJSONObject<RFxRasterInputInfo>();
      return info == null ? null : new RFxInputRasterProxy(info, this, true, layer as BasicRasterLayer);
    }

    internal IRasterFunctionInputTable OpenTableInput(ItemInfoValue itemInfo) => CreateTableInput(_nativeEditor.OpenTableInput(itemInfo));

    internal IRasterFunctionInputTable OpenLayerAsTableInput(Layer layer) =>
      CreateTableInput(_nativeEditor.OpenLayerAsTableInput(RepositoryID, layer.Map?.URI, layer.URI));

    internal IRasterFunctionInputScalar CreateScalarInput(double[] values) =>
      RFxInputProxyBase.CreateSub(_nativeEditor.CreateScalarInput(values).DeserializeJSONObject<RFxRasterInputInfo>(), this, true) as IRasterFunctionInputScalar;

    internal IRasterFunctionInputGeometry OpenGeometryInput(ItemInfoValue itemInfo, bool isCollection) =>
      CreateGeometryInput(_nativeEditor.OpenGeometryInput(itemInfo, isCollection));

    internal IRasterFunctionInputGeometry GetGeometryFromLayer(Layer layer, bool isCollection) =>
      CreateGeometryInput(_nativeEditor.GetGeometryFromLayer(RepositoryID, layer.Map?.URI, layer.URI, isCollection));

    private static IRasterFunctionInputTable CreateTableInput(string json)
    {
      var info = json.DeserializeJSONObject<RFxTableInputInfo>();
      return info == null ? null : new RFxInputTableProxy(info, true);
    }

    private static IRasterFunctionInputGeometry CreateGeometryInput(string json)
    {
      var info = json.DeserializeJSONObject<RFxGeometryInputInfo>();
      return info == null ? null : new RFxInputGeometryProxy(info);
    }

    #endregion
    #region IRasterInfoHelper

    /// <summary>Band index the engine reads a raster's own (not a band's) properties with.</summary>
    private const int c_noBand = -1;

    public RasterInfo GetRasterInfo(long id) => _nativeEditor.GetRasterInfo(id).DeserializeXMLObject<RasterInfo>();

    public object GetRasterProperty(long id, string name) => _nativeEditor.GetRasterProperty(id, name, c_noBand);

    public object GetRasterBandProperty(long id, string name, int bandIndex) => _nativeEditor.GetRasterProperty(id, name, bandIndex);

    public object GetRasterKeyProperty(long id, string name) => _nativeEditor.GetRasterKeyProperty(id, name, c_noBand);

    public object GetRasterBandKeyProperty(long id, string name, int bandIndex) => _nativeEditor.GetRasterKeyProperty(id, name, bandIndex);

    /// <summary>The raster's attribute table; null when it has none.</summary>
    public IRasterFunctionInputTable GetRasterAttributeTable(long id)
    {
      var info = _nativeEditor.GetRasterAttributeTableInfo(id).DeserializeJSONObject<RFxTableInputInfo>();
      return info == null ? null : new RFxInputTableProxy(info, true);
    }

    public IReadOnlyList<Field> GetRasterAttributeTableFields(long id) => GetRasterAttributeTable(id)?.GetFields();

    /// <summary>The fields of the catalog of a raster collection (its CatalogFields property, a CIM Fields document); null for a raster that is none.</summary>
    public IReadOnlyList<Field> GetCatalogFieldsIfCollection(long id) =>
      GetRasterProperty(id, "CatalogFields").DeserializeXMLObject<Fields>()?.FieldArray?.ToList();

    public object[] QueryUniqueValues(long id, string fieldName) => _nativeEditor.QueryUniqueValues(id, fieldName);

    public INativePropertySet QueryRasterSourceInfo(long id) => _nativeEditor.QueryRasterSourceInfo(id);

    #endregion
  }
}
