/*
 * Orthomosaic tiles output for OM projects: it uses the true-ortho label, the OrthomosaicTiles
 * type and zero as NoData, and it turns off the base class's after-copy NoData and pyramid steps.
 */
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Util;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
  internal class OMTrueOrthomosaicTilesOutput : OrthomosaicTilesOutput
  {
    protected override bool SetNodataOnAfterCopy => false;

    protected override bool BuildPyramidsOnAfterCopy => false;

    public OMTrueOrthomosaicTilesOutput()
    {
      Label = StringUtils.Instance.GetOrthoResourceString(true, "OrthomosaicTiles");
      Type = ProjectProductTypeEnum.OrthomosaicTiles;
      NoDataValue = 0;
    }
  }
}
