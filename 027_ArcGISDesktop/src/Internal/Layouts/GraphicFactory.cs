using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using System;
using System.Linq;
using Geometry = ArcGIS.Core.Geometry.Geometry;

namespace ArcGIS.Desktop.Internal.Layouts
{
	/// <summary>
	/// This class provides the default implementation of <see cref="ArcGIS.Desktop.Layouts.IGraphicFactory"/>.
	/// </summary>
	public class GraphicFactory : IGraphicFactory
	{
		#region Fields
		/// <summary>
		/// Single shared instance, created once by the static constructor and handed out through
		/// Instance.
		/// </summary>
		private static readonly GraphicFactory _instance;
		#endregion

		#region Constructors
		/// <summary>
		/// Private so the factory can only be reached through Instance.
		/// </summary>
		private GraphicFactory()
		{
		}

		/// <summary>
		/// Statically construct the GraphicFactory instance.
		/// </summary>
		static GraphicFactory()
		{
			_instance = new GraphicFactory();
		}
		#endregion

		#region Public properties

		/// <summary>
		/// Gets the GraphicFactory instance.
		/// </summary>
		public static IGraphicFactory Instance
		{
			get
			{
				return _instance;
			}
		}

		#endregion

		#region Implementation of IGraphicFactory

		/// <summary>
		/// Pulls the geometry out of whichever concrete graphic type the service returned. Picture
		/// graphics yield their Box and text graphics their Shape. Any other graphic type yields
		/// null, which callers pass through as a null result.
		/// </summary>
		internal static Geometry GetGeometry(CIMGraphic graphic)
		{
			if (graphic is CIMPointGraphic point_graphic)
				return point_graphic.Location;
			if (graphic is CIMLineGraphic line_graphic)
				return line_graphic.Line;
			if (graphic is CIMPolygonGraphic poly_graphic)
				return poly_graphic.Polygon;
			if (graphic is CIMMultipointGraphic mutliPoint_graphic)
				return mutliPoint_graphic.Multipoint;
			if (graphic is CIMMultiPatchGraphic multpatch_graphic)
				return multpatch_graphic.MultiPatch;
			if (graphic is CIMPictureGraphic pic_graphic)
				return pic_graphic.Box;
			if (graphic is CIMTextGraphic text_graphic)
				return text_graphic.Shape;
			return null;
		}

		/// <summary>
		/// Creates a simple multipart shape of a given type and geometry.
		/// </summary>
		/// <param name="type">Shape type.</param>
		/// <param name="geometry">Geometry</param>
		/// <returns>A copy of the geometry typed to match the shape type.</returns>
		public Geometry CreateShape(ShapeType type, Geometry geometry)
		{
			// Everything after this line calls into the element service, so the thread check has
			// to come first.
			LayoutUtil.EnsureWorkerThread();
			try
			{
				// A null geometry returns null rather than throwing, in the same way as a failed
				// creation.
				if (geometry == null)
					return null;

				// A single point has no extent to shape, so points are turned down before the
				// service call.
				if (geometry.GeometryType == GeometryType.Point)
					return null;

				// The empty third argument means no dynamic "dyn" parameters, unlike the rounded
				// rectangle and arrow calls. The service answers with a serialized CIMGraphic, or
				// an empty string on failure.
				var graph_desc = LayoutsModule.ElementService.CreateShapeGraphic((long)type, geometry.ToXml(), "");
				if (!string.IsNullOrEmpty(graph_desc))
				{
					var graph = XmlUtil.DeserializeXMLEx<CIMGraphic>(graph_desc, false);
					if (graph != null)
						return GetGeometry(graph);
				}
			}
			catch (Exception)
			{
			}
			// Every failure path ends here, including swallowed exceptions, so callers see only
			// null and never an error.
			return null;
		}

