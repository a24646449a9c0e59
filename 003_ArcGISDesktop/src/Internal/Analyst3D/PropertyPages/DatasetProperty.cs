/*
 * Holds string constants used as property keys for a surface dataset, grouped as dataset-level
 * keys, pyramid window-size keys, data-source keys and per-pyramid-level keys. Every value is an
 * upper-case token with underscores. A constant's name and its value do not always match word for
 * word, so code should refer to the constant rather than retype the string.
 */
namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
    /// <summary>
    /// Being static with only const fields, the class is never instantiated, and each constant's
    /// value is compiled into the code that uses it, so changing a value means rebuilding those
    /// callers.
    /// </summary>
    internal static class DatasetProperty
    {
        // Dataset level
        public const string DS_Name = "NAME";
        public const string DS_Location = "LOCATION";
        public const string DS_IsDelaunay = "IS_DELAUNAY";
        public const string DS_Version = "VERSION";
        public const string DS_Size = "DATA_SIZE";
        /// <summary>
        /// DS_Extents maps to the singular key "EXTENT". Its units live under the separate XY_UNIT
        /// and Z_UNIT keys that follow.
        /// </summary>
        public const string DS_Extents = "EXTENT";
        public const string DS_Extent_XY_Unit = "XY_UNIT";
        public const string DS_Extent_Z_Unit = "Z_UNIT";
        public const string DS_SpatialReference = "SPATIAL_REFERENCE";
        /// <summary>
        /// Node, edge and triangle keys follow one pattern: a total count, an outside count, then a
        /// has-tags key, with the soft and hard edge keys between the edge and triangle groups.
        /// </summary>
        public const string DS_NodeCount = "NODE_COUNT";
        public const string DS_OutsideNodeCount = "OUTSIDE_NODE_COUNT";
        public const string DS_NodeHasTags = "NODE_HAS_TAGS";
        public const string DS_EdgeCount = "EDGE_COUNT";
        public const string DS_OutsideEdgeCount = "OUTSIDE_EDGE_COUNT";
        public const string DS_EdgeHasTags = "EDGE_HAS_TAGS";
        public const string DS_HasSoftEdge = "HAS_SOFT_EDGE";
        public const string DS_HasHardEdge = "HAS_HARD_EDGE";
        public const string DS_TriangleCount = "TRIANGLE_COUNT";
        public const string DS_OutsideTriangleCount = "OUTSIDE_TRIANGLE_COUNT";
        public const string DS_TriangleHasTags = "TRIANGLE_HAS_TAGS";
        public const string DS_TileSize = "TILE_SIZE";
        public const string DS_TileRows = "TILE_ROWS";
        public const string DS_TileColumns = "TILE_COLUMNS";
        public const string DS_DataSourceCount = "DATA_SOURCE_COUNT";
        public const string DS_PyramidType = "PYRAMID_TYPE";
        public const string DS_PyramidLevels = "PYRAMID_LEVELS";
        public const string DS_TotalPoints = "TOTAL_POINTS";
        public const string DS_Constrained_Delaunay = "CONSTRAINED_DELAUNAY";

        /// <summary>
        /// Status keys, kept apart from the descriptive dataset keys above.
        /// </summary>
        public const string DS_Status_IsValid = "DATASET_IS_VALID";
        public const string DS_Status_IsDirty = "DATASET_IS_DIRTY";

        // Dataset level, for random/global pyramid
        public const string DataSet_WindowSize_Method = "PYRAMID_WINDOWSIZE_METHOD";
        /// <summary>
        /// These window-size keys hold dataset-wide settings, while the DataSource_ min and max
        /// window-size keys below are kept per data source.
        /// </summary>
        public const string DataSet_WindowSize_SecondaryThinning = "PYRAMID_WINDOWSIZE_SECONDARY_THINNING";
        public const string DataSet_WindowSize_Threshold = "PYRAMID_WINDOWSIZE_THRESHOLD";

        // Data source level
        public const string DataSource_FeatureClass = "DATASOURCE_FEATURE_CLASS";
        public const string DataSource_HeightSource = "DATASOURCE_HEIGHT_SOURCE";
        public const string DataSource_Group = "DATASOURCE_GROUP";
        public const string DataSource_SFType = "DATASOURCE_SFTYPE";
        public const string DataSource_Overview = "DATASOURCE_OVERVIEW";
        public const string DataSource_AnchorPoints = "DATASOURCE_ANCHOR_POINTS";
        public const string DataSource_Embedded = "DATASOURCE_EMBEDDED";
        /// <summary>
        /// Z tolerance and window size each come as a min and max pair of keys.
        /// </summary>
        public const string DataSource_Min_Z_Tolerance = "DATASOURCE_MIN_Z_TOLERANCE";
        public const string DataSource_Max_Z_Tolerance = "DATASOURCE_MAX_Z_TOLERANCE";
        public const string DataSource_Min_Window_Size = "DATASOURCE_MIN_WINDOW_SIZE";
        public const string DataSource_Max_Window_Size = "DATASOURCE_MAX_WINDOW_SIZE";

        // per pyramid level
        public const string PyramidLevel_Id = "PYRAMID_LEVEL_ID";
        public const string PyramidLevel_ZTolerance = "PYRAMID_LEVEL_Z_TOLERANCE";
        public const string PyramidLevel_WindowSize = "PYRAMID_LEVEL_WINDOW_SIZE";
        public const string PyramidLevel_MaximumScale = "PYRAMID_LEVEL_MAXIMUM_SCALE";
    }
}
