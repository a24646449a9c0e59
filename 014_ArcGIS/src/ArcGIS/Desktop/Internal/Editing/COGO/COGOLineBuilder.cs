using System;

using ArcGIS.Desktop.Editing;

namespace ArcGIS.Desktop.Internal.Editing.COGO
{
  /// <summary>
  /// Contains methods in support of Traverse and Inverse forwards computations.
  /// </summary>
  public class COGOLineBuilder
  {
    #region Constructors
		internal COGOLineBuilder()
		{
		}
    #endregion

    #region Public Methods
    /// <summary>
    /// Creates a COGO straight line based on a direction and a distance
    /// </summary>
    public static COGOLine CreateCOGOStraightLine(double direction, double distance)
    {
      return new COGOLine(direction, distance, true);
    }

		/// <summary>
		/// Creates a course between the current traverse point and the next by specifying a clockwise deflection angle and a tape distance.
		/// </summary>
		/// <param name="angle">The clockwise deflection angle (always in decimal degrees).</param>
		/// <param name="fromBacksight">
		/// fromBacksight specifies whether the angle is from the back sight direction from the previous traverse point to the first traverse
		/// point or whether it is the deflection angle from the proceeding course i.e. the course between the first and second traverse
		/// points.
		/// </param>
		/// <param name="distance">The length (tape distance) of the course.</param>
		/// <returns>A COGOLine that can be used as a course definition in a traverse</returns>
    public static COGOLine CreateCOGOStraightLineByClockwiseDeflectionAngle(double angle, bool fromBacksight, double distance)
    {
      if (!fromBacksight)
      {
        return new COGOLine(angle, distance, false);
      }
      else
      {
        if (Double.IsNaN(angle))
        {
          throw new ArgumentException("Deflection angle cannot be double.NaN");
        }
        // A deflection measured from the backsight is turned into one from the previous course by
        // adding 180. Example: 100 gives 280, and 250 gives 430, which wraps to 70.
        double angleFromBacksight = 180.0 + angle;
        // Only values above 360 wrap, so a result of exactly 360 is kept as it is. A NaN angle is
        // checked earlier to give the deflection-specific error.
        if (angleFromBacksight > 360.0)
        {
          angleFromBacksight = angleFromBacksight - 360.0;
        }
        return new COGOLine(angleFromBacksight, distance, false);
      }
    }

    /// <summary>
    /// Create a COGO circular arc from the circular arc definition
    /// </summary>
    public static COGOLine CreateCOGOCircularArc(CircularArcDefinition arcDefinition)
    {
      return new COGOLine(arcDefinition);
    }

    /// <summary>
    /// Create a COGO circular arc from the tangent curve definition
    /// </summary>
    public static COGOLine CreateCOGOCircularArc(TangentCurveDefinition tangentCurveDefinition)
    {
      return new COGOLine(tangentCurveDefinition);
    }
    #endregion
  }
}
