/*
 * Output of the PDF data type; everything else comes from ProjectOutput.
 */
namespace ArcGIS.Desktop.Drone2Map.Product;

internal class PdfOutput : ProjectOutput
{
	internal PdfOutput()
	{
		DataType = ProjectProductDataTypeEnum.Pdf;
	}
}
