/*
 * Translates property identifier strings into localized labels for TIN dataset properties, served
 * from one lazily created shared instance. Only Label is overridden here; NAME comes from the
 * shared Analyst3DRes strings and every other mapped key from TinDatasetRes.
 */
using ArcGIS.Desktop.Internal.Analyst3D.LocalResources;

namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
	internal class TinDatasetPropertyResources : DatasetPropertyResources
	{
		#region Singleton

		private static TinDatasetPropertyResources _instance;

		private TinDatasetPropertyResources() { }

		public static TinDatasetPropertyResources Instance()
		{
			// The first call creates the instance and later calls reuse it; the private
			// constructor leaves this as the only way to obtain one.
			return _instance ?? (_instance = new TinDatasetPropertyResources());
		}

		#endregion

		public override string Label(string strId)
		{
			switch (strId)
			{
				case "NAME": return Analyst3DRes.Name_Label;
                case "LOCATION": return TinDatasetRes.Location_Label;
                case "IS_DELAUNAY" : return TinDatasetRes.DelaunayConforming_Label;

                case "VERSION" : return TinDatasetRes.Version_Label;
                case "DATA_SIZE" : return TinDatasetRes.Size_Label;
                case "NODE_COUNT" : return TinDatasetRes.Inside_Nodes_Label;
                case "OUTSIDE_NODE_COUNT" : return TinDatasetRes.Outside_Nodes_Label;
                case "NODE_HAS_TAGS" : return TinDatasetRes.Node_HasTags_Label;
                case "EDGE_COUNT" : return TinDatasetRes.Inside_Edges_Label;
                case "OUTSIDE_EDGE_COUNT" : return TinDatasetRes.Outside_Edges_Label;
                case "EDGE_HAS_TAGS" : return TinDatasetRes.Edge_HasTags_Label;
                case "HAS_SOFT_EDGE" : return TinDatasetRes.Edge_HasSoft_Label;
                case "HAS_HARD_EDGE" : return TinDatasetRes.Edge_HasHard_Label;
                case "TRIANGLE_COUNT" : return TinDatasetRes.Inside_Triangles_Label;
                case "OUTSIDE_TRIANGLE_COUNT" : return TinDatasetRes.Outside_Triangles_Label;
                case "TRIANGLE_HAS_TAGS" : return TinDatasetRes.Triangle_HasTags_Label;

                // An unmapped id, such as a key not listed above, is returned unchanged, and a
                // null id returns null.
                default : return strId;
			}
		}
	}
}
