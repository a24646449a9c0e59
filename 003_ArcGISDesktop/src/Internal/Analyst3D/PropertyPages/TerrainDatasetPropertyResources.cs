/*
 * Translates property identifier strings into localized display text for terrain dataset
 * properties, using one lazily created shared instance. Label resolves identifiers for top-level
 * properties, while DisplayName resolves identifiers for data source and pyramid level entries,
 * and the two key sets do not overlap. Both lookups fall back to echoing the identifier, so an
 * unmapped key still displays as its raw text.
 */
using ArcGIS.Desktop.Internal.Analyst3D.LocalResources;

namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
	internal class TerrainDatasetPropertyResources : DatasetPropertyResources
	{
		#region Singleton

		private static TerrainDatasetPropertyResources _instance;

		private TerrainDatasetPropertyResources() { }

		public static TerrainDatasetPropertyResources Instance()
		{
			// The first call creates the instance and later calls reuse it; since the constructor
			// is private, this is the only way to obtain one.
			return _instance ?? (_instance = new TerrainDatasetPropertyResources());
		}

		#endregion

		public override string Label(string strId)
		{
			switch (strId)
			{
				// NAME is read from the shared Analyst3DRes strings, while every other key here is
				// read from TerrainDatasetRes.
				case "NAME": return Analyst3DRes.Name_Label;
                case "TILE_SIZE": return TerrainDatasetRes.TileSize_Label;
                case "DATA_SOURCE_COUNT": return TerrainDatasetRes.DataSourceCount_Label;
                case "PYRAMID_LEVELS": return TerrainDatasetRes.PyramidLevels_Label;
                case "TOTAL_POINTS": return TerrainDatasetRes.TotalPoints_Label;
                case "PYRAMID_WINDOWSIZE_METHOD" : return TerrainDatasetRes.WindowSize_Method_Label;
                case "PYRAMID_WINDOWSIZE_THRESHOLD" : return TerrainDatasetRes.WindowSize_Threshold_Label;
                case "PYRAMID_WINDOWSIZE_SECONDARY_THINNING" : return TerrainDatasetRes.WindowSize_SecondaryThinning_Label;
                case "CONSTRAINED_DELAUNAY" : return TerrainDatasetRes.Constrained_Delaunay_Label;

                // An unmapped id is returned unchanged, so "FOO" yields "FOO"; a null id also
                // lands here and returns null.
                default : return strId;
			}
		}

        /// <summary>
        /// Only data source and pyramid level keys are mapped here, so a Label key such as "NAME"
        /// comes back unchanged.
        /// </summary>
        public override string DisplayName(string strId)
        {
            switch (strId)
            {
                case "DATASOURCE_FEATURE_CLASS" : return TerrainDatasetRes.DataSource_FeatureClass;
                case "DATASOURCE_HEIGHT_SOURCE" : return TerrainDatasetRes.DataSource_HeightSource;
                case "DATASOURCE_GROUP" : return TerrainDatasetRes.DataSource_Group;
                case "DATASOURCE_SFTYPE" : return TerrainDatasetRes.DataSource_SFType;
                case "DATASOURCE_OVERVIEW" : return TerrainDatasetRes.DataSource_Overview;
                case "DATASOURCE_ANCHOR_POINTS" : return TerrainDatasetRes.DataSource_AnchorPoints;
                case "DATASOURCE_EMBEDDED": return TerrainDatasetRes.DataSource_Embedded;
                case "DATASOURCE_MIN_Z_TOLERANCE" : return TerrainDatasetRes.DataSource_Min_Z_Tolerance;
                case "DATASOURCE_MAX_Z_TOLERANCE" : return TerrainDatasetRes.DataSource_Max_Z_Tolerance;
                case "DATASOURCE_MIN_WINDOW_SIZE" : return TerrainDatasetRes.DataSource_Min_Window_Size;
                case "DATASOURCE_MAX_WINDOW_SIZE" : return TerrainDatasetRes.DataSource_Max_Window_Size;

                case "PYRAMID_LEVEL_ID" : return TerrainDatasetRes.PyramidLevel_Id;
                case "PYRAMID_LEVEL_Z_TOLERANCE" : return TerrainDatasetRes.PyramidLevel_ZTolerance;
                case "PYRAMID_LEVEL_WINDOW_SIZE" : return TerrainDatasetRes.PyramidLevel_WindowSize;
                case "PYRAMID_LEVEL_MAXIMUM_SCALE" : return TerrainDatasetRes.PyramidLevel_MaximumScale;

                default : return strId;
            }
        }
	}
}
