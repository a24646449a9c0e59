using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Interfaces;
using ArcGIS.Desktop.Drone2Map.Properties;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// A raster product (an orthomosaic, an elevation model, an index). Once the raster is in the
    /// project its no-data value is set (when it has one) and its pyramids are built, both with
    /// geoprocessing when the project can run it.
    /// </summary>
    internal abstract class RasterOutput : ProjectOutput, IRasterOutput
    {
        protected RasterOutput()
        {
            DataType = ProjectProductDataTypeEnum.Raster;
            DefaultExtension = Constants.c_TiffExtension;
        }

        /// <summary>
        /// The raster's no-data value, set on it after the copy; null leaves the raster's own.
        /// </summary>
        [JsonIgnore]
        public double? NoDataValue { get; protected set; }

        /// <summary>
        /// Whether pyramids are built for the raster (an engine that writes its own turns it off).
        /// </summary>
        [JsonIgnore]
        public virtual bool BuildPyramids => true;

        [JsonIgnore]
        protected virtual bool BuildPyramidsOnAfterCopy => BuildPyramids;

        [JsonIgnore]
        protected virtual bool SetNodataOnAfterCopy => NoDataValue.HasValue;

        /// <summary>
        /// The compression of the raster's pyramids: JPEG for imagery of the project's own quality,
        /// DEFAULT otherwise (elevation rasters use a lossless one).
        /// </summary>
        public virtual string GetPyramidCompression(IDroneProject droneProject) => "DEFAULT";

        /// <summary>
        /// The raster's band count, read from its TIFF header (samples per pixel); 0 when the raster
        /// is not a TIFF file or cannot be read.
        /// </summary>
        public Task<int> GetBandCountAsync()
        {
            var path = OutputPath;
            if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
                return Task.FromResult(0);
            return Task.Run(() =>
            {
                try
                {
                    var directories = MetadataExtractor.ImageMetadataReader.ReadMetadata(path);
                    var ifd0 = directories.OfType<MetadataExtractor.Formats.Exif.ExifIfd0Directory>().FirstOrDefault();
                    if (ifd0 != null && MetadataExtractor.DirectoryExtensions.TryGetInt32(ifd0, MetadataExtractor.Formats.Exif.ExifDirectoryBase.TagSamplesPerPixel, out var samples))
                        return samples;
                    // A TIFF without the tag has one sample per pixel.
                    return ifd0 != null ? 1 : 0;
                }
                catch (Exception ex) when (ex is IOException || ex is MetadataExtractor.ImageProcessingException)
                {
                    Drone2MapLogger.Warn(ex, nameof(RasterOutput), nameof(GetBandCountAsync));
                    return 0;
                }
            });
        }

        protected override async Task OnAfterCopyFilesAsync(IDroneProject project)
        {
            await base.OnAfterCopyFilesAsync(project);
            if (project is not IGeoprocessingProject gpProject || string.IsNullOrWhiteSpace(OutputPath))
                return;

            var tools = new List<GPToolInfo>();
            if (SetNodataOnAfterCopy && NoDataValue.HasValue)
            {
                tools.Add(new GPToolInfo(GeoprocessingLabels.SettingNoData, "management.SetRasterProperties", ProjectWorkflowCategory.Product,
                    Geoprocessing.MakeValueArray(OutputPath, "#", "#", "#", "#", "#", "#", "#",
                        "ALL " + NoDataValue.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)),
                    GPExecuteToolFlags.GPThread));
            }
            if (BuildPyramidsOnAfterCopy)
            {
                tools.Add(new GPToolInfo(GeoprocessingLabels.BuildingPyramids, Constants.c_BuildPyramids_management, ProjectWorkflowCategory.Product,
                    Geoprocessing.MakeValueArray(OutputPath, "-1", "NONE", "NEAREST", GetPyramidCompression(project), "75", "OVERWRITE"),
                    GPExecuteToolFlags.GPThread));
            }
            if (tools.Count == 0)
                return;
            if (!await gpProject.ExecuteGPToolsAsync(tools, GPExecuteToolFlags.GPThread))
            {
                Drone2MapLogger.Warn($"Pyramids or no-data could not be set on {OutputPath}", nameof(RasterOutput), nameof(OnAfterCopyFilesAsync));
                return;
            }

            // The pyramids are kept beside the raster as its auxiliary files.
            foreach (var aux in new[] { OutputPath + ".ovr", OutputPath + ".aux.xml" }.Where(File.Exists))
            {
                var normalized = FileUtils.Instance.NormalizePath(aux);
                if (!_auxFiles.Contains(normalized, StringComparer.OrdinalIgnoreCase))
                    _auxFiles.Add(normalized);
            }
        }
    }
}
