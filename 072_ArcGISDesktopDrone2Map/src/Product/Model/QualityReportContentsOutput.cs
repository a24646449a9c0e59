/*
 * Describes the internal JSON contents of the processing report, which is expandable, auto-added
 * to the catalog and saved without the project name before its output name.
 */
namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
  internal class QualityReportContentsOutput : JsonOutput
  {
    public QualityReportContentsOutput()
    {
      Flags |= ProjectOutputFlags.Internal | ProjectOutputFlags.Expandable | ProjectOutputFlags.AutoAddCatalogable;
      PrependProjectNameToOutput = false;
      Type = ProjectProductTypeEnum.AdjustmentReportContents;
      Label = Properties.OutputProductNames.ProcessingReportContents;
    }
  }
}
