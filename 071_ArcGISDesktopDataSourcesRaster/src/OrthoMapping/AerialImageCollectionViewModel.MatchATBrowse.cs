/*
 * Lets the user browse for Match-AT project and camera files and stores the chosen paths in the
 * collection settings. OnBrowseMATInput chooses the file dialog by input type: projects go through
 * GetSelectedInput, which opens the content browser with a named project filter, and camera files
 * use a plain file browser.
 */
using System;
using System.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.DataSourcesRaster.Utils.FrameCamera;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
	internal partial class AerialImageCollectionViewModel : ImageCollectionViewModelBase
	{

		private bool IsFrameCameraType()
		{
			// True only when the raster type is one of these two names and the frame camera inputs
			// view model exists.
			return (Settings.RasterType == "Scanned Aerial Imagery" || Settings.RasterType == "Frame Camera") && _fcInputsVM != null;
		}

		private string GetSelectedInput(string filterID, string title, string filterName = "")
		{
			if (string.IsNullOrEmpty(filterID) || string.IsNullOrEmpty(title))
			{
				return string.Empty;
			}

			var filter = BrowseProjectFilter.GetFilter(filterID);
			if (filter == null)
			{
				return string.Empty;
			}

			filter.Name = filterName;
			var items = RFxEditorUtils.ShowContentBrowser(filter, title, false, null);
			if (items == null)
			{
				// A cancelled browse gives null, while bad arguments give an empty string; the
				// caller's IsNullOrEmpty check treats both the same.
				return null;
			}

			// Only the first selected item is used, and an empty selection gives null.
			return items.FirstOrDefault()?.Path;
		}

		private void OnBrowseMATInput(string inputType)
		{
			if (string.IsNullOrEmpty(inputType))
			{
				return;
			}

			try
			{
				string filePath;
				// Any other input type matches no case, so nothing changes.
				switch (inputType)
				{
					case "project":
						filePath = GetSelectedInput("esri_browseDialogFilters_prjFile", OrthoMappingResources.ProjectFile, OrthoMappingResources.MATPrjFile);
						if (string.IsNullOrEmpty(filePath))
						{
							return;
						}
						// The chained assignment writes the same path to both the primary input
						// and the displayed property.
						Settings.MatchATProjectPropInfo.PropertyValue = Settings.PrimaryInput = filePath;
						// Assume a v5 project by default.
						Settings.IsMatchATPrjV5 = true;
						break;
					case "camera":
						filePath = RFxEditorUtils.ShowFileBrowser(OrthoMappingResources.CameraFile, "Match-AT Camera Files (Camera)|Camera|All Files (*.*)|*.*");
						if (string.IsNullOrEmpty(filePath))
						{
							return;
						}
						Settings.MatchATCameraPropInfo.PropertyValue = Settings.MatchATCameraFile = filePath;
						break;
				}
			}
			catch (Exception ex)
			{
				// Errors are passed on with the class and method names and are not rethrown.
				OrthoUtils.ProcessException("AerialImageCollectionViewModel", "OnBrowseMATInput", ex);
			}
		}
	}
}
