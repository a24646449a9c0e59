/*
 * Wraps one network-location feature for an explore overlay. The constructor reads attribute
 * values through precomputed field indices and classifies the location status, keeping a snap
 * point only for located features whose snap coordinates are not all zero.
 * TransformToMapGeometryAsync then turns the data-space feature point and snap point into map-view
 * geometry, optionally adjusting Z from a surface, and joins them with a connector line.
 * CreateOverlayShapeGraphic builds a line or point graphic from that map geometry and the stored
 * symbols, so it must run after the transform. QueryPrimaryFilterMetric measures a feature's
 * distance from a focus point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Symbology;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
	internal sealed class NALocationExploreFeature
	{
		#region Settable and Gettable Properties
		public long OID { get; }
		#endregion Settable and Gettable Properties

		public NALocationExploreFeature(
			Feature feature,
			NALocationExploreFeatureFields fields,
			SpatialReference dataSR)
		{
			OID = feature.GetObjectID();
			// Each value is read by index, so fields must come from the same feature class
			// definition as feature.
			Name = NAFeatureFields.GetValue<string>(feature, fields.NameIndex);
			SnapX = NAFeatureFields.GetValue<double>(feature, fields.SnapXIndex);
			SnapY = NAFeatureFields.GetValue<double>(feature, fields.SnapYIndex);
			SnapZ = NAFeatureFields.GetValue<double>(feature, fields.SnapZIndex);
			InternalStatusValue = NAFeatureFields.GetValue<int>(feature, fields.StatusIndex);
			InternalDistanceToNetworkInMeters = NAFeatureFields.GetValue<double>(feature, fields.DistanceToNetworkInMetersIndex);
			SourceID = NAFeatureFields.GetValue<int>(feature, fields.SourceIDIndex);
			SourceOID = NAFeatureFields.GetValue<int>(feature, fields.SourceOIDIndex);

			var dataGeometry = feature.GetShape();
			var dataGeometryIsZ = dataGeometry.HasZ;
			// A shape that is not a point gives null here, which sends the feature to the else
			// branch below: NotLocated for status 1, Indeterminate otherwise.
			var dataInputPoint = dataGeometry as MapPoint;
			DataFeaturePoint = dataInputPoint;

			// A snap point is built only when the status is not 1, both source ids are
			// non-negative and the shape is a point; in every other case DataNetworkSnapPoint
			// stays null.
			if (InternalStatusValue != 1 && SourceID >= 0 && SourceOID >= 0 && DataFeaturePoint is not null)
			{
				var dataSnapX = SnapX;
				var dataSnapY = SnapY;
				// For 2D shapes SnapZ is replaced by -1, which neither the origin test nor the 2D
				// point construction reads.
				var dataSnapZ = dataGeometryIsZ ? SnapZ : -1;

				NetworkLocationExploreStatus locationStatus;
				// Status 7 is checked before the origin test, so a 7 at (0,0) is still
				// LocatedOnNotClosest and keeps its snap point.
				if (InternalStatusValue == 7)
				{
					locationStatus = NetworkLocationExploreStatus.LocatedOnNotClosest;
				}
				else if (dataSnapX == 0 && dataSnapY == 0 && (!dataGeometryIsZ || dataSnapZ == 0))
				{
					// Example: status 0 with SnapX 0 and SnapY 0 on a 2D shape lands here; on a Z
					// shape SnapZ must also be 0.
					locationStatus = NetworkLocationExploreStatus.LocatedAtOrigin;
				}
				else
				{
					locationStatus = NetworkLocationExploreStatus.Located;
				}
				LocationStatus = locationStatus;

				var dataSnapPoint = dataGeometryIsZ
					? MapPointBuilder.CreateMapPoint(new Coordinate3D(dataSnapX, dataSnapY, dataSnapZ), dataSR)
					: MapPointBuilder.CreateMapPoint(new Coordinate2D(dataSnapX, dataSnapY), dataSR);

				// All-zero snap coordinates count as no snap, so the point is dropped:
				// HasNetworkSnapPoint is false, DistanceToNetworkInMeters returns null and no
				// connector line is drawn.
				if (locationStatus == NetworkLocationExploreStatus.LocatedAtOrigin)
				{
					dataSnapPoint = null;
				}

				DataNetworkSnapPoint = dataSnapPoint;
			}
			else
			{
				if (InternalStatusValue == 1)
				{
					LocationStatus = NetworkLocationExploreStatus.NotLocated;
				}
				else
				{
					LocationStatus = NetworkLocationExploreStatus.Indeterminate;
				}
			}
		}

		#region Gettable Properties Accessing Field Geometries
		private MapPoint DataFeaturePoint { get; }
		private MapPoint DataNetworkSnapPoint { get; }

		/// <summary>
		/// Null until TransformToMapGeometryAsync runs; MapConnectorLine stays null unless both
		/// points transform to non-null results.
		/// </summary>
		internal MapPoint MapFeaturePoint { get; private set; }
		internal MapPoint MapNetworkSnapPoint { get; private set; }
		internal Polyline MapConnectorLine { get; private set; }
		#endregion Gettable Properties Accessing Field Geometries

		#region Gettable Properties Accessing Field Values
		public string Name { get; }
		public int SourceID { get; }
		public int SourceOID { get; }
		public NetworkLocationExploreStatus LocationStatus { get; private set; }

		/// <summary>
		/// Null when no snap point was kept, so unlocated and at-origin features report no
		/// distance.
		/// </summary>
		public double? DistanceToNetworkInMeters => HasNetworkSnapPoint ? InternalDistanceToNetworkInMeters : null;
		public double SnapX { get; }
		public double SnapY { get; }
		public double SnapZ { get; }
		#endregion

		#region Gettable Properties Internal
		private bool HasNetworkSnapPoint => DataNetworkSnapPoint is not null;
		/// <summary>
		/// A positive distance means the feature and its snap point differ, so a connector is
		/// drawn; a distance of exactly 0 falls under IsFeaturePointAtNetworkSnapPoint instead.
		/// </summary>
		private bool HasNonEmptyConnectorLine => HasNetworkSnapPoint && InternalDistanceToNetworkInMeters > 0;
		private bool IsFeaturePointAtNetworkSnapPoint => HasNetworkSnapPoint && InternalDistanceToNetworkInMeters == 0;
		#endregion Gettable Properties Internal

		#region Properties Reading/Writing Field Values
		/// <summary>
		/// Raw Status attribute; only the values 1 and 7 are tested directly, and all other values
		/// go on to the origin check.
		/// </summary>
		private int InternalStatusValue { get; }
		private double InternalDistanceToNetworkInMeters { get; }
		#endregion Properties Reading/Writing Field Values

		internal async Task TransformToMapGeometryAsync(
			MapViewInternal mapViewInternal,
			ElevationTypeDefinition elevTypeDefinition,
			double? overrideBaseOffsetZNullable)
		{
			// Throws when called on the wrong thread, before any geometry is touched.
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

			MapPoint mapFeaturePoint = await TransformToMapPointAsync(
				DataFeaturePoint,
				mapViewInternal,
				elevTypeDefinition,
				overrideBaseOffsetZNullable);
			MapFeaturePoint = mapFeaturePoint;
			// A null DataNetworkSnapPoint gives null here, and then no connector line is built.
			MapPoint mapNetworkSnapPoint = await TransformToMapPointAsync(
					DataNetworkSnapPoint,
					mapViewInternal,
					elevTypeDefinition,
					overrideBaseOffsetZNullable);
			MapNetworkSnapPoint = mapNetworkSnapPoint;

			if (mapFeaturePoint is not null && mapNetworkSnapPoint is not null)
			{
				// The connector runs from the feature point to the snap point, in the map view's
				// spatial reference.
				Polyline mapConnectorLine = PolylineBuilderEx.CreatePolyline(
					new MapPoint[] { mapFeaturePoint, mapNetworkSnapPoint }, mapViewInternal?.SpatialReference);

				MapConnectorLine = mapConnectorLine;
			}
		}

		internal static async Task<MapPoint> TransformToMapPointAsync(
			MapPoint inputPoint,
			MapViewInternal mapViewInternal,
			ElevationTypeDefinition elevTypeDefinition,
			double? overrideBaseOffsetZNullable)
		{
			MapPoint outputPoint;

			// Null input, such as a missing snap point, returns null.
			if (inputPoint is null)
			{
				return null;
			}

			var inputSR = inputPoint.SpatialReference;
			var mapViewSR = mapViewInternal.SpatialReference;

			// Input in an unknown coordinate system, points without Z, and ellipsoid interpretation
			// need only a plain projection; the surface handling below is reserved for Z points in
			// a projected or geographic coordinate system.
			if (!(inputSR!.IsProjected || inputSR.IsGeographic)
				|| !inputPoint.HasZ
				|| elevTypeDefinition is EllipsoidInterpretation)
			{
				outputPoint = GeometryEngine.Instance.Project(inputPoint, mapViewSR) as MapPoint;
			}
			else
			{
				if (elevTypeDefinition is FeatureInWebMercator)
				{
					double inputZ = inputPoint.Z;

					// Feature is authored in Z values that are direct heights (orthometric) in Web Mercator.
					// We must convert "manually" because the conversion will be treated as a geographic one (meaning won't transform Z values only projects XY)...
					double adjustedZ = inputZ * 0.5d;

					// XY comes from the projection, while the Z set above replaces the projected
					// Z.
					outputPoint = GeometryEngine.Instance.Project(inputPoint, mapViewSR) as MapPoint;

					outputPoint = MapPointBuilder.CreateMapPoint(new Coordinate3D(outputPoint.X, outputPoint.Y, adjustedZ), mapViewSR);
				}
				else
				{
					// Asks the map view for the surface Z under the single input point, as
					// interpreted by elevTypeDefinition; the value is then looked up under key 0.
					var relZResult = await mapViewInternal.GetZsFromSurfaceAsync(
						new MapPoint[] { inputPoint }, elevTypeDefinition);

					// A missing surface value leaves relZ null, and the point then gets only a
					// plain projection.
					var relZ = relZResult.Zs.TryGetValue(0, out var relZNullable) ? relZNullable : null;
					if (relZ is null)
					{
						return GeometryEngine.Instance.Project(inputPoint, mapViewSR) as MapPoint;
					}
					var relMapPoint = MapPointBuilder.CreateMapPoint(
						new Coordinate3D(inputPoint.X, inputPoint.Y, relZ!.Value), inputSR);

					// The offset is overrideBaseOffsetZNullable unless that is null or NaN, in
					// which case 5 is used.
					var offsetZ = !double.IsNaN(overrideBaseOffsetZNullable ?? Double.NaN)
						? overrideBaseOffsetZNullable!.Value
						: 5;

					// Raises the feature's own Z by the offset; after projection, its difference
					// from the surface point becomes the output Z and an XY shift.
					var mapPoint = MapPointBuilder.CreateMapPoint(
						new Coordinate3D(inputPoint.X, inputPoint.Y, inputPoint.Z + offsetZ), inputSR);

					var projectedPoint = GeometryEngine.Instance.Project(mapPoint, mapViewSR) as MapPoint;
					var projectedRelMapPoint =
						GeometryEngine.Instance.Project(relMapPoint, mapViewSR) as MapPoint;

					var deltaX = projectedPoint!.X - projectedRelMapPoint!.X;
					var deltaY = projectedPoint.Y - projectedRelMapPoint.Y;
					var deltaZ = projectedPoint.Z - projectedRelMapPoint.Z;
					var geographicPoint = GeometryEngine.Instance.Project(inputPoint, mapViewSR) as MapPoint;

					// Example: if projection leaves Z unchanged, input Z 10, offset 5 and surface
					// Z 3 give output Z 12, and XY is the projected input plus any shift between
					// the two projected points.
					var deltaPoint = MapPointBuilder.CreateMapPoint(
						new Coordinate3D(geographicPoint!.X + deltaX, geographicPoint.Y + deltaY, deltaZ),
						mapViewSR);

					switch (elevTypeDefinition)
					{
						// 'Surface' means inputPoint.
						case CurrentSurface: case LayerListSurface:
							outputPoint = deltaPoint!;
							break;
						// only difference in approaches is currently the default Z offset used.
						default:
							outputPoint = deltaPoint!;
							break;
					}
				}
			}
			return outputPoint;
		}

		/// <summary>
		/// True for the three located statuses; NotLocated, Indeterminate and any other value give
		/// false.
		/// </summary>
		internal static bool IsLocatedStatus(NetworkLocationExploreStatus status) =>
			status is 
			NetworkLocationExploreStatus.Located or
			NetworkLocationExploreStatus.LocatedOnNotClosest or 
			NetworkLocationExploreStatus.LocatedAtOrigin;

		/// <summary>
		/// A point graphic with no location and no symbol layers, so it draws nothing.
		/// </summary>
		internal static CIMShapeGraphic CreatePlaceholderOverlayShapeGraphic()
		{
			CIMSymbol placeholderSymbol = null;
			CIMSymbolReference placeholderSymbolReference = null;

			placeholderSymbol = new CIMPointSymbol() { SymbolLayers = Array.Empty<CIMSymbolLayer>() };
			placeholderSymbolReference = new CIMSymbolReference() { Symbol = placeholderSymbol };

			return new CIMPointGraphic
			{
				Location = null,
				Symbol = placeholderSymbolReference
			};
		}

		/// <summary>
		/// Returns null when there is neither a snap point at a positive distance nor a feature
		/// point.
		/// </summary>
		internal CIMShapeGraphic CreateOverlayShapeGraphic(
			BackStageOptionsArchiveManager.SymbolStoreSet symStoreSet,
			bool highlight)
		{
			CIMShapeGraphic shapeGraphic = null;
			CIMSymbol symbol = null;
			CIMSymbolReference symbolReference = null;

			var status = LocationStatus;
			var graphicType =
				LocExploreStatusEnumValueToPointGraphicTypeEnumValueConverter.Convert(status);

			CIMVectorMarker[] vectorMarkers;
			// The highlight lookup gives an array of markers and the normal lookup a single marker
			// wrapped in an array; a missing key yields null in either case.
			if (highlight)
			{
				vectorMarkers =
					symStoreSet.LookupHighlightVectorMarkers.GetValueOrDefault(graphicType);
			}
			else
			{
				vectorMarkers =
					new CIMVectorMarker[]
					{
						symStoreSet.LookupVectorMarkers.GetValueOrDefault(graphicType)
					};
			}

			var vectorMarkersList = new List<CIMVectorMarker>();

			// Null arrays and null entries are dropped, so a status with no stored markers gives
			// an empty marker list rather than an exception.
			var vectorMarkersClone0 = vectorMarkers ?? Array.Empty<CIMVectorMarker>();
			foreach (var vectorMarkerIter in vectorMarkersClone0)
			{
				// Markers are cloned so that setting MarkerPlacement below changes only these
				// copies, not the ones held in symStoreSet.
				var vectorMarkerIterClone = vectorMarkerIter?.Clone();
				if (vectorMarkerIterClone is not null)
				{
					vectorMarkersList.Add(vectorMarkerIterClone);
				}
			}

			// A snap point at a positive distance gives a line graphic, with the markers at both
			// ends of the line and the connector stroke as the last symbol layer.
			if (HasNetworkSnapPoint && HasNonEmptyConnectorLine)
			{
				foreach (var vectorMarker in vectorMarkersList)
				{
					vectorMarker.MarkerPlacement = DefaultGraphicLineSymbolQuery.
						CreateDefaultMarkerPlacementAtExtremitiesOfLine();
				}

				var solidStroke =
					symStoreSet.LookupSolidStrokes.GetValueOrDefault(
						LineGraphicType.LocationsConnectorLine)?.Clone();

				CIMSymbolLayer[] symbolLayers;
				var symbolLayersList = new List<CIMSymbolLayer>();

				foreach (var vectorMarker in vectorMarkersList)
				{
					var vectorMarkerIterClone = vectorMarker;
					symbolLayersList.Add(vectorMarkerIterClone);
				}
				symbolLayersList.Add(solidStroke);

				symbolLayers = symbolLayersList.ToArray();

				symbol = new CIMLineSymbol() { SymbolLayers = symbolLayers };
				symbolReference = new CIMSymbolReference() { Symbol = symbol };
				shapeGraphic = new CIMLineGraphic
				{
					Line = MapConnectorLine,
					Symbol = symbolReference
				};
			}
			else if (IsFeaturePointAtNetworkSnapPoint || DataFeaturePoint is not null)
			{
				// Otherwise any feature point, including one lying exactly on its snap point, is
				// drawn as a point graphic at MapFeaturePoint with the same markers.
				CIMSymbolLayer[] symbolLayers;
				var symbolLayersList = new List<CIMSymbolLayer>();

				foreach (var vectorMarker in vectorMarkersList)
				{
					var vectorMarkerIterClone = vectorMarker;
					symbolLayersList.Add(vectorMarkerIterClone);
				}

				symbolLayers = symbolLayersList.ToArray();

				symbol = new CIMPointSymbol() { SymbolLayers = symbolLayers };
				symbolReference = new CIMSymbolReference() { Symbol = symbol };
				shapeGraphic = new CIMPointGraphic
				{
					Location = MapFeaturePoint,
					Symbol = symbolReference
				};
			}
			return shapeGraphic;
		}

		internal double QueryPrimaryFilterMetric(MapPoint filterMetricFocusPoint)
		{
			// Without a focus point every feature gets the same metric, 0.
			if (filterMetricFocusPoint is null)
			{
				return 0;
			}

			// Features without a point shape get double.MaxValue, so they compare as farther than
			// any measured distance.
			if (DataFeaturePoint is null)
			{
				return double.MaxValue;
			}

			var d = GeometryEngine.Instance.Distance(filterMetricFocusPoint, DataFeaturePoint);
			// A NaN distance is reported as 0.
			if (double.IsNaN(d))
			{
				d = 0;
			}
			return d;
		}
	}
}
