/*
 * Opens the Add Raster To GeoPackage dialog with all six parameters empty, except the fourth,
 * which is preset to TILED.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
  internal class AddRasterToGeoPackageButton : Button
  {
    protected override void OnClick()
    {
      var Input_Rasters = "";
      var Output_Geodatabase = "";
      var Output_Name = "";
      var tileSize1 = "TILED";
      var Extent = "";
      var Spatial_Reference = "";
      // Values are positional, so their order must follow the tool's parameter order.
      var toolParameters = Geoprocessing.MakeValueArray(Input_Rasters, Output_Geodatabase, Output_Name, tileSize1, Extent, Spatial_Reference);
      Geoprocessing.OpenToolDialog("conversion.AddRasterToGeoPackage", toolParameters, null, false, null);
    }
  }
}
