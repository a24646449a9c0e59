/*
 * Opens the Batch Import Data tool dialog with empty input and output.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
  internal class BatchImportButton : Button
  {
    protected override void OnClick()
    {
      // The environment array is built with every setting null and the final flag false.
      var environments = Geoprocessing.MakeEnvironmentArray(null, null, null, null, null, null, null, null, null, null, null, false);
      var Input = "";
      var Output_Location = "";
      var toolParameters = Geoprocessing.MakeValueArray(Input, Output_Location);
      Geoprocessing.OpenToolDialog("intelligence.BatchImportData", toolParameters, environments, false, null);
    }
  }
}
