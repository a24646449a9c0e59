/*
 * Defines the enums that name voxel layer concepts: slice orientations, plane sets, per-item
 * properties for slices, sections and isosurfaces, renderer types, stretch renderer settings, and
 * edit tools. None sets explicit values, so each member's integer is its zero-based position in
 * its list.
 */
namespace ArcGIS.Desktop.Internal.DesktopService
{
    internal enum VoxelSliceType
    {
        Horizontal,
        Vertical,
        Corner
    }

    internal enum VoxelPlaneSet
    {
        Shell,
        DynamicSection
    }

    internal enum VoxelSliceProperty
    {
        Visibility,
        Name
    }

    internal enum VoxelStaticSectionProperty
    {
        Visibility,
        Name,
        Expanded
    }

    internal enum VoxelDynamicSectionProperty
    {
        Visibility,
        Name
    }

    internal enum VoxelIsosurfaceProperty
    {
        Visibility,
        Name,
        Color,
        Value,
        IsCustomColor,
        IsPinned,
        Sliceable
    }

    internal enum VoxelRendererType
    {
        /// <summary>
        /// UnknownRenderer takes 0, so a default-initialized VoxelRendererType reads as unknown.
        /// </summary>
        UnknownRenderer,
        StretchRenderer,
        UniqueValueRenderer
    }

    internal enum VoxelStretchRendererProperty
    {
        ColorRamp,
        MinLabel,
        MaxLabel,
        UseTransparencyStops,
        ColorRangeMax,
        ColorRangeMin,
        DataFilterMax,
        DataFilterMin,
        IsDataFilterEnabled,
        ShowFullDataRange,
        NumberFormat
    }

    internal enum VoxelEditTool
    {
        CreateHorizontalSlice,
        CreateVerticalSlice,
        PushPull,
        Orient,
        Tilt,
        CreateHorizontalDynamicSection,
        CreateVerticalDynamicSection
    }
}
