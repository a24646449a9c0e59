using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
  /// <summary>
  /// Picker of a dimension of the multidimensional "Raster" argument; its value is the dimension's name.
  /// </summary>
  internal class RFxDimensionsListEditor : RFxArgTypeEnumEditor
  {
    private MultidimensionalInfoHelper2 _mdInfo;

    public override async Task InitializeAsync(IRFxArgumentsEditor host, RFxArgumentInfo argInfo)
    {
      await base.InitializeAsync(host, argInfo);
      (_mdInfo, _) = await RFxMdimArgEditHelper.GetMultidimensionalInfoAsync(Host, Host.GetCurrentName(this, "Raster"));
    }

    /// <summary>
    /// The picked dimension's values: of the given variable, or of all variables when none is given.
    /// </summary>
    public IEnumerable<DimensionValue> GetDimensionValues(string variableName)
    {
      var dimensionName = ArgumentValue as string;
      if (_mdInfo == null || string.IsNullOrEmpty(dimensionName))
        return null;
      if (string.IsNullOrEmpty(variableName))
        return _mdInfo.GetDimensionValues(dimensionName, false);
      return _mdInfo.GetDimensionValuesExcept(variableName, dimensionName, null, false);
    }
  }
}
