/*
 * Writes a project's images to a CSV file and reports the outcome in a response object instead of
 * throwing. Export first checks that the project has an image list. It then writes a fixed header
 * and one line per image, each produced by that image's ExportGpsRecord, from either the caller's
 * subset or all project images. Any exception during writing is logged and becomes a failed
 * response with a user-facing message; ImageExportResponse just carries the flag and message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ArcGIS.Desktop.Drone2Map.Extensions;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;

namespace ArcGIS.Desktop.Drone2Map.Image
{
    class DroneProjectImageExporter : IDroneProjectImageExporter
    {
        public IImageExportResponse Export(IDroneProject project, string outputFile, IEnumerable<ProjectImageInfo> onlyThese = null)
        {
            var imageExportResponse = new ImageExportResponse();
            // A null project or null image list fails before the file is opened, so no existing
            // file is overwritten.
            if (project?.ProjectImages == null)
            {
                imageExportResponse.Success = false;
                imageExportResponse.Message = Messages.CannotExportImageCSV;
                Drone2MapLogger.Error(imageExportResponse.Message);
                return imageExportResponse;
            }
            
            try
            {
                var exportHeader = "imagename,datetaken,filename,latitude,longitude,altitude,yaw,pitch,adjusted,status,x_accuracy,y_accuracy,z_accuracy";

                // Passing false overwrites an existing file rather than appending to it.
                using (var writer = new StreamWriter(outputFile, false))
                {
                    writer.WriteLine(exportHeader);
                    // Any non-null subset replaces the full list, so an empty subset yields a file
                    // containing only the header.
                    var imagesToExport = onlyThese?.ToList();
                    foreach (var projectImageInfo in imagesToExport ?? project.ProjectImages)
                    {
                        // Null entries are skipped without writing blank lines.
                        if (projectImageInfo != null)
                        {
                            // export CSV, WKIDS are set here
                            var record = projectImageInfo.ExportGpsRecord();
                            writer.WriteLine(record);
                        }
                    }
                    writer.Flush();
                    writer.Close();
                }

                imageExportResponse.Success = true;
                return imageExportResponse;
            }
            catch (Exception error)
            {
                // Access-denied errors get their own message and every other failure shares a
                // generic one. The exception details go only to the log, not into the response.
                string message = error is UnauthorizedAccessException ? Messages.CannotSaveUnauthorizedAccess : Messages.ErrorWhileTryingToExportImages;
                Drone2MapLogger.Error(error, nameof(DroneProjectImageExporter), nameof(Export));
                imageExportResponse.Success = false;
                imageExportResponse.Message = message;
                return imageExportResponse;
            }
        }
    }

    public class ImageExportResponse : IImageExportResponse
    {
        public bool Success { get; set; }
        public string Message { get; set; }
    }
}
