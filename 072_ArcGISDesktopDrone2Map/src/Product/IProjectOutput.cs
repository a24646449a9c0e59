using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Util;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// Flags that may be set on <see cref="IProjectOutput"/>, used by <see cref="IProjectOutput.HasFlag(ProjectOutputFlags)"/>
    /// to query the flags of that project output
    /// </summary>
    internal enum ProjectOutputFlags
    {
        /// <summary>
        /// Bit values, so flags combine with OR and are tested with HasFlag; for example 8 | 16 =
        /// 24 means not added to maps and deleted from disk on removal.
        /// </summary>
        None                                  = 0,    // No flag

        ElevationSurfaceCreateTrigger         = 1,    // Flag indicating this output should trigger creation of a new elevation surface in the project
        DoNotClip                             = 2,    // Flag indicating this product should a region to be clipped on the project's AoI. 
        TaskDerivedOutput                     = 4,    // Flag indicating this output is a product created by a sequence of tasks, rather than task 
        DoNotAddToMaps                        = 8,    // Flag indicating this output should not be added to any maps
        AutoDeleteFromDiskOnRemove            = 16,   // Flag indicating this output should delete its data from disk if removed from its project
        MapAddableRefreshSourceOnAdd          = 32,   // Flag indicating this output should refresh its source data if the callee is an IProjectOutput and has this flag, if the callee is an IProcessingTask, it is generally enough to call .Reset() on the task
        ManagedInternalOutput                 = 64,   // Flag indicating this output is internal to the project and should hide it from the contents pane
        AutoAddCatalogable                    = 128,  // Flag indicating this output should automatically be added to the catalog
        Product2DOptions                      = 256,  // Flag indicating this product should have 2D export options
        Product3DOptions                      = 512,  // Flag indicating this product should have 3D export options 
        SetRasterLayerSymbology              = 1024,  // Flag indicating this product should symbolize its raster (or similar data) with a DRG
        AuxFilesOnlyOutput                    = 2048,  // Flag indicating this output should not be copied to project outputs and only that its auxiliary files be added
        InspectionDataOutput                  = 4096,  // Future Use
        ElevationSource                       = 8192,  // Flag indicating that this is an elevation source
        LayerEditable                        = 16384,  // Flag indicating that the layer that results from the product should be editable
        LayerNotSelectable                   = 32768,  // Flag indicating that the layer results from the product should not be selectable
        UnsupportedOutput                    = 65536,  // Flag indicating that this is an output that is no longer supported and should be removed from use
        NoSceneSupport                      = 131072,  // Flag indicating that this is an output that should not attempt to use the GP tools to add to the scene view
        No2DMapSupport                      = 262144,  // Flag indicating that this is an output that does not support the older GP tool for adding a feature class to a map
        /// <summary>
        /// AlwaysCreateInPlace and BlockCreateInPlace pull opposite ways, so an output is not meant
        /// to set both.
        /// </summary>
        AlwaysCreateInPlace                = 524288,   // Flag indicating that the product should never be non-destructively copied
        BlockCreateInPlace                = 1048576,   // Flag indicating that the product should always be non-destructively copied
        RealityEngineProduced             = 2097152,   // Flag indicating that the product was created by a Reality Engine
        BlockBackups                      = 4194304,   // Flag indicating that there should NOT be an automatic backup made of the product when removing it from the project
        BackupOnlyAuxFiles                = 8388608,   // Flag indicating that only the aux files should be backed up during a depenency removal operation
        /// <summary>
        /// Highest flag is 2^24; a new flag needs the next free power of two, 33554432.
        /// </summary>
        SourceCanBeFeatureClass          = 16777216    // Flag indicating that the source can be a feature class as per an FGDB, additionally the source can be a feature class directly in an fgdb, without a folder in between

    }

    /// <summary>
    /// Common contract for all products of a project: flags, names, paths, settings and copying
    /// into the project.
    /// </summary>
    internal interface IProjectOutput
    {
        /// <summary>
        /// Flags are fixed by the output type and are not serialized.
        /// </summary>
        [JsonIgnore]
        ProjectOutputFlags Flags { get; }

        bool AllowSpacesInOutputName { get; }

        Drone2MapLicenseLevelEnum MinimumLicenseLevel { get; }

        void AddProperty(string name, object value);

        [JsonIgnore]
        IReadOnlyDictionary<string, object> Properties { get; }

        void RemoveProperty(string name);
        void SaveOptions(object value);
        string ToPropertyString(object obj);
        bool OutputParameterIsTrue(string propertyName);

        DateTime CreatedTime { get; }

        Task<string> GetProjectOutputContainingFolderAsync(IDroneProject project);
        Task DeleteFromDiskAsync(IDroneProject project);
        Task OnRemovedAsync(IDroneProject project);
        Task<string> GetProjectOutputTargetPathAsync(IDroneProject droneProject);
        /// <summary>
        /// The flags value selects overwrite, source deletion or in-place creation; default None.
        /// </summary>
        Task<bool> CopyToAsync(IDroneProject droneProject, CreateProjectOutputFlags flags = CreateProjectOutputFlags.None);

        void AddSourceAuxFiles(IList<string> auxFilePaths);
        void AddSourceAuxFile(string auxFilePath);
        bool HasFlag(ProjectOutputFlags flag);

        string Label { get; }

        /// <summary>
        /// Not serialized, so it is derived when needed.
        /// </summary>
        [JsonIgnore]
        string OutputName { get; }

        bool PrependProjectNameToOutput { get; }
        string DefaultExtension { get; }
        ProjectProductDataTypeEnum DataType { get; }
        ProjectProductTypeEnum Type { get; }
        string OutputPath { get; }
        string OriginatingProductPath { get; }
        /// <summary>
        /// The only settable path here, so the source can be pointed elsewhere after creation.
        /// </summary>
        string SourceProductPath { get; set; }
        IReadOnlyList<string> SourceAuxFiles { get; }
        IReadOnlyList<string> AuxFiles { get; }

        OutputProductInfo AsInfo();

        bool AreDuplicatesAllowed { get; }

        Task<bool> OutputExistsAsync();
    }

    /// <summary>
    /// The converter handles unknown strings; Unknown sits before Json, so ordinals here are not
    /// stable names.
    /// </summary>
    [JsonConverter(typeof(UnknownHandlingStringEnumConverter))]
    public enum ProductOutputFormatsEnum
    {
        Tiff,
        Crf,
        Shp,
        Las,
        Zlas,
        Ply,
        Pdf,
        Dxf,
        Kml,
        Mrf,
        Osgb,
        Fbx,
        Xyz,
        Slpk,
        Unknown,
        Json,
        /// <summary>
        /// Raster formats that the raster products may be written in as well (cloud optimized
        /// GeoTIFF, JPEG, PNG).
        /// </summary>
        Tiff5Cog,
        Jpeg,
        Png,
    }

    /// <summary>
    /// EnumMember strings are what is serialized; ClippedPointCloud is written as "Virtual Point
    /// Cloud".
    /// </summary>
    [JsonConverter(typeof(UnknownHandlingStringEnumConverter))]
    public enum ProjectProductDataTypeEnum
    {
        [System.Runtime.Serialization.EnumMember(Value = "Processing Point Cloud")]
        ProcessingPointCloud,

        [System.Runtime.Serialization.EnumMember(Value = "FGDB Table")]
        FgdbTable,

        [System.Runtime.Serialization.EnumMember(Value = "Mosaic Dataset")]
        MosaicDataset,

        [System.Runtime.Serialization.EnumMember(Value = "Flight Lines")]
        FlightLines,

        [System.Runtime.Serialization.EnumMember(Value = "Image Centers")]
        ImageCenters,

        [System.Runtime.Serialization.EnumMember(Value = "Clipped Raster")]
        ClippedRaster,

        [System.Runtime.Serialization.EnumMember(Value = "Clipped Vector")]
        ClippedVector,

        [System.Runtime.Serialization.EnumMember(Value = "Clipped Mesh")]
        ClippedMesh,

        [System.Runtime.Serialization.EnumMember(Value = "Virtual Point Cloud")]
        ClippedPointCloud,

        [System.Runtime.Serialization.EnumMember(Value = "Clipped Virtual Raster")]
        ClippedVirtualRaster,

        [System.Runtime.Serialization.EnumMember(Value = "Raster")]
        Raster,

        [System.Runtime.Serialization.EnumMember(Value = "Mrf")]
        MrfRaster,

        [System.Runtime.Serialization.EnumMember(Value = "Virtual Raster")]
        VirtualRaster,

        [System.Runtime.Serialization.EnumMember(Value = "Vector")]
        Vector,

        [System.Runtime.Serialization.EnumMember(Value = "PointCloud")]
        PointCloud,

        [System.Runtime.Serialization.EnumMember(Value = "Mesh")]
        Mesh,

        [System.Runtime.Serialization.EnumMember(Value = "Tiles")]
        Tiles,

        [System.Runtime.Serialization.EnumMember(Value = "Shapefile")]
        Shapefile,

        [System.Runtime.Serialization.EnumMember(Value = "Folder")]
        Folder,

        [System.Runtime.Serialization.EnumMember(Value = "PDF")]
        Pdf,

        [System.Runtime.Serialization.EnumMember(Value = "JSON")]
        Json,

        [System.Runtime.Serialization.EnumMember(Value = "Unknown")]
        Unknown,

        [System.Runtime.Serialization.EnumMember(Value = "Html")]
        Html,

        [System.Runtime.Serialization.EnumMember(Value = "Csv")]
        Csv,

        [System.Runtime.Serialization.EnumMember(Value = "Spectral Index Layer")]
        SpectralIndexLayer,

        [System.Runtime.Serialization.EnumMember(Value = "File")]
        File,

        [System.Runtime.Serialization.EnumMember(Value = "Gaussian Splats")]
        GaussianSplats
    }

    [JsonConverter(typeof(UnknownHandlingStringEnumConverter))]
    public enum ProjectProductDelimitersEnum
    {
        [System.Runtime.Serialization.EnumMember(Value = "Space")]
        Space,

        [System.Runtime.Serialization.EnumMember(Value = "Tab")]
        Tab,

        [System.Runtime.Serialization.EnumMember(Value = "Comma")]
        Comma,

        [System.Runtime.Serialization.EnumMember(Value = "Semicolon")]
        Semicolon
    }

    /// <summary>
    /// Clipped and unclipped groups are separate members for each of DSM and 3D.
    /// </summary>
    internal enum PointCloudGrouping
    {
        CloudDSM,
        Cloud3D,
        ClippedCloudDSM,
        ClippedCloud3D
    }
}
