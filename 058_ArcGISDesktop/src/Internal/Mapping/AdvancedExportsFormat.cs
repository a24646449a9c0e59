/*
 * Export formats numbered explicitly from 1, so a default-initialized value of 0 matches no
 * member. AdvancedExportParams.exportFormat holds a value of this type.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
  public enum AdvancedExportsFormat
  {
    AdvancedExportsFormatEMF = 1,
    AdvancedExportsFormatEPS = 2,
    AdvancedExportsFormatPDF = 3,
    AdvancedExportsFormatSVG = 4,
    AdvancedExportsFormatSVGZ = 5,
    AdvancedExportsFormatBMP = 6,
    AdvancedExportsFormatJPG = 7,
    AdvancedExportsFormatPNG = 8,
    AdvancedExportsFormatTIF = 9,
    AdvancedExportsFormatTGA = 9,
    eAdvancedExportsFormatGIF = 10,
  }
}
