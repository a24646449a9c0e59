/*
 * Builds one camera-calibration row per entry in the project's camera parameters for the
 * processing report. A first pass adds a placeholder row for every camera, so each row shows zeros
 * or empty text even if filling it fails later. A second pass groups the project images by camera
 * ID and fills each row from that camera's parameters, the optimized focal lengths and that
 * camera's images. An error for one camera is logged and the loop moves on to the next.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using System.Diagnostics;
using System;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using ArcGIS.Desktop.Drone2Map.Image;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Image.Model.OM;
using ArcGIS.Desktop.Drone2Map.ProcessingReport;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Internal.Drone2Map;
using ArcGIS.Desktop.Drone2Map.Logging;

namespace ArcGIS.Desktop.Drone2Map.ProcessingReport
{
    internal partial class ReportContents
    {
        private void InitializeCameraCalibrationInfo(IDroneProject project, ReportContentsJSON report)
        {
            for (int i = 0; i < project.CameraParameters.Count; i++)
            {
                // Rows are reached by index, so row i matches CameraParameters[i] in the second
                // loop only if the collection was empty before this loop started.
                OptimizedCameraCalibrationInfo.Add(new ObservableDynamicObject()); // Create a new ObservableDynamicObject for each camera parameter
                OptimizedCameraCalibrationInfo[i].CameraID = "";
                OptimizedCameraCalibrationInfo[i].SerialNumber = "";
                OptimizedCameraCalibrationInfo[i].ImagesUsed = 0;
                OptimizedCameraCalibrationInfo[i].ImagesTotal = 0;
                OptimizedCameraCalibrationInfo[i].ImagesPercentUsed = 0.0;
                OptimizedCameraCalibrationInfo[i].DateTaken = "";
                OptimizedCameraCalibrationInfo[i].FocalLength = 0.0;
                OptimizedCameraCalibrationInfo[i].InitialFocalLength = 0.0;
                OptimizedCameraCalibrationInfo[i].OptimizedFocalLength = 0.0;
                OptimizedCameraCalibrationInfo[i].PrincipalPointX = 0.0;
                OptimizedCameraCalibrationInfo[i].PrincipalPointY = 0.0;
                OptimizedCameraCalibrationInfo[i].K1 = "0.0";
                OptimizedCameraCalibrationInfo[i].K2 = "0.0";
                OptimizedCameraCalibrationInfo[i].K3 = "0.0";
                OptimizedCameraCalibrationInfo[i].P1 = "0.0";
                OptimizedCameraCalibrationInfo[i].P2 = "0.0";
                OptimizedCameraCalibrationInfo[i].FlagImage = "";
            }
            // The result is a lookup keyed by camera ID; it is built once and used below to find
            // each camera's images.
            var splitAllFlightsImages = ImageUtils.Instance.SeparateImagesByCamID(project.ProjectImages, false);
            for (int i = 0; i < project.CameraParameters.Count; i++)
            {
                try
                {
                    string cameraModel = project.CameraParameters[i].CameraModel;

                    if (!string.IsNullOrEmpty(project.CameraParameters[i].CameraModel))
                    {
                        // If the model text repeats the make, the make is removed from it, e.g.
                        // make "Make" and model "Make X100" give " X100", keeping the leading
                        // space.
                        cameraModel = !string.IsNullOrEmpty(project.CameraParameters[i].CameraMake) && project.CameraParameters[i].CameraModel.Contains(project.CameraParameters[i].CameraMake) ? project.CameraParameters[i].CameraModel.Replace(project.CameraParameters[i].CameraMake, "") : project.CameraParameters[i].CameraModel;
                    }
                    // The optimized focal lengths are fetched again for every camera, and the
                    // entry whose cameraId matches this camera is picked.
                    var optiParams = ProcessingReportUtils.Instance.GetOptimizedFocalLengths(project).FirstOrDefault(x => x.cameraId == project.CameraParameters[i].CameraID);
                    string optimizedFocalFlag = ProcessingReportUtils.Instance.GetFocalLengthFlagHTML(optiParams.OptimizedFocalLength);

                    // The label is the make, the model, the focal length and the image size, e.g.
                    // make "Make", model " X100", focal length 8.8 and 5472 by 3648 give "Make
                    // X100 8.8mm 5472x3648". The "0.#" format keeps at most one decimal, so 24.0
                    // shows as "24" and 4.56 as "4.6".
                    OptimizedCameraCalibrationInfo[i].CameraID = $"{project.CameraParameters[i].CameraMake} {cameraModel} {String.Format("{0:0.#}", project.CameraParameters[i].FocalLength)}mm {project.CameraParameters[i].Columns}x{project.CameraParameters[i].Rows}";
                    OptimizedCameraCalibrationInfo[i].OptimizedFocalLength = optiParams.OptimizedFocalLength;
                    OptimizedCameraCalibrationInfo[i].InitialFocalLength = optiParams.InitialFocalLenght;
                    OptimizedCameraCalibrationInfo[i].FocalLength = optiParams.FocalLength;
                    OptimizedCameraCalibrationInfo[i].SerialNumber = project.CameraParameters[i].SerialNumber;
                    // An unset principal point is shown as zero instead of being left empty.
                    OptimizedCameraCalibrationInfo[i].PrincipalPointX = project.CameraParameters[i].X0.HasValue ? project.CameraParameters[i].X0 : 0.0f;
                    OptimizedCameraCalibrationInfo[i].PrincipalPointY = project.CameraParameters[i].Y0.HasValue ? project.CameraParameters[i].Y0 : 0.0f;
                    // Distortion values are stored as formatted text, and any value that is not
                    // set shows as "0.0", the same as the placeholder.
                    OptimizedCameraCalibrationInfo[i].K1 = project.CameraParameters[i].K1.HasValue ? ProcessingReportUtils.Instance.FormatExponential(project.CameraParameters[i].K1.Value) : "0.0";
                    OptimizedCameraCalibrationInfo[i].K2 = project.CameraParameters[i].K2.HasValue ? ProcessingReportUtils.Instance.FormatExponential(project.CameraParameters[i].K2.Value) : "0.0";
                    OptimizedCameraCalibrationInfo[i].K3 = project.CameraParameters[i].K3.HasValue ? ProcessingReportUtils.Instance.FormatExponential(project.CameraParameters[i].K3.Value) : "0.0";
                    OptimizedCameraCalibrationInfo[i].P1 = project.CameraParameters[i].P1.HasValue ? ProcessingReportUtils.Instance.FormatExponential(project.CameraParameters[i].P1.Value) : "0.0";
                    OptimizedCameraCalibrationInfo[i].P2 = project.CameraParameters[i].P2.HasValue ? ProcessingReportUtils.Instance.FormatExponential(project.CameraParameters[i].P2.Value) : "0.0";

                    OptimizedCameraCalibrationInfo[i].FlagImage = optimizedFocalFlag;

                    // A camera with no images in the lookup keeps the placeholder zeros for its
                    // counts and an empty date.
                    if (splitAllFlightsImages.TryGetValue(project.CameraParameters[i].CameraID, out var camImages))
                    {

                        int imagesTotal = camImages.Count;
                        // Only OMDroneProjectImage entries that are neither dropped nor disabled
                        // or filtered count as used, while every image counts toward the total.
                        int imagesUsed =
                            camImages
                                .OfType<OMDroneProjectImage>()
                                .Where(img => !img.IsDropped && !img.IsDisabledOrFiltered) // But could be filtered or disabled
                                .Count();

                        // The date shown is the newest DateTaken among this camera's images.
                        DateTime lastFlightDateTaken = camImages.MaxBy(img => img.DateTaken).DateTaken;

                        OptimizedCameraCalibrationInfo[i].ImagesTotal = imagesTotal;
                        OptimizedCameraCalibrationInfo[i].ImagesUsed = imagesUsed;
                        // The value is a fraction, not a percentage: 45 used out of 50 images
                        // gives 0.9.
                        OptimizedCameraCalibrationInfo[i].ImagesPercentUsed = imagesUsed / (double)imagesTotal;
                        OptimizedCameraCalibrationInfo[i].DateTaken = lastFlightDateTaken.FormatDate();
                    }
                }
                catch (Exception ex)
                {
                    // The debugger stops here only when one is attached; otherwise the error is
                    // just logged. The row keeps any values set before the failure and
                    // placeholders for the rest.
                    if (System.Diagnostics.Debugger.IsAttached)
                        System.Diagnostics.Debugger.Break();
                    Drone2MapLogger.Error(ex, nameof(ReportContents), nameof(InitializeCameraCalibrationInfo), ServiceContracts.ApplicationLoggerType.Main);
                    Drone2MapLogger.Error("Error building report contents", nameof(ReportContents), nameof(InitializeCameraCalibrationInfo), ServiceContracts.ApplicationLoggerType.Main);
                }
            }

            return;
        }
    }
}
