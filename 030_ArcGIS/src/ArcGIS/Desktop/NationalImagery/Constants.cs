/*
 * String constants for the image viewer: its view name, pane ID and default map frame name, plus
 * resource keys for browse dialog filters covering files, JSON, XML and text. Because they are
 * const, their values are compiled into each caller.
 */
namespace ArcGIS.Desktop.NationalImagery
{
	internal static class Constants
	{
		internal const string ImageView = "ImageView";
		internal const string ImageViewerPaneID = "esri_nationalImagery_imageViewerPane";
		internal const string c_BrowseDialogFilter_Files = "esri_browseDialogFilters_browseFiles";
		internal const string c_BrowseDialogFilter_JSON = "esri_browseDialogFilters_json_file";
		internal const string c_BrowseDialogFilter_XML = "esri_browseDialogFilters_xmlFiles";
		internal const string c_BrowseDialogFilter_TXT_TXT = "esri_browseDialogFilters_textFiles_txt";
		internal const string ImageViewer_DefaultMapFrame = "DefaultMapFrame";
	}
}
