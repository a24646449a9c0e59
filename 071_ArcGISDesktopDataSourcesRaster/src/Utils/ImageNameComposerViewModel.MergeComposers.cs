/*
 * Merges the field names available for composing image names from two sources, the fields read
 * from the EO file and the additional options of a camera record, into the parallel arrays of
 * names and camera types that MergeComposers returns. Each name taken from either source is paired
 * with a type marking its origin, EOFile or CameraFile, while LocalString entries pad the type
 * list at its start and end.
 */
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using System.Dynamic;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils
{
	internal partial class ImageNameComposerViewModel : ViewModelBase
	{
		private (string[] fieldNames, esriEOCameraType[] cameraTypes) MergeComposers(dynamic cameraRecord)
		{
			List<string> stringsComposed = new List<string>();
			List<string> stringsComposedTranslated = new List<string>();
			List<esriEOCameraType> stringsComposedCameraTypes = new List<esriEOCameraType>();
			// The leading LocalString entry is added before any name, so the type list starts one
			// position ahead of the names list.
			stringsComposedCameraTypes.Add(esriEOCameraType.LocalString);
			var strsImageName = System.IO.File.ReadAllLines(ImageNameComposerParameters.EOFile);
			dynamic resultFields = AddFields(strsImageName);
			if (resultFields != null)
			{
				stringsComposed.AddRange(resultFields);
			}
			if (resultFields != null)
			{
				// Only fields whose positions appear in _eoComposerFieldsIdx are kept, in that
				// list's order, and -1 marks a slot to skip; for example indices {2, -1, 0} keep
				// resultFields[2] then resultFields[0], each typed EOFile.
				foreach (int index in _eoComposerFieldsIdx)
				{
					if (index == -1) { continue; }
					stringsComposedTranslated.Add(resultFields[index]);
					stringsComposedCameraTypes.Add(esriEOCameraType.EOFile);
				}
			}
			// Camera parameters are read only when the record is an ObservableDynamicObject that
			// has a CamerasTablePath member.
			if (cameraRecord is ObservableDynamicObject standardNewCamera && standardNewCamera.HasDynamicMember("CamerasTablePath"))
			{
				foreach (var standardCamera in cameraRecord["CameraParameters"])
				{
					if (standardCamera.Key != "AdditionalOptions" && !string.IsNullOrEmpty(standardCamera.Value as string))
					{
						stringsComposed.Add(standardCamera.Key);
					}
				}
				Dictionary<string, object> dict = cameraRecord["CameraParameters"] as Dictionary<string, object>;
				// AdditionalOptions holds a semicolon-delimited string, and each parsed entry with
				// a non-empty key becomes a name typed CameraFile; if CameraParameters is not a
				// Dictionary<string, object>, this step is skipped.
				if (dict != null && dict.ContainsKey("AdditionalOptions") && dict["AdditionalOptions"] != null)
				{
					foreach (PropertySetProperty prop in RFxEditorUtils.DelimitedStringToCollectionInvariantCulture(dict["AdditionalOptions"] as string, ";"))
					{
						if (!string.IsNullOrEmpty(prop.Key))
						{
							stringsComposed.Add(prop.Key);
							stringsComposedTranslated.Add(prop.Key);
							stringsComposedCameraTypes.Add(esriEOCameraType.CameraFile);
						}
					}
				}
			}
			AddStrings(stringsComposedTranslated);
			// Six LocalString types close the list after AddStrings has run.
			stringsComposedCameraTypes.Add(esriEOCameraType.LocalString);
			stringsComposedCameraTypes.Add(esriEOCameraType.LocalString);
			stringsComposedCameraTypes.Add(esriEOCameraType.LocalString);
			stringsComposedCameraTypes.Add(esriEOCameraType.LocalString);
			stringsComposedCameraTypes.Add(esriEOCameraType.LocalString);
			stringsComposedCameraTypes.Add(esriEOCameraType.LocalString);
			return (stringsComposedTranslated.ToArray(), stringsComposedCameraTypes.ToArray());
		}
	}
}
