/*
 * Utility methods for map frames on a layout. They find the selected frame and grid, read grid
 * boundary and edge geometry from LayoutsModule.LayoutService, and generate or clear grid edges.
 * They also build unique grid and extent indicator names, remove grids or indicators by name, and
 * list a frame's layers and sibling frames. The service returns XML, which is deserialized into
 * geometry or CIM objects. Every service call runs inside QueuedTask.Run, and the public async
 * methods await it. Before calling the service, the grid methods check that the grid belongs to
 * the frame through ContainsGrid.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using System;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Core.Internal;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Layouts.Events;
using ArcGIS.Desktop.Framework.Contracts;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Core.Internal.Data;
using ArcGIS.Desktop.Internal.Framework.Controls;


namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
	public class MapFrameUtil
	{
		/// <summary>
		/// Takes the first selected element of the active layout view and returns it only if it is
		/// a map frame; otherwise it returns null, including when there is no view, layout or
		/// selection.
		/// </summary>
		internal static MapFrame SelectedMapFrame()
		{
			return LayoutsModule.ActiveLayoutView?.Layout?.SelectedElements?.FirstOrDefault() as MapFrame;
		}
		internal static CIMMapGrid SelectedMapGrid()
		{
			// A grid counts as selected only while the first selected element is a map frame; the
			// first selected element part is then taken as the grid.
			if (SelectedMapFrame() == null) return null;
			return LayoutsModule.ActiveLayoutView?.Layout?.SelectedElementParts?.FirstOrDefault() as CIMMapGrid;
		}
		/// <summary>
		/// Matching is by Name only, so a different CIMMapGrid instance with the same name counts
		/// as contained; a null frame, a null grid or an empty Grids array gives false.
		/// </summary>
		internal static bool ContainsGrid(MapFrame mapFrame, CIMMapGrid grid)
		{
			if (mapFrame == null || grid == null)
				return false;

			CIMMapFrame mapFrameCIM = mapFrame.CIMElement as CIMMapFrame;
			if (mapFrameCIM.Grids == null || mapFrameCIM.Grids.Length == 0)
				return false;

			foreach (CIMMapGrid mg in mapFrameCIM.Grids)
			{
				if (mg.Name == grid.Name)
					return true;
			}
			return false;
		}
		/// <summary>
		/// Counts corners of the grid boundary polygon from the layout service. A point-based ring
		/// gives one fewer corner than it has points, treating the last point as the ring's closing
		/// point: 5 points give 4. A segment-based ring gives one corner per segment. The result is
		/// 0 when the frame, map or grid guard fails or the boundary XML does not deserialize.
		/// </summary>
		internal static async Task<int> MapGridCornerCount(MapFrame mapFrame, CIMMapGrid mapGrid)
		{
			if (mapFrame == null || mapFrame.Map == null)
				return 0;
			if (!ContainsGrid(mapFrame, mapGrid))
				return 0;

			PolygonN boundaryShape = null;
			// The service call and the deserialization run on the queued thread, and the result
			// comes out through the captured boundaryShape local.
			await QueuedTask.Run(() =>
			{
				var layout = mapFrame._host as Layout;
				string xmlShape = LayoutsModule.LayoutService.GetMapGridBoundary(
					layout.ProjectID, layout.URI, mapFrame.Name, mapGrid.Name);
				boundaryShape = XmlUtil.DeserializeXMLEx<PolygonN>(xmlShape, false);
			});

			if (boundaryShape == null)
				return 0;

			int count = 0;
			foreach (Ring r in boundaryShape.RingArray)
			{
				if (r.PointArray != null)
					count += r.PointArray.Length - 1;
				else if (r.SegmentArray != null)
					count += r.SegmentArray.Length;
			}

			return count;
		}
		/// <summary>
		/// Flattens the vertices of all rings, in order, into one list and joins each consecutive
		/// pair with a two-point polyline. A closed point ring of 5 points gives 4 lines. A segment
		/// ring contributes only each segment's FromPoint, so 4 segments give 4 points and 3 lines.
		/// With several rings, a line also links the last vertex of one ring to the first vertex of
		/// the next. An empty list is returned when a guard fails.
		/// </summary>
		internal static async Task<List<Polyline>> MapGridBoundary(MapFrame mapFrame, CIMMapGrid mapGrid)
		{
			List<Polyline> mapGridLines = new List<Polyline>();
			if (mapFrame == null || mapFrame.Map == null)
				return mapGridLines;
			if (!ContainsGrid(mapFrame, mapGrid))
				return mapGridLines;

			PolygonN boundaryShape = null;
			await QueuedTask.Run(() =>
			{
				var layout = mapFrame._host as Layout;
				string xmlShape = LayoutsModule.LayoutService.GetMapGridBoundary(
					layout.ProjectID, layout.URI, mapFrame.Name, mapGrid.Name);
				boundaryShape = XmlUtil.DeserializeXMLEx<PolygonN>(xmlShape, false);
			});

			if (boundaryShape == null)
				return mapGridLines;

			await QueuedTask.Run(() =>
			{
				List<MapPoint> gridVertices = new List<MapPoint>();
				foreach (Ring r in boundaryShape.RingArray)
				{
					if (r.PointArray != null)
					{
						for (int p = 0; p < r.PointArray.Length; p++)
						{
							MapPoint vertex = (r.PointArray[p] as Point).ToCoreGeometry<MapPoint>();
							// The point is rebuilt from X and Y alone, so any Z or M of the
							// deserialized point is not carried over.
							gridVertices.Add(MapPointBuilder.CreateMapPoint(vertex.Coordinate2D.X, vertex.Y));
						}
					}
					else if (r.SegmentArray != null)
					{
						for (int p = 0; p < r.SegmentArray.Length; p++)
						{
							MapPoint vertex = (r.SegmentArray[p].FromPoint as Point).ToCoreGeometry<MapPoint>();
							gridVertices.Add(MapPointBuilder.CreateMapPoint(vertex.Coordinate2D.X, vertex.Y));
						}
					}
				}
				for (int v = 1; v < gridVertices.Count; v++)
				{
					Polyline l = PolylineBuilder.CreatePolyline(
						new List<MapPoint>() { gridVertices[v - 1], gridVertices[v] });
					mapGridLines.Add(l);
				}
			});
			return mapGridLines;
		}
		/// <summary>
		/// Uses the stored edges from MapGridEdges and falls back to the boundary lines when those
		/// are null or empty. It returns the first point of each edge, so N edges give N points,
		/// and null when both sources are empty.
		/// </summary>
		internal static async Task<List<ArcGIS.Core.Geometry.MapPoint>> MapGridBoundaryAsPoints(MapFrame mapFrame, CIMMapGrid mapGrid)
		{
			List<Polyline> edges = await MapGridEdges(mapFrame, mapGrid);
			if (edges == null || edges.Count == 0)
			{
				edges = await MapGridBoundary(mapFrame, mapGrid);
			}
			// edges is non-null here, because MapGridBoundary returns a list on every path.
			if (edges.Count == 0)
				return null;

			return await QueuedTask.Run( () =>
			{
				List<MapPoint> points = new List<MapPoint>();
				foreach (var edge in edges)
				{
					var coords = edge.Points.Copy2DCoordinatesToList();
					points.Add(coords[0].ToMapPoint());
				}
				return points;
			});
		}
		/// <summary>
		/// Synchronous; reads the frame polygon straight from the CIM and sums the segment counts
		/// of its parts, so a rectangular frame gives 4.
		/// </summary>
		internal static int MapFrameCornerCount(MapFrame mapFrame)
		{
			if (mapFrame == null)
				return 0;
			ArcGIS.Core.Geometry.Polygon boundaryShape = (mapFrame.CIMElement as CIMMapFrame).Frame;
			int cornerCount = 0;
			foreach (var part in boundaryShape.Parts)
			{
				cornerCount += part.Count;
			}
			return cornerCount;
		}
		/// <summary>
		/// Asks the service to generate edges for the grid named mapGrid.Name and returns the grid
		/// deserialized from the reply. It returns null when the frame is not hosted on a Layout,
		/// has no map or lacks the grid, or when the call throws.
		/// </summary>
		internal static async Task<CIMMapGrid> GenerateMapGridEdges(MapFrame mapFrame, CIMMapGrid mapGrid)
		{
			var layout = mapFrame?._host as Layout;
			if (layout == null)
				return null;
			if (mapFrame?.Map == null)
				return null;

			if (!ContainsGrid(mapFrame, mapGrid))
				return null;

			CIMMapGrid updatedMG = null;
			await QueuedTask.Run(() =>
			{
				//call to the service here.
				try
				{
					String sxmlMapGrid = LayoutsModule.LayoutService.GenerateMapGridEdges(
						layout.ProjectID, layout.URI, mapFrame.Name, mapGrid.Name);

					updatedMG = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<CIMMapGrid>(sxmlMapGrid, false);
				}
				catch (Exception ex)
				{
				}
			});
			return updatedMG;
		}
		/// <summary>
		/// Mirrors GenerateMapGridEdges, but asks the service to clear the edges and returns the
		/// grid as the service reports it afterwards.
		/// </summary>
		internal static async Task<CIMMapGrid> ClearMapGridEdges(MapFrame mapFrame, CIMMapGrid mapGrid)
		{
			if (mapFrame == null || mapFrame.Map == null)
				return null;

			if (!ContainsGrid(mapFrame, mapGrid))
				return null;

			CIMMapGrid updatedMG = null;
			await QueuedTask.Run(() =>
			{
				//call to the service here.
				var layout = mapFrame._host as Layout;

				String sxmlMapGrid = LayoutsModule.LayoutService.ClearMapGridEdges(
					layout.ProjectID, layout.URI, mapFrame.Name, mapGrid.Name);
				updatedMG = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<CIMMapGrid>(sxmlMapGrid, false);
			});
			return updatedMG;
		}
		/// <summary>
		/// Sends the frame CIM and the given grid serialized as XML, not their names, and turns
		/// each returned XML polyline into a core Polyline.
		/// </summary>
		internal static async Task<List<Polyline>> MapGridEdgeGeometries(MapFrame mapFrame, CIMMapGrid mapGrid)
		{
			if (mapFrame == null || mapFrame.Map == null)
				return null;

			if (!ContainsGrid(mapFrame, mapGrid))
				return null;

			List<Polyline> edgeLines = new List<Polyline>(); ;

			await QueuedTask.Run(() =>
			{
				var layout = mapFrame._host as Layout;

				String frameXML = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(mapFrame.CIMElement);
				String gridXML = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(mapGrid);
				List<string> xmlPolylines = LayoutsModule.LayoutService.GetMapGridXMLEdgeGeometries(
					layout.ProjectID, layout.URI, frameXML, gridXML)?.ToList();

				foreach (var sxmlLine in xmlPolylines)
				{
					PolylineN line = XmlUtil.DeserializeXMLEx<PolylineN>(sxmlLine, false);
					edgeLines.Add(line.ToCoreGeometry<Polyline>());
				}
			});

			return edgeLines;
		}
		/// <summary>
		/// Fetches the edge geometries the service holds for the frame and grid names; each
		/// returned XML string becomes one Polyline, in service order.
		/// </summary>
		internal static async Task<List<Polyline>> MapGridEdges(MapFrame mapFrame, CIMMapGrid mapGrid)
		{
			if (mapFrame == null || mapFrame.Map == null)
				return null;
			if (!ContainsGrid(mapFrame, mapGrid))
				return null;

			List<Polyline> edgeLines = new List<Polyline>(); ;

			await QueuedTask.Run(() =>
			{
				var layout = mapFrame._host as Layout;

				List<string> sxmlLines = LayoutsModule.LayoutService.GetMapGridEdgeGeometries(
					layout.ProjectID, layout.URI, mapFrame.Name, mapGrid.Name)?.ToList();

				foreach (var sxmlLine in sxmlLines)
				{
					PolylineN line = XmlUtil.DeserializeXMLEx<PolylineN>(sxmlLine, false);
					edgeLines.Add(line.ToCoreGeometry<Polyline>());
				}
			});
			return edgeLines;
		}
		/// <summary>
		/// Gathers grid names from every map frame in the layout, nested ones included through the
		/// flattened element list. It then appends " 1", " 2" and so on until the name is free.
		/// Example: with "Grid" and "Grid 1" taken, the result is "Grid 2". Names are compared
		/// case-sensitively by the HashSet.
		/// </summary>
		public static string UniqueGridName(string baseName, Layout layout)
		{
			HashSet<string> gridNames = new HashSet<string>();
			var mapFrames = layout.GetFlattenedElements().OfType<MapFrame>();
			if (mapFrames == null || !mapFrames.Any())
				return baseName;

			foreach (MapFrame mapFrame in mapFrames)
			{
				if ((mapFrame.CIMElement as CIMMapFrame).Grids != null)
				{
					foreach (var mg in (mapFrame.CIMElement as CIMMapFrame).Grids)
					{
						gridNames.Add(mg.Name);
					}
				}
			}
			if (!gridNames.Any())
				return baseName;

			string uniqueName = baseName;
			int count = 1;
			while (gridNames.Contains(uniqueName))
			{
				uniqueName = baseName + " " + count.ToString();
				count++;
			}
			return uniqueName;
		}
		/// <summary>
		/// Same numbering scheme as the layout overload, but only this frame's grids count, so a
		/// name used in another frame can be returned.
		/// </summary>
		public static string UniqueGridName(string baseName, MapFrame mapFrame)
		{
			HashSet<string> gridNames = new HashSet<string>();

			if ((mapFrame.CIMElement as CIMMapFrame).Grids != null)
			{
				foreach (var mg in (mapFrame.CIMElement as CIMMapFrame).Grids)
				{
					gridNames.Add(mg.Name);
				}
			}
			if (!gridNames.Any())
				return baseName;

			string uniqueName = baseName;
			int count = 1;
			while (gridNames.Contains(uniqueName))
			{
				uniqueName = baseName + " " + count.ToString();
				count++;
			}
			return uniqueName;
		}

		/// <summary>
		/// Applies the grid naming scheme to the frame's extent indicator names.
		/// </summary>
		public static string UniqueExtentIndicatorName(string baseName, MapFrame mapFrame)
		{
			HashSet<string> indicatorNames = new HashSet<string>();

			if ((mapFrame.CIMElement as CIMMapFrame).ExtentIndicators != null)
			{
				foreach (var extIndicator in (mapFrame.CIMElement as CIMMapFrame).ExtentIndicators)
				{
					indicatorNames.Add(extIndicator.Name);
				}
			}
			if (!indicatorNames.Any())
				return baseName;

			string uniqueName = baseName;
			int count = 1;
			while (indicatorNames.Contains(uniqueName))
			{
				uniqueName = baseName + " " + count.ToString();
				count++;
			}
			return uniqueName;
		}

		/// <summary>
		/// Every grid whose name appears in gridNames is dropped, duplicates included. Walking
		/// backwards keeps RemoveAt from shifting items not yet visited. The frame's Grids array is
		/// then replaced with a new array.
		/// </summary>
		public static void RemoveMapGrids(MapFrame mapFrame, string[] gridNames)
		{
			var mapGrids = (mapFrame.CIMElement as CIMMapFrame)?.Grids?.ToList();
			if (mapGrids == null)
				return;

			for (int i = mapGrids.Count - 1; i >= 0; i--)
			{
				if (gridNames.Contains(mapGrids[i].Name))
					mapGrids.RemoveAt(i);
			}

			(mapFrame.CIMElement as CIMMapFrame).Grids = mapGrids.ToArray();
		}

		/// <summary>
		/// Same backward removal as RemoveMapGrids, applied to ExtentIndicators; the array is
		/// replaced even if nothing matched.
		/// </summary>
		public static void RemoveExtentIndicators(MapFrame mapFrame, string[] indicatorNames)
		{
			var extIndicators = (mapFrame.CIMElement as CIMMapFrame)?.ExtentIndicators?.ToList();
			if (extIndicators == null)
				return;
			for (int i = extIndicators.Count - 1; i >= 0; i--)
			{
				if (indicatorNames.Contains(extIndicators[i].Name))
					extIndicators.RemoveAt(i);
			}

			(mapFrame.CIMElement as CIMMapFrame).ExtentIndicators = extIndicators.ToArray();
		}

		/// <summary>
		/// Keeps the map members from the map's snapshot that pass the MapMemberFilter predicate of
		/// a fresh MapFrameDisplayPanelVM.
		/// </summary>
		internal static List<Layer> GetLayerContent(MapFrame mapFrame)
		{
			var layerContent = new List<Layer>();
			if (mapFrame == null || mapFrame.Map == null)
				return layerContent;
			var map = mapFrame.Map;
			var memberFilter = new MapFrameDisplayPanelVM().MapMemberFilter;
			foreach (MapMember member in map.GetSnapshot())
			{
				if (memberFilter(member))
					layerContent.Add(member as Layer);
			}
			return layerContent;
		}

		/// <summary>
		/// Lists frames in the same container that have a map and, when only2D is set, are in Map
		/// viewing mode. The source frame is skipped by name unless includeSelf is set, so any
		/// other frame with the same name is skipped as well.
		/// </summary>
		internal static List<MapFrame> GetFramesWithValidMap(MapFrame mapFrame, bool only2D = true, bool includeSelf = false)
		{
			var mapFrames = new List<MapFrame>();

			foreach (MapFrame frame in mapFrame.Container.GetFlattenedElements().OfType<MapFrame>())
			{
				if (frame.Name != mapFrame.Name || includeSelf)
				{
					if (frame.Map != null)
					{
						if (!only2D || frame.ViewingMode == MapViewingMode.Map)
						{
							mapFrames.Add(frame);
						}
					}
				}
			}
			return mapFrames;
		}

	}
}
