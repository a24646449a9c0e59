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
    internal enum ProjectOutputFlags : ulong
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
        /// 2^24; the flags past it below use the remaining bits of the 64 (through 2^63), so a new
        /// flag has no free bit left and must be an alias of an existing one.
        /// </summary>
        SourceCanBeFeatureClass          = 16777216,   // Flag indicating that the source can be a feature class as per an FGDB, additionally the source can be a feature class directly in an fgdb, without a folder in between
        ArchiveOnReset                   = 1UL << 25,   // Flag indicating the product is archived (backed up) when the project is reset
        DisableDependencies              = 1UL << 26,   // Flag indicating the product's creation dependencies are not followed
        NotInSummary                     = 1UL << 27,   // Flag indicating the product is left out of the project summary
        NotInProjectFolderView           = 1UL << 28,   // Flag indicating the product is left out of the project folder view
        Hidden                           = 1UL << 29,   // Flag indicating the product is not shown to the user
        HideInViewer                     = 1UL << 30,   // Flag indicating the product is not shown in the viewer
        Global                           = 1UL << 31,   // Flag indicating the product belongs to the whole project rather than to a processing run
        CreateWrapperOnMissing           = 1UL << 32,   // Flag indicating a wrapper output is made when the product is missing
        RemoveOnInsufficientSource       = 1UL << 33,   // Flag indicating the product is removed when its source no longer suffices to make it
        CreateNewOnRestore               = 1UL << 34,   // Flag indicating the product is made anew when the project is restored
        SourceProductFileExtension       = 1UL << 35,   // Flag indicating the output takes the extension of its source product
        IsIntermediate                   = 1UL << 36,   // Flag indicating the product is an intermediate step of processing
        ExcludeFromInfrastructureFiles   = 1UL << 37,   // Flag indicating the product is left out of the project's infrastructure files
        IsSystemTaskOutput               = 1UL << 38,   // Flag indicating the product is made by a system task
        SaveInProject                    = 1UL << 39,   // Flag indicating the product is saved with the project
        SupportsMapLayer                 = 1UL << 40,   // Flag indicating the product can be a layer of a map
        ShowInOutputTab                  = 1UL << 41,   // Flag indicating the product is shown in the outputs tab
        ShowInProjectItems               = 1UL << 42,   // Flag indicating the product is shown in the project items
        ShowInBackups                    = 1UL << 43,   // Flag indicating the product is shown among the backups
        AlwaysShowInCatalog              = 1UL << 44,   // Flag indicating the product is always shown in the catalog
        HasSymbolizer                    = 1UL << 45,   // Flag indicating the product's layer has a symbolizer
        HasProductClassSchemaFile        = 1UL << 46,   // Flag indicating the product has a schema file of its feature class
        HasStatistics                    = 1UL << 47,   // Flag indicating the product has statistics
        HasColorMap                      = 1UL << 48,   // Flag indicating the product has a color map
        HasPreview                       = 1UL << 49,   // Flag indicating the product has a preview
        HasLayerRenderer                 = 1UL << 50,   // Flag indicating the product's layer has a renderer
        HasLayerFile                     = 1UL << 51,   // Flag indicating the product has a layer file
        HasLayerDefinition               = 1UL << 52,   // Flag indicating the product has a layer definition
        SupportsLayerLabeling            = 1UL << 53,   // Flag indicating the product's layer can be labeled
        Supports2DCreate                 = 1UL << 54,   // Flag indicating the product can be made for 2D maps
        Supports2DAnd3D                  = 1UL << 55,   // Flag indicating the product can be shown in 2D maps and 3D scenes
        Expandable                       = 1UL << 56,   // Flag indicating the product expands into its contents in the views
        IsGroup                          = 1UL << 57,   // Flag indicating the product groups other products
        InReport                         = 1UL << 58,   // Flag indicating the product is shown in the processing report
        ResetToDefault                   = 1UL << 59,   // Flag indicating the product is reset to its default when the project is reset
        NoBackupFilesAfterReset          = 1UL << 60,   // Flag indicating no backup files are kept after the project is reset
        ClippedOutput                    = 1UL << 61,   // Flag indicating the product is a clipped output
        GeneratesIndices                 = 1UL << 62,   // Flag indicating raster indices can be made from the product
        GeneratesRgbaProfile             = 1UL << 63,   // Flag indicating an RGBA profile can be made from the product

        // Aliases: the same flag under the names the products use.
        IsHidden                         = Hidden,
        Internal                         = ManagedInternalOutput,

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
