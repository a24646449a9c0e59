/*
 * Declares what a raster data-sources module offers the rest of the desktop. Most calls are
 * asynchronous queries or validations on a raster layer, located by a repository ID plus a map
 * path and a layer path. Other calls project a cell size, convert geometry to and from a string
 * reference, update the display-slice UI, and expose a mensuration sub-service. The file also
 * defines SketchToolType, the numeric codes for sketch shapes and selectors.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Mensuration;
using ArcGIS.Desktop.Internal.DesktopService;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster
{
    public interface IInternalDataSourcesRasterModule
    {
        /// <summary>
        /// The repositoryID, mapPath and layerPath arguments travel together to name one layer, and
        /// the same triple recurs through most methods below.
        /// </summary>
        Task<INativePropertySet> QueryMultidimensionalInfoAsync(int repositoryID, string mapPath, string layerPath);
        Task<string[]> QueryFieldValuesAsync(int repositoryID, string mapPath, string layerPath, string fieldName);
        /// <summary>
        /// Like QueryFieldValuesAsync, but it also takes a geometry passed as a string, placed
        /// first rather than after the layer triple.
        /// </summary>
        Task<string[]> QueryFieldValuesAtLocationAsync(string geometry, int repositoryID, string mapPath, string layerPath, string fieldName);
        Task<bool> HasMultidimensionalTransposeAsync(int repositoryID, string mapPath, string layerPath);
        Task<string> GetImageSupportDataAsync(string dataConnectionXml);
        Task<string> GetImageSupportDataByPathAsync(string dataConnectionXml, string path);

        IInternalMensuration MensurationInternal { get; }

        Task ValidateCCDCAsync(int repositoryID, string mapPath, string layerPath, string dimension);
        Task ValidateLandTrendrAsync(int repositoryID, string mapPath, string layerPath, string dimension, int MinimumObservations);
        Task<string> QueryLayerMultidimensionalInfoAsync(LayerURI layerURI);
        /// <summary>
        /// Takes one cell size as cx and cy and returns two doubles through a Tuple, read as Item1
        /// and Item2.
        /// </summary>
        Task<Tuple<double, double>> ProjectCellsizeAsync(double cx, double cy, ArcGIS.Core.Internal.CIM.SpatialReference inSR, ArcGIS.Core.Internal.CIM.SpatialReference outSR, string extentXml);
        string CreateBinaryReferenceForGeometry(string mapPath, string layerPath, ArcGIS.Core.Geometry.Geometry geometry);
        ArcGIS.Core.Geometry.Geometry QueryGeometryFromBinaryReference(string mapPath, string layerPath, string geometryURI);
        void UpdateCurrentDisplaySliceUI(CIMRasterMultidimensionalDisplayDefinition displayDef);
    }

    /// <summary>
    /// The values are not contiguous: the shapes run from 0 (Point) to 7 (Polyline), None is -9 and
    /// the selectors start at 101. Looping over a numeric range or using values as array indices
    /// would miss or overrun entries.
    /// </summary>
    public enum SketchToolType
    {
        None = -9,
        Point = 0,
        Rectangle,
        Circle,
        Line,
        Polygon,
        Lasso,
        LineFixed,
        Polyline,
        /// <summary>
        /// SegmentSelector takes 102 implicitly, one past FeatureSelector, so inserting a member
        /// between them shifts its value.
        /// </summary>
        FeatureSelector = 101,
        SegmentSelector,
        /// <summary>
        /// The pages name the separator and the two selectors each in their own way; these are
        /// the same entries under those names.
        /// </summary>
        Separator = None,
        /// <summary>
        /// Several names share one value, so Enum.ToString on 101 returns just one of
        /// FeatureSelector, FeatureSelection, SelFeature, SelfTransform or SelectTrajectory, and
        /// which one is unspecified; compare by value, not by name.
        /// </summary>
        Separator_3 = None,
        FeatureSelection = FeatureSelector,
        SelFeature = FeatureSelector,
        SelfTransform = FeatureSelector,
        SelectTrajectory = FeatureSelector,
        SegmentSelection = SegmentSelector,
        SelectSegment = SegmentSelector,
        SelByRectangle = SegmentSelector,
    }
}