		/// <summary>
		/// Creates various shapes used in legend patches.
		/// </summary>
		/// <param name="shape">Shape</param>
		/// <param name="envelope">The bounding box of the resulting patch</param>
		/// <returns>A copy of the geometry typed to match the shape type.</returns>
		/// <remarks>The envelope is used describe the bounds of the new graphic.  It should always be proportionate (square), and should be in pro project units.</remarks>
		public Geometry CreateLegendPatchShape(PatchShape shape, Envelope envelope)
		{
			LayoutUtil.EnsureWorkerThread();
			// ClosedPath and Line patches have no shape type mapped here and return null.
			if (shape == PatchShape.ClosedPath || shape == PatchShape.Line)
				return null;
			// A patch shape maps to a shape type offset by 1000. For example, a patch value of 3
			// is passed on as shape type 1003. Any new PatchShape value must have a matching
			// ShapeType at that offset.
			return CreateShape((ShapeType)((int)shape + 1000), envelope);
		}

		/// <summary>
		/// Creates a rounded rectangle with the specified rounding.
		/// </summary>
		/// <param name="envelope">The bounding box of the new rectangle</param>
		/// <param name="rounding">The percentage to round the corners (0 - 100)</param>
		/// <returns>A copy of the geometry typed to match the shape type.</returns>
		/// <remarks>This is the same UI as used to create a rounded rectangle.  The envelope is in Pro project units.</remarks>
		public Geometry CreateRoundedRectangle(Envelope envelope, int rounding)
		{
			LayoutUtil.EnsureWorkerThread();
			try
			{
				if (envelope == null)
					return null;

				// Rounding is written into the attribute as given, with no clamping to the
				// documented 0-100 range. For example, rounding 25 gives <dyn rounding="25"/>.
				var xml = "<dyn rounding=\"" + rounding + "\"/>";

				// The rounding parameters only take effect together with shape type 14.
				var graph_desc = LayoutsModule.ElementService.CreateShapeGraphic(14L, envelope.ToXml(), xml);
				if (!string.IsNullOrEmpty(graph_desc))
				{
					var graph = XmlUtil.DeserializeXMLEx<CIMGraphic>(graph_desc, false);
					if (graph != null)
						return GetGeometry(graph);
				}
			}
			catch (Exception)
			{
			}
			return null;
		}

		/// <summary>
		/// Creates an arrow with a polyline path.
		/// </summary>
		/// <param name="line">The input polyline.  Coordinates must be in Pro project units.</param>
		/// <param name="isTwoSided">If true, the returned arrow will have heads at both ends.</param>
		/// <param name="arrowSizePts">Head size in points.  This is the width of the arrow head in points (this is the display unit used through the Pro UI)</param>
		/// <param name="lineWidthPts">Line width in points (this is the display unit used through the Pro UI)</param>
		/// <param name="styleName">The name of the arrowhead symbol style to use. This must be the name of an installed style.  The base styles shipped with Pro are: "ArcGIS 2D" / "Arrowheads"</param>
		/// <param name="styleItemName">The name of the arrowhead symbol style (.stylx) item to use. The names of the items depend on the content of the style, for the included styles the names are: "Arrowhead 1" - "Arrowhead 7" (for the purpose of this class, the isTwoSided property should be used to determine whether the arrow is one or sided)</param>
		public CIMGraphic CreateLineArrow(Polyline line, bool isTwoSided = false, double arrowSizePts = 24, double lineWidthPts = 8, string styleName = "ArcGIS 2D", string styleItemName = "Arrowhead 6")
		{
			LayoutUtil.EnsureWorkerThread();
			try
			{
				if (line == null)
					return null;

				LayoutElementType type;
				// Curved polylines need the curve arrow types. Straight ones use the plain arrow
				// types.
				if (line.HasCurves)
				{
					type = isTwoSided ? LayoutElementType.ShapeTypeTwoSidedCurveArrow : LayoutElementType.ShapeTypeOneSidedCurveArrow;
				}
				else
				{
					type = isTwoSided ? LayoutElementType.ShapeTypeTwoSidedArrow : LayoutElementType.ShapeTypeOneSidedArrow;
				}

				// The style is matched by exact, case-sensitive name among the project's style
				// items. If it is not found, the result is null.
				var style_item = Project.Current.GetItems<StyleProjectItem>()?.FirstOrDefault(s => s.Name == styleName);
				if (style_item == null)
					return null;

				// Only the first arrowhead symbol found under styleItemName is used. If none is
				// found, no graphic is built.
				var style = StyleHelper.SearchSymbols(style_item, ArcGIS.Desktop.Mapping.StyleItemType.ArrowHeadStyle, styleItemName)?.FirstOrDefault();
				if (style == null)
					return null;

				// The numbers and the bool are formatted with the current culture, so isTwoSided
				// is written as "True" or "False". This call names the style attribute "styleName
				// =" with a space before the equals sign, while CreateBlockArrow does not; both
				// forms are valid XML. Style paths and keys are inserted without escaping.
				var xml = "<dyn arrowSize=\"" + arrowSizePts + "\" width=\"" + lineWidthPts + "\" styleName =\"" + style.StylePath + "\" styleKey=\"" + style.Key + "\" isTwoSided=\"" + isTwoSided + "\"/>";

				var graph_desc = LayoutsModule.ElementService.CreateShapeGraphic((long)type, line.ToXml(), xml);
				if (!string.IsNullOrEmpty(graph_desc))
				{
					var graph = XmlUtil.DeserializeXMLEx<CIMGraphic>(graph_desc, false);
					// Unlike the other creators, this returns the whole graphic, symbol included,
					// not just its geometry.
					if (graph != null)
						return graph;
				}
			}
			catch (Exception)
			{
			}
			return null;
		}

