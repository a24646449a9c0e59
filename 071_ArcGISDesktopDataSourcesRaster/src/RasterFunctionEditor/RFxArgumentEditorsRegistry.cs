using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
  /// <summary>
  /// Makes the editor of a raster function argument: the editor that a definition's override names
  /// (by its URI, the editor class's name), or the one that the argument's domain and data type
  /// call for. Each call makes a new editor.
  /// </summary>
  internal static class RFxArgumentEditorsRegistry
  {
    private static readonly Dictionary<string, Func<IRFxArgumentValueEditor>> s_editorsByURI =
      new Dictionary<string, Func<IRFxArgumentValueEditor>>(StringComparer.OrdinalIgnoreCase)
      {
        { nameof(RFxRasterInfoEditor), () => new RFxRasterInfoEditor() },
        { nameof(RFxSimpleRATEditor), () => new RFxSimpleRATEditor() },
        { nameof(RFxDimensionlessEditor), () => new RFxDimensionlessEditor() },
        { nameof(RFxDimensionsListEditor), () => new RFxDimensionsListEditor() },
        { nameof(RFxPredictUsingTrendDimensionUnitPicker), () => new RFxPredictUsingTrendDimensionUnitPicker() },
        { nameof(RFxGPDataTypeSwitchableEditor), () => new RFxGPDataTypeSwitchableEditor() },
        { nameof(RFxGPFactorFunctionEditor), () => new RFxGPFactorFunctionEditor() },
        { nameof(RFxGPLinearUnitEditor), () => new RFxGPLinearUnitEditor() },
        { nameof(RFxTableFieldsPicker), () => new RFxTableFieldsPicker() },
        { nameof(RFxArgTypeFileEditor), () => new RFxArgTypeFileEditor() },
        { nameof(RFxArgTypeInputDatasetEditor), () => new RFxArgTypeInputDatasetEditor() },
        { nameof(RFxArgTypeRasterEditor), () => new RFxArgTypeRasterEditor() },
        { nameof(RFxArgTypeTableEditor), () => new RFxArgTypeTableEditor() },
        { nameof(RFxArgTypeLasEditor), () => new RFxArgTypeLasEditor() },
        { nameof(RFxArgTypeTerrainEditor), () => new RFxArgTypeTerrainEditor() },
        { nameof(RFxArgTypeTemplateEditor), () => new RFxArgTypeTemplateEditor() },
        { nameof(RFxArgTypeBoolEditor), () => new RFxArgTypeBoolEditor() },
        { nameof(RFxArgTypeEnumEditor), () => new RFxArgTypeEnumEditor() },
      };

    /// <summary>The editor an override names; null for a URI that names none.</summary>
    public static IRFxArgumentValueEditor GetEditor(string uri)
    {
      if (string.IsNullOrEmpty(uri) || !s_editorsByURI.TryGetValue(uri.Trim(), out var create))
        return null;
      return create();
    }

    /// <summary>
    /// The editor of the argument: a choice list for a list domain, a slider for a range, else the
    /// editor of its data type (a text editor for the types no other editor takes).
    /// </summary>
    public static IRFxArgumentValueEditor GetEditor(RFxArgumentInfo argInfo)
    {
      var typeID = argInfo?.DataType?.TypeID ?? string.Empty;
      var domainType = argInfo?.Domain?.Type ?? string.Empty;
      if (string.Equals(domainType, "list", StringComparison.OrdinalIgnoreCase))
        return new RFxArgTypeEnumEditor();
      if (string.Equals(domainType, "range", StringComparison.OrdinalIgnoreCase))
      {
        if (typeID == "long")
          return new RFxArgTypeRangeEditor<int>();
        if (typeID == "double")
          return new RFxArgTypeRangeEditor<double>();
      }
      switch (typeID)
      {
        case "raster":
        case "scalar":
          return new RFxArgTypeRasterEditor();
        case "rasterarray":
        case "geometry":
          return new RFxArgTypeInputDatasetEditor();
        case "table":
        case "featureclass":
          return new RFxArgTypeTableEditor();
        case "las":
          return new RFxArgTypeLasEditor();
        case "terrain":
          return new RFxArgTypeTerrainEditor();
        case "rfxtemplate":
          return new RFxArgTypeTemplateEditor();
        case "rasterinfo":
          return new RFxRasterInfoEditor();
        case "boolean":
          return new RFxArgTypeBoolEditor();
        case "long":
          return new RFxPrimitiveTypesEditor<int>();
        case "double":
          return new RFxPrimitiveTypesEditor<double>();
        case RFxGPTypeConstants.TypeLinearUnit:
          return new RFxGPLinearUnitEditor();
        default:
          return argInfo?.DataType?.HasAttribute("file") == true ? new RFxArgTypeFileEditor() : new RFxPrimitiveTypesEditor<string>();
      }
    }
  }
}
