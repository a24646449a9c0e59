/*
 * Holds one geometry drawn on an inspection image, together with its source, its feature type and
 * a reference to the image, and decides how it is labeled and symbolized. Json.NET stores the
 * state through protected properties with JsonProperty names, and the geometry passes through a
 * custom converter. The public and internal accessors are marked JsonIgnore, so nothing is written
 * twice. Subclasses override the symbol, label and placement members. SymbolAsync reads shared
 * symbols from the inspection controller and the current domain color from the map pane
 * controller.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Common;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Base;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Image;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Feature
{
	internal class InspectionFeatureEntryGeometryInfo : InspectionEntityWithId
	{
		#region Members/Properties
		[JsonProperty("g_source")]
		protected GeometrySource _geometrySource { get; set; }

		internal GeometrySource GeometrySource => _geometrySource;

		[JsonProperty("f_type")]
		protected InspectionFeatureType _featureType { get; set; }

		internal InspectionFeatureType FeatureType => _featureType;

		[JsonProperty(PropertyName = "geom"), JsonConverter(typeof(InspectionImageGeometryJsonConverter))]
        protected Geometry _geometry { get; set; }

        [JsonIgnore]
		public Geometry Geometry
		{
			get { return _geometry; }
			set { _geometry = value; }
		}

		[JsonIgnore]
		internal virtual Geometry SymbolPlacementGeometry
		{
			get
			{
                // A polygon is labeled at a point derived from its extent. A polygon with no
                // extent, and any other geometry, fall through to the geometry itself.
                if (Geometry is Polygon polygonGeometry && polygonGeometry.Extent != null)
                {
					if (FeatureType == InspectionFeatureType.AreaMeasurement)
					{
                        return polygonGeometry.Extent.Center;
                    }

                    // The new point is built in the polygon's own spatial reference, so the
                    // 2-unit offset is in that system's units.
                    double x = polygonGeometry.Extent.Center.X;
					// Non-area polygons get a point 2 units above the top of the extent; for
					// example, extent center X 5 and YMax 10 give (5, 12).
					double y = polygonGeometry.Extent.YMax + 2;

					return MapPointBuilder.CreateMapPoint(x, y, polygonGeometry.SpatialReference);
				}

				return Geometry;
			}
		}

		[JsonIgnore]
		internal virtual TextType TextType
		{
			get
			{
				// Only polylines get line text; points, polygons and a null geometry use point
				// text.
				if (Geometry is Polyline)
				{
					return TextType.LineText;
				}

				return TextType.PointText;
			}
		}

		[JsonProperty(PropertyName = "src")]
		internal ImageSnapshotSourceImage ImageSource { get; set; }

		[JsonIgnore]
		internal virtual bool HasLabel => true;

		[JsonIgnore]
		internal virtual string LabelText => string.Empty;
		#endregion Members/Properties

		#region Constructors
		internal InspectionFeatureEntryGeometryInfo()
		{
		}

		internal InspectionFeatureEntryGeometryInfo(IImageSourceInfo image, Geometry geometry, GeometrySource geometrySource)
		{
			// Without an image, ImageSource stays null; with one, its id, name and path are copied
			// into a snapshot.
			if (image != null)
			{
				ImageSource = new ImageSnapshotSourceImage()
				{
					InspectionImageId = image.ImageSourceId,
					Name = image.Name,
					Path = image.Path
				};
			}

			_geometrySource = geometrySource;

			Geometry = geometry;
		}
		#endregion Constructors

		#region Methods
		internal virtual Task<CIMSymbolReference> SymbolAsync(CIMColor color = null, bool highlighed = false)
		{
			CIMSymbolReference symbol = null;
			if (Geometry is Polygon)
			{
				symbol = InspectionController.Instance.InspectionAOISymbol;
			}

			if (Geometry is Polyline)
			{
				symbol = InspectionController.Instance.InspectionLineSymbol;
			}
			else if (Geometry is MapPoint)
			{
				symbol = InspectionController.Instance.InspectionPointsSymbol;
			}

			// An explicit color wins; otherwise the map pane controller's current domain color is
			// used, and when both are null the shared symbol is returned without cloning.
			CIMColor colorToSet = color ?? InspectionViewerMapPaneController.Instance.GetCurrentInspectionStateSymbolizedDomainColor();
			if (colorToSet != null)
			{
				symbol = symbol.Clone();
				if (symbol.Symbol is CIMPolygonSymbol cimPolygonSymbol)
				{
					cimPolygonSymbol.SetOutlineColor(colorToSet);
				}
				else
				{
					symbol.Symbol.SetColor(colorToSet);
				}
			}

			return Task.FromResult(symbol);
		}
		#endregion Methods
	}
}
