using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.FrameCamera
{
	/// <summary>
	/// Class that defines the Frame Camera input group view model.
	/// </summary>
	internal partial class FrameCameraInputsGroupViewModel : PropertyChangedBase
	{
		/// <summary>
		/// Generate the frames table.
		/// </summary>
		internal async Task<string> GenerateFramesTableAsync(string opFramesTablePath, bool addPrefix = false)
		{
			//No path provided, return
			if (string.IsNullOrEmpty(opFramesTablePath))
				return string.Empty;

			try
			{
				//Parse the provided EO mapping file
				string eoTablePath = _eoMappingParams.GetValue("OrientationFile") as string;
				if (string.IsNullOrEmpty(eoTablePath))
					return string.Empty;

				Dictionary<string, object>[] eoValues = await ParseEOFileAsync(eoTablePath, false);
				if (eoValues == null)
					return string.Empty;

				// The writer is opened before the empty check, so an orientation file with no rows
				// still creates or truncates the output file and leaves it empty.
				using (System.IO.StreamWriter csvFile = new(opFramesTablePath))
				{
					Dictionary<string, object> firstRow = eoValues.FirstOrDefault();
					if (firstRow == null)
						return string.Empty;
					//Write the header
					csvFile.WriteLine($"{RFxEditorUtils.ArrayToDelimitedString(firstRow.Keys.ToArray(), ",")}");

					//Write the rows, one for every image
					foreach (Dictionary<string, object> feature in eoValues)
						csvFile.WriteLine($"{RFxEditorUtils.ArrayToDelimitedString(feature.Values.ToArray(), ",")}");
				}

				// The "__EO__|" prefix is prepended only for callers that ask for it; the bare
				// path is returned otherwise.
				return addPrefix ? "__EO__|" + opFramesTablePath : opFramesTablePath;
			}
			catch (Exception ex)
			{
				//Report an error
				DataSourcesRasterUtils.ProcessException("FrameCameraInputsGroupViewModel", "GenerateFramesTableAsync", ex);
			}

			// Reached only after an exception; every failure path returns an empty string, never
			// null.
			return string.Empty;
		}

		/// <summary>
		/// Gets all the camera IDs.
		/// </summary>
		internal string[] GetAllCameraIDs()
		{
			//No records, return
			if (_cameraRecords == null || _cameraRecords.Count == 0)
				return null;

			return _cameraRecords.Select(rec => rec.CameraID as string).ToArray();
		}

		/// <summary>
		/// Gets all the defined camera IDs.
		/// </summary>
		internal string[] GetAllDefinedCameraIDs()
		{
			//No records, return
			if (_cameraRecords == null || _cameraRecords.Count == 0)
				return null;

			// Where never returns null, so the null checks below never trigger; no valid records
			// gives an empty array rather than null.
			IEnumerable<dynamic> validCameraRecs = _cameraRecords.Where(rec => rec.IsValid);
			if (validCameraRecs == null)
				return null;

			IEnumerable<string> definedCameraIDs = validCameraRecs.Select(rec => rec.CameraID as string);
			if (definedCameraIDs == null)
				return null;

			return definedCameraIDs.ToArray();
		}

		/// <summary>
		/// Checks if the frames group is set.
		/// </summary>
		internal bool IsGroupValid(string[] definedCameraIDs)
		{
			bool tableStatus = !string.IsNullOrEmpty(_framesTablePropInfo.PropertyValue);
			if (!tableStatus && HasEOTable)
				tableStatus = true;

			// The SRS counts only when the frames table is set.
			bool srsStatus = (tableStatus && (_currentSRS != null));
			bool imgNameCompStatus = CheckIsNameMatch();

			//If the names don't match, the image name completion counts when it is applied, visible and enabled
			if ((!imgNameCompStatus) && (_imgNameCompParams != null) && ((bool)_imgNameCompParams.GetValue("ApplyImgNameComp")) && _imgNameCompVisible && _imgNameCompEnabled)
				imgNameCompStatus = true;

			bool defineStatus;

			// With no defined or no detected cameras, the result falls back to
			// AreAllCamerasDefined and also requires the image name check.
			if ((definedCameraIDs == null) || (definedCameraIDs.Length == 0) || (_detectedCameraIDs == null) || (_detectedCameraIDs.Length == 0))
			{
				//No defined or detected cameras, check that all the cameras are defined
				defineStatus = srsStatus && imgNameCompStatus && AreAllCamerasDefined();
			}
			else
			{
				// Starts true so that each detected ID must be found among the defined IDs; one
				// missing ID makes the result false.
				defineStatus = true;
				//Check that all the detected cameras are defined
				foreach (string detectedCameraID in _detectedCameraIDs)
					defineStatus &= definedCameraIDs.Contains(detectedCameraID);

				//Check the availability of the SRS and the table
				defineStatus = srsStatus && defineStatus;
			}

			return defineStatus;
		}
	}
}
