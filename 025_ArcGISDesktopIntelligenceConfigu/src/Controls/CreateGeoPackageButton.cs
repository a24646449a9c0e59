/*
 * Opens the Create SQLite Database dialog with the output file blank and the type preset to
 * GEOPACKAGE.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
  internal class CreateGeoPackageButton : Button
  {
    protected override void OnClick()
    {
      var outputFile = "";
      var outputType = "GEOPACKAGE";
      // The order is output path, then database type.
      var toolParameters = Geoprocessing.MakeValueArray(outputFile, outputType);
      Geoprocessing.OpenToolDialog("management.CreateSQLiteDatabase", toolParameters, null, false, null);
    }
  }
}
