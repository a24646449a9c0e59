/*
 * Describes the PDF processing report, which is kept out of backups and shares its label and
 * output name with the HTML report, with spaces allowed and the project name prefixed.
 */
using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
  internal class QualityReportPDFOutput : PdfOutput
  {
    public QualityReportPDFOutput()
    {
      Flags |= ProjectOutputFlags.BlockBackups;
      AllowSpacesInOutputName = true;
      PrependProjectNameToOutput = true;
      Type = ProjectProductTypeEnum.AdjustmentReportPDF;
      DefaultExtension = ".pdf";
      Label = OutputName = Properties.OutputProductNames.ProcessingReport;
    }
  }
}
