using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using System.Windows.Input;
using ArcGIS.Desktop.TerritoryDesign.Utils;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.TerritoryDesign
{
	/// <summary>
	/// The Polygon tool used to specify the selection area for the gp process.
	/// Derives from a Map Tool.
	/// </summary>
	public class SelectTerritoryByPolygonTool : SelectTerritoryTool
	{
		/// <summary>
		/// Constructor, defines the cursor and sketch type for this map tool.
		/// </summary>
		public SelectTerritoryByPolygonTool() : base()
		{
			// The cursor resource and sketch type set here are read by the base tool; only these
			// two fields differ between the shape tools.
			_cursorFile = "/ArcGIS.Desktop.Resources;component/Cursors/SelectByPolygon.cur";
			_sketchType = SketchGeometryType.Polygon;
		}
	}


	/// <summary>
	/// The Circle tool used to specify the selection area for the gp process.
	/// Derives from a Map Tool.
	/// </summary>
	public class SelectTerritoryByCircleTool : SelectTerritoryTool
	{
		/// <summary>
		/// Constructor, defines the cursor and sketch type for this map tool.
		/// </summary>
		public SelectTerritoryByCircleTool() : base()
		{
			// A circle sketch gives a polygon area, so selection works the same way as with the
			// polygon tool.
			_cursorFile = "/ArcGIS.Desktop.Resources;component/Cursors/SelectByCircle.cur";
			_sketchType = SketchGeometryType.Circle;
		}
	}

	/// <summary>
	/// The Lasso tool used to specify the selection area for the gp process.
	/// Derives from a Map Tool.
	/// </summary>
	public class SelectTerritoryByLassoTool : SelectTerritoryTool
	{
		/// <summary>
		/// Constructor, defines the cursor and sketch type for this map tool.
		/// </summary>
		public SelectTerritoryByLassoTool() : base()
		{
			// Lasso is a freehand polygon sketch; the base tool handles it like any other area
			// shape.
			_cursorFile = "/ArcGIS.Desktop.Resources;component/Cursors/SelectByLasso.cur";
			_sketchType = SketchGeometryType.Lasso;
		}
	}

	/// <summary>
	/// The Line tool used to specify the selection area for the gp process.
	/// Derives from a Map Tool.
	/// </summary>
	public class SelectTerritoryByLineTool : SelectTerritoryTool
	{
		/// <summary>
		/// Constructor, defines the cursor and sketch type for this map tool.
		/// </summary>
		public SelectTerritoryByLineTool() : base()
		{
			// A line sketch has no area, so territories are picked by what the line crosses, not
			// by what it encloses.
			_cursorFile = "/ArcGIS.Desktop.Resources;component/Cursors/SelectByLine.cur";
			_sketchType = SketchGeometryType.Line;
		}
	}
}
