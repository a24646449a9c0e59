using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Mapping
{
	/// <summary>
	/// Input parameters for the LineOfSight function.
	/// </summary>
	public class LineOfSightParams
	{
		/// <inheritdoc/>
		public LineOfSightParams()
		{
		}

		/// <inheritdoc/>
		/// <param name="observerPoint"><see cref="ObserverPoint"/></param>
		/// <param name="targetPoint"><see cref="TargetPoint"/></param>
		/// <param name="observerHeightOffset"><see cref="ObserverHeightOffset"/></param>
		/// <param name="targetHeightOffset"><see cref="TargetHeightOffset"/></param>
		/// <param name="outputSpatialReference"><see cref="OutputSpatialReference"/></param>
		public LineOfSightParams(MapPoint observerPoint, MapPoint targetPoint,
			double observerHeightOffset, double targetHeightOffset,
			SpatialReference outputSpatialReference)
		{
			// This overload leaves ApplyCurvature and ApplyRefraction false and RefractionFactor
			// at DefaultRefractionFactor.
			ObserverPoint = observerPoint;
			TargetPoint = targetPoint;
			ObserverHeightOffset = observerHeightOffset;
			TargetHeightOffset = targetHeightOffset;
			OutputSpatialReference = outputSpatialReference;
		}

		/// <inheritdoc/>
		/// <param name="sightLine">Line starting at the observer point and ending at the target point.</param>
		/// <param name="observerHeightOffset"><see cref="ObserverHeightOffset"/></param>
		/// <param name="targetHeightOffset"><see cref="TargetHeightOffset"/></param>
		/// <param name="outputSpatialReference"><see cref="OutputSpatialReference"/></param>
		public LineOfSightParams(Polyline sightLine, double observerHeightOffset, double targetHeightOffset, SpatialReference outputSpatialReference)
		{
			// A null sight line, or one with fewer than two points, leaves both points null. The
			// constructor does not throw; IsValid then returns false.
			if (sightLine != null && sightLine.PointCount >= 2)
			{
				// Only the first and last vertex are used. For a five-point line, Points[0]
				// becomes the observer and Points[4] the target; the middle vertices are ignored.
				ObserverPoint = sightLine.Points[0];
				TargetPoint = sightLine.Points[sightLine.PointCount - 1];
			}
			ObserverHeightOffset = observerHeightOffset;
			TargetHeightOffset = targetHeightOffset;
			OutputSpatialReference = outputSpatialReference;
		}

		/// <inheritdoc/>
		/// <param name="observerPoint"><see cref="ObserverPoint"/></param>
		/// <param name="targetPoint"><see cref="TargetPoint"/></param>
		/// <param name="observerHeightOffset"><see cref="ObserverHeightOffset"/></param>
		/// <param name="targetHeightOffset"><see cref="TargetHeightOffset"/></param>
		/// <param name="applyCurvature"><see cref="ApplyCurvature"/></param>
		/// <param name="applyRefraction"><see cref="ApplyRefraction"/></param>
		/// <param name="refractionFactor"><see cref="RefractionFactor"/></param>
		/// <param name="outputSpatialReference"><see cref="OutputSpatialReference"/></param>
		public LineOfSightParams(MapPoint observerPoint, MapPoint targetPoint,
			double observerHeightOffset, double targetHeightOffset,
			bool applyCurvature, bool applyRefraction, double refractionFactor,
			SpatialReference outputSpatialReference)
		{
			// Unlike the shorter overloads, this one sets curvature and refraction explicitly.
			ObserverPoint = observerPoint;
			TargetPoint = targetPoint;
			ObserverHeightOffset = observerHeightOffset;
			TargetHeightOffset = targetHeightOffset;
			ApplyCurvature = applyCurvature;
			ApplyRefraction = applyRefraction;
			RefractionFactor = refractionFactor;
			OutputSpatialReference = outputSpatialReference;
		}

		/// <inheritdoc/>
		/// <param name="sightLine">Line starting at the observer point and ending at the target point.</param>
		/// <param name="observerHeightOffset"><see cref="ObserverHeightOffset"/></param>
		/// <param name="targetHeightOffset"><see cref="TargetHeightOffset"/></param>
		/// <param name="applyCurvature"><see cref="ApplyCurvature"/></param>
		/// <param name="applyRefraction"><see cref="ApplyRefraction"/></param>
		/// <param name="refractionFactor"><see cref="RefractionFactor"/></param>
		/// <param name="outputSpatialReference"><see cref="OutputSpatialReference"/></param>
		public LineOfSightParams(Polyline sightLine, double observerHeightOffset, double targetHeightOffset,
			bool applyCurvature, bool applyRefraction, double refractionFactor,
			SpatialReference outputSpatialReference)
		{
			// Same rule as the shorter sight-line overload: with fewer than two points, both
			// points stay null and IsValid fails.
			if (sightLine != null && sightLine.PointCount >= 2)
			{
				ObserverPoint = sightLine.Points[0];
				TargetPoint = sightLine.Points[sightLine.PointCount - 1];
			}
			ObserverHeightOffset = observerHeightOffset;
			TargetHeightOffset = targetHeightOffset;
			ApplyCurvature = applyCurvature;
			ApplyRefraction = applyRefraction;
			RefractionFactor = refractionFactor;
			OutputSpatialReference = outputSpatialReference;
		}

		/// <summary>
		/// The default <see cref="RefractionFactor"/> value.
		/// </summary>
		public static double DefaultRefractionFactor { get => _defaultRefractionFactor; }

		/// <summary>
		/// The observer location.
		/// </summary>
		public MapPoint ObserverPoint { get; set; }

		/// <summary>
		/// The target location.
		/// </summary>
		public MapPoint TargetPoint { get; set; }

		/// <summary>
		/// The observer's height offset above its surface (including possible buildings).
		/// </summary>
		public double ObserverHeightOffset { get; set; }

		/// <summary>
		/// The target's height offset above its surface (including possible buildings).
		/// </summary>
		public double TargetHeightOffset { get; set; }

		/// <summary>
		/// The earth curvature effect is applied by lowering the target position (in addition to the target offset) with respect to the ground.
		/// </summary>
		public bool ApplyCurvature { get; set; }

		/// <summary>
		/// The refraction effect is applied by raising the target position with respect to the ground, partially compensating for the curvature of the earth.
		/// </summary>
		public bool ApplyRefraction { get; set; }

		/// <summary>
		/// Coefficient used to calculate the amount of refraction to be applied if the <see cref="ApplyRefraction"/> option is used.
		/// </summary>
		public double RefractionFactor { get; set; } = DefaultRefractionFactor;

		/// <summary>
		/// The output spatial reference to reproject the result geometries into.
		/// </summary>
		public SpatialReference OutputSpatialReference { get; set; }

		/// <summary>
		/// Optional multipatch feature class that provides the datasource for calculating the obstructions. It may be null.
		/// This stores an XYZ excerpt of a terrain dataset.
		/// </summary>
		public FeatureClass ObstructionsMultipatchFeatureClass { get; set; }

		/// <summary>
		/// Internal helper to validate our input data.
		/// </summary>
		/// <returns><c>true</c> when all parameters are filled in correctly.</returns>
		internal bool IsValid()
		{

			// check the observer and target points
			if (ObserverPoint == null || ObserverPoint.IsEmpty)
				return false;
			// The target is checked the same way as the observer. A NaN RefractionFactor is
			// rejected only when ApplyRefraction is true, so it is accepted while refraction is
			// off.
			if (TargetPoint == null || TargetPoint.IsEmpty)
				return false;

			// check the observer and target height offset
			if (double.IsNaN(ObserverHeightOffset) || double.IsNaN(TargetHeightOffset))
				return false;

			// check the refraction factor
			if (ApplyRefraction && double.IsNaN(RefractionFactor))
				return false;

			// A null obstruction class is allowed. Only a non-null class whose shape type is not
			// Multipatch fails validation.
			if (ObstructionsMultipatchFeatureClass != null)
			{
				// Reading the shape type requires fetching the feature class definition, so
				// validation touches the dataset.
				var shapeType = ObstructionsMultipatchFeatureClass.GetDefinition().GetShapeType();
				if (shapeType != GeometryType.Multipatch)
					return false;
			}

			// Curvature, OutputSpatialReference and a refraction factor that is unused are not
			// checked.
			return true;
		}

		/// <summary>
		/// RefractionFactor's initializer reads this value at construction. Changing it affects
		/// only instances created afterwards; existing ones keep their factor.
		/// </summary>
		internal static double _defaultRefractionFactor = 0.13;
	}

	/// <summary>
	/// Output data for the LineOfSight function.
	/// </summary>
	public class LineOfSightResult
	{
		/// <summary>
		/// Leaves every flag false and all geometries null.
		/// </summary>
		internal LineOfSightResult() { }

		/// <summary>
		/// The three bools are positional. isVisible maps to IsTargetVisibleFromObserverPoint, and
		/// the last two map in order to the VisibleLine and InvisibleLine flags, so swapping
		/// arguments compiles but mislabels the result.
		/// </summary>
		internal LineOfSightResult(bool isVisible, Polyline visibleLine, Polyline invisibleLine,
			MapPoint obstructionPoint, bool targetIsVisibleFromVisibleLine, bool targetIsVisibleFromInvisibleLine)
		{
			// Any of the geometries below may be null when no such part exists.
			IsTargetVisibleFromObserverPoint = isVisible;
			VisibleLine = visibleLine;
			InvisibleLine = invisibleLine;
			ObstructionPoint = obstructionPoint;
			IsTargetVisibleFromVisibleLine = targetIsVisibleFromVisibleLine;
			IsTargetVisibleFromInvisibleLine = targetIsVisibleFromInvisibleLine;
		}

		/// <summary>
		/// Gets the IsVisible flag
		/// Indicates if the target is visible from the observer point
		/// </summary>
		public bool IsTargetVisibleFromObserverPoint { get; internal set; }

		/// <summary>
		/// Gets the visible line geometry - may be null
		/// SimpleLine of the visible line (if any) going from observer point to the
		///  target point. The line can prematurely end in its middle in case 
		///  there is an obstacle to target point. Or if total segment is visible, it gives the sub-segment from start point
		/// to the first occurrence of an obstacle (ignores target point!).
		/// </summary>
		public Polyline VisibleLine { get; internal set; }

		/// <summary>
		/// Gets the invisible line - may be null
		/// A part of the sight line that is not visible, going from the obstruction towards the target point.
		/// The line can prematurely end in its beginning in case there is an obstacle to target point,
		/// or at the first occurrence of an obstacle blocking the line of sight (ignores target point!).
		/// </summary>
		public Polyline InvisibleLine { get; internal set; }

		/// <summary>
		/// Gets the sightline obstruction point (if any)
		/// The obstruction point (if there is one between the observer and the target).
		/// </summary>
		public MapPoint ObstructionPoint { get; internal set; }

		/// <summary>
		/// Indicates if the target is visible from the VisibleLine
		/// </summary>
		public bool IsTargetVisibleFromVisibleLine { get; internal set; }

		/// <summary>
		/// Indicates if the target is visible from the InvisibleLine
		/// </summary>
		public bool IsTargetVisibleFromInvisibleLine { get; internal set; }

	}
}
