using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
  /// <summary>
  /// A raster or scalar input of the raster function editor: its description and the editor that
  /// holds it. New inputs (opened in this edit) are the ones a container hands to the editor; those
  /// read back from a stored argument value are not new.
  /// </summary>
  internal abstract class RFxInputProxyBase
  {
    protected RFxInputProxyBase(RFxRasterInputInfo info, RFxEditorProxy editor, bool isNew)
    {
      Info = info;
      Editor = editor;
      IsNew = isNew;
    }

    internal RFxRasterInputInfo Info { get; }

    internal RFxEditorProxy Editor { get; }

    internal bool IsNew { get; }

    public long ID => Info.ID;

    public string Name => Info.Name;

    public override string ToString() => Name;

    /// <summary>The raster or the scalar input that the description names; null for none.</summary>
    internal static RFxInputProxyBase CreateSub(RFxRasterInputInfo info, RFxEditorProxy editor, bool isNew = false)
    {
      if (info == null)
        return null;
      if (info.IsScalar)
        return new RFxInputScalarProxy(info, editor, isNew);
      return new RFxInputRasterProxy(info, editor, isNew);
    }

    /// <summary>The inputs of the descriptions, in their order; null for none.</summary>
    internal static List<RFxInputProxyBase> CreateSubs(RFxRasterInputInfo[] infos, RFxEditorProxy editor)
    {
      return infos?.Select(info => CreateSub(info, editor)).Where(input => input != null).ToList();
    }

    /// <summary>The inputs among the values of a list (an array argument's value); null for what is no list.</summary>
    internal static List<RFxInputProxyBase> CastCollection(object value)
    {
      if (value is string || value is not IEnumerable values)
        return null;
      return values.OfType<RFxInputProxyBase>().ToList();
    }
  }

  /// <summary>
  /// A raster input: what it knows is asked of the editor by the input's id. A raster opened from a
  /// layer keeps that layer.
  /// </summary>
  internal class RFxInputRasterProxy : RFxInputProxyBase, IRasterFunctionInputRaster
  {
    internal RFxInputRasterProxy(RFxRasterInputInfo info, RFxEditorProxy editor, bool isNew, Mapping.BasicRasterLayer referencingLayer = null)
      : base(info, editor, isNew)
    {
      ReferencingLayer = referencingLayer;
    }

    public Mapping.BasicRasterLayer ReferencingLayer { get; }

    public RasterInfo GetRasterInfo() => Editor.GetRasterInfo(ID);

    public string[] GetRasterBandNames() => ToArray<string>(Editor.GetRasterProperty(ID, "BandNames"));

    public Task<string[]> GetRasterBandNamesAsync() => QueuedTask.Run(() => GetRasterBandNames());

    public double[] GetRasterWavelengths() => ToArray<double>(Editor.GetRasterProperty(ID, "Wavelengths"));

    public Task<double[]> GetRasterWavelengthsAsync() => QueuedTask.Run(() => GetRasterWavelengths());

    public RasterStatistics[] GetRasterStatistics() => Editor.GetRasterProperty(ID, "Statistics").DeserializeXMLArrayOfObjects<RasterStatistics>();

    public Task<RasterStatistics[]> GetRasterStatisticsAsync() => QueuedTask.Run(() => GetRasterStatistics());

    public RasterHistogram[] GetRasterHistogram() => Editor.GetRasterProperty(ID, "Histograms").DeserializeXMLArrayOfObjects<RasterHistogram>();

    public Task<RasterHistogram[]> GetRasterHistogramAsync() => QueuedTask.Run(() => GetRasterHistogram());

    public string GetMultidimensionalInfo() => Editor.GetRasterProperty(ID, "MultidimensionalInfo") as string;

    public Task<string> GetMultidimensionalInfoAsync() => QueuedTask.Run(() => GetMultidimensionalInfo());

    public string GetRasterGeodataTransform() => Editor.GetRasterProperty(ID, "GeodataTransform") as string;

    public Task<string> GetRasterGeodataTransformAsync() => QueuedTask.Run(() => GetRasterGeodataTransform());

    public object GetRasterKeyProperty(string name) => Editor.GetRasterKeyProperty(ID, name);

    public Task<object> GetRasterKeyPropertyAsync(string name) => QueuedTask.Run(() => GetRasterKeyProperty(name));

    public object GetRasterBandKeyProperty(string name, int bandIndex) => Editor.GetRasterBandKeyProperty(ID, name, bandIndex);

    public Task<object> GetRasterBandKeyPropertyAsync(string name, int bandIndex) => QueuedTask.Run(() => GetRasterBandKeyProperty(name, bandIndex));

    public IRasterFunctionInputTable GetRasterAttributeTable() => Editor.GetRasterAttributeTable(ID);

    public Task<IRasterFunctionInputTable> GetRasterAttributeTableAsync() => QueuedTask.Run(() => GetRasterAttributeTable());

    public IReadOnlyList<Field> GetRasterAttributeTableFields() => Editor.GetRasterAttributeTableFields(ID);

    public Task<IReadOnlyList<Field>> GetRasterAttributeTableFieldsAsync() => QueuedTask.Run(() => GetRasterAttributeTableFields());

    public IReadOnlyList<Field> GetCatalogFieldsIfCollection() => Editor.GetCatalogFieldsIfCollection(ID);

    public Task<IReadOnlyList<Field>> GetCatalogFieldsIfCollectionAsync() => QueuedTask.Run(() => GetCatalogFieldsIfCollection());

    public object[] QueryUniqueValues(string fieldName) => Editor.QueryUniqueValues(ID, fieldName);

    public Task<object[]> QueryUniqueValuesAsync(string fieldName) => QueuedTask.Run(() => QueryUniqueValues(fieldName));

    /// <summary>The values of a list as T (a T[] as it is); null for what is no list.</summary>
    private static T[] ToArray<T>(object value)
    {
      if (value is T[] array)
        return array;
      if (value is string || value is not IEnumerable values)
        return null;
      return values.Cast<object>().Select(item => RFxEditorUtils.GetValue<T>(item, default(T))).ToArray();
    }
  }

  /// <summary>A scalar input: the values the editor made it from.</summary>
  internal class RFxInputScalarProxy : RFxInputProxyBase, IRasterFunctionInputScalar
  {
    internal RFxInputScalarProxy(RFxRasterInputInfo info, RFxEditorProxy editor, bool isNew)
      : base(info, editor, isNew)
    {
    }

    public double[] Values => Info.Values ?? new double[0];
  }

  /// <summary>
  /// A table input: its description and the fields it carries. A proxy without a description is not
  /// valid.
  /// </summary>
  internal class RFxInputTableProxy : IRasterFunctionInputTable
  {
    private IReadOnlyList<Field> _fields;

    public RFxInputTableProxy(RFxTableInputInfo info, bool isNew = false)
    {
      Info = info;
      IsNew = isNew;
    }

    internal RFxTableInputInfo Info { get; }

    internal bool IsNew { get; }

    internal bool IsValid => Info != null;

    public long ID => IsValid ? Info.ID : long.MinValue;

    public string Name => IsValid ? Info.Name : string.Empty;

    /// <summary>The fields of the description's Fields document, read once; empty for none.</summary>
    public IReadOnlyList<Field> GetFields()
    {
      if (_fields == null)
        _fields = (IReadOnlyList<Field>)Info?.FieldsXml.DeserializeXMLObject<Fields>()?.FieldArray ?? new Field[0];
      return _fields;
    }

    public override string ToString() => Name;
  }
}
