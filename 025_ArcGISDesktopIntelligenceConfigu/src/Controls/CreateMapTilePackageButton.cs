/*
 * Opens the Create Map Tile Package dialog with twelve positional values, most of them blank.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
  internal class CreateMapTilePackageButton : Button
  {
    protected override void OnClick()
    {
      var Input_Map = "";
      // Presets the generation scheme to ONLINE.
      var generate = "ONLINE";
      var Tile_Cache_Location = "";
      // Presets the tile format to PNG8.
      var Tile_Format = "PNG8";
      var fixedscaletiling = "1";
      var LOD_Information = "";
      var Output_File = "";
      var Service_Tile_Info = "";
      var Tile_Scheme_File = "";
      // Presets compression quality to 75.
      var Tile_compression_quality = "75";
      // Presets the output type to tpkx.
      var Output_Type = "tpkx";
      var Extent_Area = "0";
      // Values bind by position, so the order here must match the tool's parameters.
      var toolParameters = Geoprocessing.MakeValueArray(Input_Map, generate, Tile_Cache_Location, Tile_Format, fixedscaletiling, LOD_Information, Output_File, Service_Tile_Info, Tile_Scheme_File, Tile_compression_quality, Output_Type, Extent_Area);
      Geoprocessing.OpenToolDialog("management.CreateMapTilePackage", toolParameters, null, false, null );
    }
  }
}
