/*
 * Describes the HTML processing report, whose label and output name share one resource string that
 * may contain spaces and is prefixed with the project name.
 */
namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
  internal class QualityReportOutput : HtmlOutput
  {
    public QualityReportOutput()
    {
      Flags |= ProjectOutputFlags.Expandable | ProjectOutputFlags.AutoAddCatalogable;
      PrependProjectNameToOutput = true;
      AllowSpacesInOutputName = true;
      Type = ProjectProductTypeEnum.AdjustmentReport;
      Label = OutputName = Properties.OutputProductNames.ProcessingReport;
    }
  }
}
