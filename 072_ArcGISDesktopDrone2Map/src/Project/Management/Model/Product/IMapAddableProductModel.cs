/*
 * Two settable flags a product model exposes for adding it to the map and keeping it there.
 */
namespace ArcGIS.Desktop.Drone2Map.Project.Management.Model.Product
{
  internal interface IMapAddableProductModel
  {
    bool AddToMap { get; set; }

    bool KeepOnMap { get; set; }
  }
}
