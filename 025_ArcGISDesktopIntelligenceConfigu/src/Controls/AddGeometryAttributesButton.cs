/*
 * Opens the Add Geometry Attributes tool dialog with all five positional parameters blank, so the
 * user fills in features, properties, units and coordinate system.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
  internal class AddGeometryAttributesButton : Button
  {
    protected override void OnClick()
    {
      var Input_Features = "";
      var Geometry_Properties = "";
      var Length_Unit = "";
      var Area_Unit = "";
      var Coordinate_System = "";
      var toolParameters = Geoprocessing.MakeValueArray(Input_Features, Geometry_Properties, Length_Unit, Area_Unit, Coordinate_System);
      Geoprocessing.OpenToolDialog("management.AddGeometryAttributes", toolParameters, null, false, null);
    }
  }
}
