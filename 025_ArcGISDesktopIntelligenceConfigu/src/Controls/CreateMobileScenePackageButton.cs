/*
 * Opens the Create Mobile Scene Package dialog with fourteen positional values. All are empty
 * except the value preset to DEFAULT and the device preset to DESKTOP.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
  internal class CreateMobileScenePackageButton : Button
  {
    protected override void OnClick()
    {
      var Input_Map = "";
      var Output_Mobile_Scene_Package = "";
      var Input_Data__optional = "";
      var Output_Data = "";
      // The variable name stands as written; the value sent is DEFAULT.
      var Atom = "DEFAULT";
      var Service_Item_Portal_URL__optional = "";
      var Service_Item_Owner__optional = "";
      var Service_Item_Folder__optional = "";
      var Service_Item_Name__optional = "";
      var Tags = "";
      var Summary__optional = "";
      var Description__optional = "";
      var Extent__optional = "";
      // Presets the target device to DESKTOP.
      var Mobile_Device__optional = "DESKTOP";
      // The values are positional. The fifth and fourteenth carry the presets, so adding or moving
      // a variable shifts those presets onto other parameters.
      var toolParameters = Geoprocessing.MakeValueArray(Input_Map, Output_Mobile_Scene_Package, Input_Data__optional, Output_Data, Atom, Service_Item_Portal_URL__optional, Service_Item_Owner__optional, Service_Item_Folder__optional, Service_Item_Name__optional, Tags, Summary__optional, Description__optional, Extent__optional, Mobile_Device__optional);
      Geoprocessing.OpenToolDialog("management.CreateMobileScenePackage", toolParameters, null, false, null);
    }
  }
}
