/*
 * Supplies shared string keys for oriented imagery dataset settings, such as distances, camera
 * angles, field of view, path prefixes and suffixes, and field names. Each key is a public static
 * field holding a camelCase name and is read through the class without an instance.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.OrientedImageryDataset
{
  /// <summary>
  /// Holds no instance state; every member is a static key string.
  /// </summary>
  public class OrientedImageryUtil
  {
    public static string MaximumDistanceKey = "maximumDistance";
    public static string VerticalSearchRangeKey = "verticalSearchRange";
    public static string FootprintItemKey = "footprintItem";
    public static string ElevationSourceKey = "elevationSource";
    public static string CoveragePercentKey = "coveragePercent";
    public static string HorizontalMeasurementUnitKey = "horizontalMeasurementUnit";
    public static string VerticalMeasurementUnitKey = "verticalMeasurementUnit";
    public static string TimeIntervalUnitKey = "timeIntervalUnit";
    public static string OrientedImageryTypeKey = "orientedImageryType";
    /// <summary>
    /// Camera orientation and field-of-view keys; the HFOV and VFOV field names are abbreviated
    /// while their values spell out the full names.
    /// </summary>
    public static string CameraHeadingKey = "cameraHeading";
    public static string CameraPitchKey = "cameraPitch";
    public static string CameraRollKey = "cameraRoll";
    public static string CameraHeightKey = "cameraHeight";
    public static string HFOVKey = "horizontalFieldOfView";
    public static string VFOVKey = "verticalFieldOfView";
    public static string NearDistanceKey = "nearDistance";
    public static string FarDistanceKey = "farDistance";
    public static string ImageRotationKey = "imageRotation";
    public static string OrientationAccuracyKey = "orientationAccuracy";
    /// <summary>
    /// Path keys come in prefix and suffix pairs for images, depth images and DEMs.
    /// </summary>
    public static string ImagePathPrefixKey = "imagePathPrefix";
    public static string ImagePathSuffixKey = "imagePathSuffix";
    public static string DepthImagePathPrefixKey = "depthImagePathPrefix";
    public static string DepthImagePathSuffixKey = "depthImagePathSuffix";
    public static string DemPathPrefixKey = "demPathPrefix";
    public static string DemPathSuffixKey = "demPathSuffix";
    /// <summary>
    /// The last four keys each end in "Field" in both name and value.
    /// </summary>
    public static string ImageGeometryFieldKey = "imageGeometryField";
    public static string ImageReferenceFieldKey = "imageReferenceField";
    public static string ReferenceIDFieldKey = "referenceIDField";
    public static string SequenceOrderFieldKey = "sequenceOrderField";
  }
}