		/// <summary>
		/// Creates an arrow with polygon shape and a polyline path.
		/// </summary>
		/// <param name="line">The input polyline.  Coordinates must be in Pro project units.</param>
		/// <param name="isTwoSided">If true, the returned arrow will have heads at both ends.</param>
		/// <param name="unitCode">Defines the units used for the line width and arrow size.  See the UnitCode enum for possible values.</param>
		/// <param name="arrowSizePts">Head size in points.  This is the length of the arrow head in points (this is the display unit used through the Pro UI)</param>
		/// <param name="lineWidthPts">Arrow width in points (this is the display unit used through the Pro UI)</param>
		/// <param name="styleName">The name of the arrowhead symbol style to use. This must be the name of an installed style.  The base styles shipped with Pro are: "ArcGIS 2D" / "Arrowheads"</param>
		/// <param name="styleItemName">The name of the arrowhead symbol style (.stylx) item to use. The names of the items depend on the content of the style, for the included styles the names are: "Arrowhead 1" - "Arrowhead 7" (for the purpose of this class, the isTwoSided property should be used to determine whether the arrow is one or sided)</param>
		public Geometry CreateBlockArrow(Polyline line, bool isTwoSided, int unitCode, double arrowSizePts = 48, double lineWidthPts = 24, string styleName = "ArcGIS 2D", string styleItemName = "Arrowhead 6")
		{
			LayoutUtil.EnsureWorkerThread();
			try
			{
				if (line == null)
					return null;

				// Block arrows have no curve variant, so HasCurves is not checked here.
				var type = isTwoSided ? LayoutElementType.ShapeTypeTwoSidedBlockArrow : LayoutElementType.ShapeTypeOneSidedBlockArrow;

				var style_item = Project.Current.GetItems<StyleProjectItem>()?.FirstOrDefault(s => s.Name == styleName);
				if (style_item == null)
					return null;

				var style = StyleHelper.SearchSymbols(style_item, ArcGIS.Desktop.Mapping.StyleItemType.ArrowHeadStyle, styleItemName)?.FirstOrDefault();
				if (style == null)
					return null;

				// Besides the arrow settings, unitCode sets the units for arrowSize and width. The
				// values are formatted with the current culture, so decimal separators follow the
				// machine's locale.
				var xml = $"<dyn unitCode=\"{unitCode}\" arrowSize=\"{arrowSizePts}\" width=\"{lineWidthPts}\" styleName=\"{style.StylePath}\" styleKey=\"{style.Key}\" isTwoSided=\"{isTwoSided}\"/>";

				var graph_desc = LayoutsModule.ElementService.CreateShapeGraphic((long)type, line.ToXml(), xml);
				if (!string.IsNullOrEmpty(graph_desc))
				{
					var graph = XmlUtil.DeserializeXMLEx<CIMGraphic>(graph_desc, false);
					if (graph != null)
						return GetGeometry(graph);
				}
			}
			catch (Exception)
			{
			}
			return null;
		}
		#endregion
	}
}
