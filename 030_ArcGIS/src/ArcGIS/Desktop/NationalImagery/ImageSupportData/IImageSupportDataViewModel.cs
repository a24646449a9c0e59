/*
 * Interface for objects that expose a settable image support data view model, whose type is
 * aliased from the raster namespace.
 */
using ImageSupportDataViewModel = ArcGIS.Desktop.DataSourcesRaster.ImageSupportData.ImageSupportDataViewModel;
namespace ArcGIS.Desktop.NationalImagery.ImageSupportData
{
	internal interface IImageSupportDataViewModel
	{
		ImageSupportDataViewModel ImageSupportDataViewModel { get; set; }
	}
}
