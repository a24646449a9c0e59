/*
 * Builds the camera property set for one camera of the drone image collection and records on that
 * camera and on Settings whether it was matched and how it differs. A property set already stored
 * on the camera is returned as is. Otherwise the closest entry from the camera database fills a
 * default set, and the camera's own valid focal length, pixel size, rows and columns then override
 * it. When compare is true, values that differ beyond a tolerance are gathered into a message. Any
 * exception is reported and yields null.
 */
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    #region ImageCollection class 

    internal partial class DroneImageCollectionViewModel : ImageCollectionViewModelBase
    {
        private async Task<INativePropertySet> GetCameraProperties(string cameraID, bool compare)
        {
            try
            {
                dynamic camera = _cameras.First(c => c.ID == cameraID);
                if (camera == null)
                    return null;
                // A set already stored on the camera is returned without another database lookup.
                if (camera.HasDynamicMember("CameraProperties") && camera.CameraProperties != null)
                    return camera.CameraProperties;

                INativePropertySet matchedInfo = await DataSourcesRasterModule.GetClosestMatchCameraParametersAsync(camera.Make, camera.Model, camera.FocalLength, camera.Columns, camera.Rows);
                using ObservableNativePSWrapper matchedWrapper = matchedInfo == null ? null : OrthoUtils.MakeObservable(matchedInfo, ONPSWSyncMode.Implicit);
                IReadOnlyCollection<string> memberNames = matchedWrapper?.DynamicMemberNames;

                double fFLeng = (double)camera.FocalLength;
                double pixelSize = (double)camera.PixelSize;
                int rows = (int)camera.Rows;
                int columns = (int)camera.Columns;

                // The default set ensures that every expected key exists even when the database
                // has no match.
                INativePropertySet newInfo = await OrthoUtils.CreateDefaultCameraPropertiesSetAsync();
                newInfo.SetValue("ID", cameraID);

                // No database match: the set holds only the camera's own values and both flags
                // mark the model as not in the database. Pixel size here only has to be a number,
                // while focal length must also be positive.
                if (memberNames == null)
                {
                    camera.IsCameraModelNotInDatabase = Settings.IsCameraModelNotInDatabase = true;
                    newInfo.SetValue("Columns", (int)camera.Columns);
                    newInfo.SetValue("Rows", (int)camera.Rows);
                    newInfo.SetValue("Make", (string)camera.Make);
                    newInfo.SetValue("Model", (string)camera.Model);
                    if (!double.IsNaN(fFLeng) && fFLeng > 0)
                        newInfo.SetValue("FocalLength", fFLeng);
                    if (!double.IsNaN(pixelSize))
                        newInfo.SetValue("PixelSize", pixelSize);
                    return newInfo;
                }

                string msg = string.Empty;
                foreach (string name in memberNames)
                {
                    object value = matchedInfo.GetValue(name);
                    // Each matched value is copied first, so camera values written later win over
                    // database values.
                    newInfo.SetValue(name, value);
                    if (!compare)
                        continue;
                    if (name == "FocalLength")
                    {
                        // Focal lengths must differ by more than 0.05 to be reported. For example,
                        // 8.8 against 8.9 differs by 0.1 and is added, while 8.8 against 8.83 is
                        // not.
                        if (!double.IsNaN(fFLeng) && fFLeng > 0 && Math.Abs(fFLeng - (double)value) > 0.05)
                            msg += $"\n{name} : {camera[name]} vs {value}";
                    }
                    else if (name == "Columns" || name == "Rows")
                    {
                        int cameraValue = (int)camera[name];
                        // Only a positive camera value that differs from the database value is
                        // reported.
                        if (cameraValue > 0 && cameraValue != (int)value)
                            msg += $"\n{name} : {cameraValue} vs {value}";
                    }
                    else if (name == "PixelSize" && !double.IsNaN(pixelSize) && pixelSize > 0)
                    {
                        // The tolerance is 2% of the camera's pixel size. For example, 0.0024
                        // gives 0.000048, so a database value of 0.00245 (difference 0.00005) is
                        // reported.
                        if (value?.GetType() == typeof(double) && (double)value > 0 && Math.Abs(pixelSize - (double)value) > pixelSize * 0.02)
                            msg += $"\n{name} : {pixelSize.ToString("F6", CultureInfo.InvariantCulture)} vs {((double)value).ToString(CultureInfo.InvariantCulture)}";
                    }
                }

                if (!string.IsNullOrEmpty(msg))
                {
                    // A non-empty message means at least one difference was found, so the camera
                    // and Settings both carry the flag and the text.
                    camera.DiffCameraInfo = Settings.DiffCameraInfo = true;
                    camera.DiffCameraInfoMsg = Settings.DiffCameraInfoMsg = $"{OrthoMappingResources.CameraDiffMsg} {cameraID} : {msg}";
                }

                // Only positive, non-NaN camera values replace the database values. Values that
                // fail these checks keep the matched data.
                if (!double.IsNaN(fFLeng) && fFLeng > 0)
                    newInfo.SetValue("FocalLength", fFLeng);
                if (!double.IsNaN(pixelSize) && pixelSize > 0)
                    newInfo.SetValue("PixelSize", pixelSize);
                if (rows > 0)
                    newInfo.SetValue("Rows", rows);
                if (columns > 0)
                    newInfo.SetValue("Columns", columns);

                using ObservableNativePSWrapper newWrapper = OrthoUtils.MakeObservable(newInfo, ONPSWSyncMode.Implicit);
                camera.InvalidFocalLength = Settings.InvalidFocalLength = IsFLenValid(newWrapper);
                // Reaching this point means a database match was used, so the not-in-database flag
                // is cleared.
                camera.IsCameraModelNotInDatabase = Settings.IsCameraModelNotInDatabase = false;
                return newInfo;
            }
            catch (Exception ex)
            {
                OrthoUtils.ProcessException("DroneImageCollectionViewModel", "GetCameraProperties", ex);
                return null;
            }
        }
    }
    #endregion
}
