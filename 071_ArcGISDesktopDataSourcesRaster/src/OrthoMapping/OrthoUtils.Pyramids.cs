using System;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  static partial class OrthoUtils
  {
    /// <summary>
    /// Gives the parameters the pyramid choice (BuildPyramids, on unless they hold one) and its info popup, as the image
    /// collection page shows them.
    /// </summary>
    public static void AddPyramidBuilderProps(ObservableDynamicObject parameters)
    {
      if (!parameters.HasDynamicMember("BuildPyramids"))
        parameters["BuildPyramids"] = true;
      parameters["BuildPyramidsInfoPopup"] = new Tuple<string, string, string>(
        RasterResources.BuildPyramids, OrthoMappingResources.WksBuildPyramidsInfoTooltip, null);
    }
  }
}
