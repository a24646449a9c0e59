/*
 * Names twelve kinds of group layer; Vector, the first, is the default value.
 */
namespace ArcGIS.Desktop.Drone2Map.Project;

internal enum GroupLayerTypeEnum
{
    Vector,
    ClippedVector,
    ClippedImagery,
    ClippedDEM,
    Imagery,
    DEMProducts,
    ThreeD,
    ProjectData,
    PreprocessingData,
    MapNotes,
    ClippedThreeD,
    Inspection
}
