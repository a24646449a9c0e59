using System;

namespace ArcGIS.Desktop.Internal.Editing.COGO
{
  /// <summary>
  /// A circular arc definition. Circular arcs consist of a chord direction (radial, chord or tangent), arc
  /// radius and one of arc length, chord length or delta angle.
  /// </summary>
  public class CircularArcDefinition : BaseCurveDefinition
  {
    /// <summary>
    /// Initializes a new instance of the CircularArcDefinition
    /// </summary>
    public CircularArcDefinition() : base()
    {
    }

    /// <summary>
    /// Gets or sets the chord direction (this defines the direction of a straight line between the
    /// start and end points of the circular arc)
    /// </summary>
    /// <value>
    /// The chord direction.
    /// </value>
    /// <notes>
    /// The supplied chord direction bearing must be a valid number and not NaN (double.NaN). Note 
    /// that only chord bearing, radial bearing or tangent bearing must be provided. Do not supply 
    /// all of them, or you will cause the method to fail.
    /// </notes>
    public double? ChordDirection
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the tangent direction (this defines the direction of a line that that starts from the
    /// from the start of the circular arc in a tangential manner).
    /// </summary>
    /// <value>
    /// The tangent direction.
    /// </value>
    /// <notes>
    /// The supplied tangent direction bearing must be a valid number and not NaN (double.NaN). Note 
    /// that only chord direction, radial direction or tangent direction must be provided. Do not supply 
    /// all of them, or you will cause the method to fail.
    /// </notes>
    public double? TangentDirection
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the radial direction (this defines the direction of a line that passes through the start
    /// point of the circular arc and the center of the circle defining the circular arc).
    /// </summary>
    /// <value>
    /// The radial direction.
    /// </value>
    /// <notes>
    /// The supplied radial direction bearing must be a valid number and not NaN (double.NaN). Note 
    /// that only chord bearing, radial bearing or tangent bearing must be provided. Do not supply 
    /// all of them, or you will cause the method to fail.
    /// </notes>
    public double? RadialDirection
    {
      get;
      set;
    }


    /// <summary>
    /// Gets a value indicating whether chord direction was supplied.
    /// </summary>
    /// <value>
    /// true if the chord direction  are supplied; otherwise, false.
    /// </value>
    public bool HasChordDirection
    {
      get
      {
        if (ChordDirection.HasValue)
          return !Double.IsNaN(ChordDirection.Value);
        else
          return false;
      }
    }

    /// <summary>
    /// Gets a value indicating whether tangent direction was supplied.
    /// </summary>
    /// <value>
    /// true if the tangent direction are supplied; otherwise, false.
    /// </value>
    public bool HasTangentDirection
    {
      get
      {
        if (TangentDirection.HasValue)
          return !Double.IsNaN(TangentDirection.Value);
        else
          return false;
      }
    }

    /// <summary>
    /// Gets a a value indicating whether radial direction was supplied.
    /// </summary>
    /// <value>
    /// true if the radial direction is supplied; otherwise, false.
    /// </value>
    public bool HasRadialDirection
    {
      get
      {
        if (RadialDirection.HasValue)
          return !Double.IsNaN(RadialDirection.Value);
        else
          return false;
      }
    }

    /// <summary>
    /// checks if the circular arc builder has a valid set of parameters.
    /// </summary>
    public bool IsValid()
    {
      Validate(false);
      return _isValid;
    }

    /// <summary>
    /// Validates radius, arc lenth/chord length/cental angle, and direction parameters to see
    /// if the requirements are met depending on what is going to be done with the object
    /// </summary>
    internal void Validate(bool throwExceptions)
    {
      // Starts out valid and clears the flag on each failed rule. With throwExceptions set to
      // false, every rule is still checked.
      _isValid = true;
      // Every circular arc needs a radius, whatever other parameters are given.
      if (!HasRadius)
      {
        _isValid = false;
        if (throwExceptions)
          throw new ArgumentException("Radius");
      }
      int numOfAngleParams = 0;
      // Exactly one direction must be given: chord, tangent or radial. Zero or two or more makes
      // the arc invalid.
      if (HasChordDirection)
      {
        numOfAngleParams++;
      }
      if (HasTangentDirection)
      {
        numOfAngleParams++;
      }
      if (HasRadialDirection)
      {
        numOfAngleParams++;
      }
      if (numOfAngleParams == 0)
      {
        _isValid = false;
        if (throwExceptions)
          throw new ArgumentException("Missing ChordBearing, RadialBearing or TangentBearing");
      }
      else if (numOfAngleParams > 1)
      {
        _isValid = false;
        if (throwExceptions)
          throw new ArgumentException("Must have only one ChordBearing, RadialBearing or TangentBearing");
      }
      // The counter is reused for the second rule: exactly one of arc length, chord length or
      // central angle.
      numOfAngleParams = 0;
      if (HasArcLength)
      {
        numOfAngleParams++;
      }
      if (HasChordLength)
      {
        numOfAngleParams++;
      }
      if (HasCentralAngle)
      {
        numOfAngleParams++;
      }
      if (numOfAngleParams == 0)
      {
        _isValid = false;
        if (throwExceptions)
          throw new ArgumentException("Missing ArcLength, ChordLength or CentralAngle");
      }
      else if (numOfAngleParams > 1)
      {
        _isValid = false;
        if (throwExceptions)
          throw new ArgumentException("Must have only one ArcLength, ChordLength or CentralAngle");
      }
    }

		/// <summary>
		/// Checks whether the chord direction can be calculated from the specified values
		/// </summary>
		/// <returns>
		/// true if the chord direction can be calculated using the specified values;
		/// otherwise, false.
		/// </returns>
		public bool CanCalculateChordDirection()
    {
      // A chord direction can be derived only from a chord length and a radius, plus either a
      // tangent or a radial direction. An arc length or central angle alone is not enough here.
      if (HasTangentDirection && HasChordLength && HasRadius)
        return true;
      if (HasRadialDirection && HasChordLength && HasRadius)
        return true;
      return false;
    }

    /// <summary>
    /// Calculates the chord direction.
    /// </summary>
    /// <returns>
    /// The calculated chord direction.
    /// </returns>
    public double CalculateChordDirection()
    {
      if (!CanCalculateChordDirection())
      {
        throw new ArgumentException("Cannot calculate chord direction.");
      }
      // The tangent direction route takes priority over the radial one. Validate still rejects a
      // definition that has both.
      if (HasTangentDirection && HasChordLength && HasRadius)
      {
        return TraverseHelper.CalculateChordDirectionFromTangentDirectionChordLengthRadius(TangentDirection.Value, ChordLength.Value, Radius.Value);
      }
      if (HasRadialDirection && HasChordLength && HasRadius)
      {
        return TraverseHelper.CalculateChordDirectionFromRadialDirectionChordLengthRadius(RadialDirection.Value, ChordLength.Value, Radius.Value);
      }

      return Double.NaN;
    }
  }
}
