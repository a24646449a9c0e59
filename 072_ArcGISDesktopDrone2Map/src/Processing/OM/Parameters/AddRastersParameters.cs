/*
 * Collects the inputs for a geoprocessing call that adds rasters to the dataset named by
 * InMosaicDataset, and turns them into that tool's positional argument array. Every property is
 * marked with the Newtonsoft JsonIgnore attribute, so Newtonsoft serialization writes none of
 * them. GetGpToolParameters maps each boolean to a keyword pair and each -9999 sentinel to "#".
 * Equals and GetHashCode cover the same 22 properties, so instances can be compared or used as
 * keys.
 */
using System;
using ArcGIS.Core.Hosting;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using Newtonsoft.Json;
namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters
{
    internal class AddRastersParameters : BaseProcessingParameters
    {
        [JsonIgnore] public bool UpdateCellsizeRanges { get; set; } = true;
        [JsonIgnore] public bool UpdateBoundary { get; set; } = true;
        /// <summary>
        /// -9999 is the "not set" sentinel for the three integer limits. While a limit keeps that
        /// value, GetGpToolParameters sends "#" instead of the number. Any other value, including
        /// 0, is sent as its decimal text.
        /// </summary>
        [JsonIgnore] public int MaximumPyramidLevels { get; set; } = -9999;
        [JsonIgnore] public int MaximumCellSize { get; set; } = -9999;
        [JsonIgnore] public int MinimumDimension { get; set; } = -9999;
        /// <summary>
        /// "#" is the default for the optional string arguments and is passed to the tool
        /// unchanged.
        /// </summary>
        [JsonIgnore] public string SpatialReference { get; set; } = "#";
        [JsonIgnore] public string Filter { get; set; } = "#";
        [JsonIgnore] public bool SubFolder { get; set; } = true;
        /// <summary>
        /// This keyword is passed verbatim, and nothing here limits it to known values.
        /// </summary>
        [JsonIgnore] public string DuplicateItemsAction { get; set; } = "EXCLUDE_DUPLICATES";
        [JsonIgnore] public string OperationDescription { get; set; } = "#";
        [JsonIgnore] public string AuxInputs { get; set; } = "#";
        [JsonIgnore] public string CacheLocation { get; set; } = "#";
        /// <summary>
        /// These three property sets are never placed in the tool arguments and take no part in
        /// Equals or GetHashCode.
        /// </summary>
        [JsonIgnore] public INativePropertySet CurrentParameters { get; set; }
        [JsonIgnore] public INativePropertySet OrientationParameters { get; set; }
        [JsonIgnore] public INativePropertySet CameraProperties { get; set; }
        [JsonIgnore] public string InMosaicDataset { get; set; }
        [JsonIgnore] public string RasterType { get; set; }
        [JsonIgnore] public string InputPath { get; set; }
        /// <summary>
        /// The booleans from here down default to false, so the tool receives their NO_ keyword
        /// unless they are set.
        /// </summary>
        [JsonIgnore] public bool UpdateOverviews { get; set; }
        [JsonIgnore] public bool BuildPyramids { get; set; } 
        [JsonIgnore] public bool CalculateStatistics { get; set; } 
        [JsonIgnore] public bool BuildThumbnails { get; set; }
        [JsonIgnore] public bool ForceSpatialReference { get; set; } 
        [JsonIgnore] public bool EstimateStatistics { get; set; }
        [JsonIgnore] public bool EnablePixelCache { get; set; }
        
        /// <summary>
        /// The arguments are positional and must match the tool's argument list, so moving one
        /// entry shifts every later argument. For example, with the defaults and
        /// MaximumPyramidLevels set to 3, the seventh entry is "3" while the eighth and ninth stay
        /// "#".
        /// </summary>
        public object[] GetGpToolParameters()
        {
            return new object[]
            {
                InMosaicDataset, RasterType, InputPath, UpdateCellsizeRanges ? "UPDATE_CELL_SIZES" : "NO_CELL_SIZES",
                UpdateBoundary ? "UPDATE_BOUNDARY" : "NO_BOUNDARY", UpdateOverviews ? "UPDATE_OVERVIEWS" : "NO_OVERVIEWS",
                MaximumPyramidLevels == -9999 ? "#" : $"{MaximumPyramidLevels}",
                MaximumCellSize == -9999 ? "#" : $"{MaximumCellSize}", MinimumDimension == -9999 ? "#" : $"{MinimumDimension}",
                SpatialReference, Filter, SubFolder ? "SUBFOLDERS" : "NO_SUBFOLDERS", DuplicateItemsAction,
                BuildPyramids ? "BUILD_PYRAMIDS" : "NO_PYRAMIDS", CalculateStatistics ? "CALCULATE_STATISTICS" : "NO_STATISTICS",
                BuildThumbnails ? "BUILD_THUMBNAILS" : "NO_THUMBNAILS", OperationDescription,
                ForceSpatialReference ? "FORCE_SPATIAL_REFERENCE" : "NO_FORCE_SPATIAL_REFERENCE",
                EstimateStatistics ? "ESTIMATE_STATISTICS" : "NO_STATISTICS", AuxInputs,
                EnablePixelCache ? "USE_PIXEL_CACHE" : "NO_PIXEL_CACHE",CacheLocation
            };
        }
        
        /// <summary>
        /// The pattern match also accepts instances of derived types. Strings compare by value, and
        /// the three property sets are left out.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is AddRastersParameters other &&
                   InMosaicDataset == other.InMosaicDataset &&
                   RasterType == other.RasterType &&
                   InputPath == other.InputPath &&
                   UpdateCellsizeRanges == other.UpdateCellsizeRanges &&
                   UpdateBoundary == other.UpdateBoundary &&
                   UpdateOverviews == other.UpdateOverviews &&
                   MaximumPyramidLevels == other.MaximumPyramidLevels &&
                   MaximumCellSize == other.MaximumCellSize &&
                   MinimumDimension == other.MinimumDimension &&
                   SpatialReference == other.SpatialReference &&
                   Filter == other.Filter &&
                   SubFolder == other.SubFolder &&
                   DuplicateItemsAction == other.DuplicateItemsAction &&
                   BuildPyramids == other.BuildPyramids &&
                   CalculateStatistics == other.CalculateStatistics &&
                   BuildThumbnails == other.BuildThumbnails &&
                   OperationDescription == other.OperationDescription &&
                   ForceSpatialReference == other.ForceSpatialReference &&
                   EstimateStatistics == other.EstimateStatistics &&
                   AuxInputs == other.AuxInputs &&
                   EnablePixelCache == other.EnablePixelCache &&
                   CacheLocation == other.CacheLocation;
        }

        public override int GetHashCode()
        {
            // This hashes exactly the fields that Equals compares, so equal instances produce
            // equal hash codes.
            HashCode hash = new HashCode();
            hash.Add(InMosaicDataset);
            hash.Add(RasterType);
            hash.Add(InputPath);
            hash.Add(UpdateCellsizeRanges);
            hash.Add(UpdateBoundary);
            hash.Add(UpdateOverviews);
            hash.Add(MaximumPyramidLevels);
            hash.Add(MaximumCellSize);
            hash.Add(MinimumDimension);
            hash.Add(SpatialReference);
            hash.Add(Filter);
            hash.Add(SubFolder);
            hash.Add(DuplicateItemsAction);
            hash.Add(BuildPyramids);
            hash.Add(CalculateStatistics);
            hash.Add(BuildThumbnails);
            hash.Add(OperationDescription);
            hash.Add(ForceSpatialReference);
            hash.Add(EstimateStatistics);
            hash.Add(AuxInputs);
            hash.Add(EnablePixelCache);
            hash.Add(CacheLocation);
            return hash.ToHashCode();
        }
    }
}
