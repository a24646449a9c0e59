using System;

namespace ArcGIS.Desktop.Internal.Editing.COGO
{
  /// <summary>
  /// Shared radius, arc length, chord length and central angle inputs for arc definitions. The
  /// internal constructor limits subclasses to this assembly.
  /// </summary>
  public abstract class BaseCurveDefinition
  {
    #region Fields
    /// <summary>
    /// Written by the subclass Validate methods and read by IsValid; it holds the result of the
    /// most recent validation only.
    /// </summary>
    protected bool _isValid;
    #endregion

    /// <summary>
    /// Prevents from unauthorized types to derive from this class.
    /// </summary>
    internal BaseCurveDefinition()
    {
    }

    /// <summary>
    /// Gets or sets the radius of the circular arc.
    /// </summary>
    /// <value>
    /// The radius of the circular arc.
    /// </value>
    /// <notes>
    /// The supplied radius must be a valid number and not NaN (double.NaN).
    /// </notes>
    public double? Radius
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the arc length of the circular arc.
    /// </summary>
    /// <value>
    /// The arc length of the circular arc.
    /// </value>
    /// <notes>
    /// The supplied arc length must be a valid number and not NaN (double.NaN). Note 
    /// that only two of radius, arc length, chord length or central angle must be provided. Do not supply 
    /// all of them, or you will cause the method to fail.
    /// </notes>
    public double? ArcLength
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the chord length (straight line between the end points) of the circular arc.
    /// </summary>
    /// <value>
    /// The chord length (straight line between the end points) of the circular arc.
    /// </value>
    /// <notes>
    /// The supplied chord length must be a valid number and not NaN (double.NaN). Note 
    /// that only two of radius, arc length, chord length or central angle must be provided. Do not supply 
    /// all of them, or you will cause the method to fail.
    /// </notes>
		public double? ChordLength
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the central angle (in degrees) of the circular arc.
    /// </summary>
    /// <value>
    /// The central angle (in degrees) of the circular arc.
    /// </value>
    /// <notes>
    /// The supplied central angle (in degrees) length must be a valid number and not NaN (double.NaN). Note 
    /// that only two of radius, arc length, chord length or central angle must be provided. Do not supply 
    /// all of them, or you will cause the method to fail.
    /// </notes>
		public double? CentralAngle
    {
      get;
      set;
    }

    /// <summary>
    /// Gets a value indicating whether radius is supplied.
    /// </summary>
    /// <value>
    /// true if radius - otherwise, false.
    /// </value>
    public bool HasRadius
    {
      // A value counts as supplied only when it is non-null and not NaN, so assigning double.NaN
      // acts the same as clearing it.
      get
      {
        if (Radius.HasValue)
          return !Double.IsNaN(Radius.Value);
        else
          return false;
      }
    }

    /// <summary>
    /// Gets a value indicating whether arc length is supplied.
    /// </summary>
    /// <value>
    /// true if arc length is supplied - otherwise, false.
    /// </value>
    public bool HasArcLength
    {
      get
      {
        if (ArcLength.HasValue)
          return !Double.IsNaN(ArcLength.Value);
        else
          return false;
      }
    }

    /// <summary>
    /// Gets a value indicating whether chord length is supplied.
    /// </summary>
    /// <value>
    /// true if chord length is supplied - otherwise, false.
    /// </value>
    public bool HasChordLength
    {
      get
      {
        if (ChordLength.HasValue)
          return !Double.IsNaN(ChordLength.Value);
        else
          return false;
      }
    }

    /// <summary>
    /// Gets a value indicating whether central angle is supplied.
    /// </summary>
    /// <value>
    /// true if central angle is supplied - otherwise, false.
    /// </value>
    public bool HasCentralAngle
    {
      get
      {
        if (CentralAngle.HasValue)
          return !Double.IsNaN(CentralAngle.Value);
        else
          return false;
      }
    }

		/// <summary>
		/// Checks whether the radius can be calculated from the specified values
		/// </summary>
		/// <returns>
		/// true if the radius can be calculated using the specified values (i.e. radius, arclength, chord length, central angle );
		/// otherwise, false.
		/// </returns>
		public bool CanCalculateRadius()
    {
      // Every route to a radius needs the central angle together with either the arc length or the
      // chord length.
      return (HasArcLength && HasCentralAngle) || (HasChordLength && HasCentralAngle);
    }

    /// <summary>
    /// Calculates the radius
    /// </summary>
    /// <returns>
    /// The calculated radius
    /// </returns>
    public double CalculateRadius()
    {
      // Throws instead of returning NaN, so callers should test CanCalculateRadius first when the
      // inputs may be incomplete.
      if (!CanCalculateRadius())
      {
        throw new ArgumentException("Cannot calculate radius.");
      }
      // When arc length and chord length are both present, the arc length route is used first.
      if (HasArcLength && HasCentralAngle)
      {
				return TraverseHelper.CalculateRadiusFromArcLengthCentralAngle(ArcLength.Value, CentralAngle.Value);
      }
      if (HasChordLength && HasCentralAngle)
      {
				return TraverseHelper.CalculateRadiusFromChordLengthCentralAngle(ChordLength.Value, CentralAngle.Value);
      }
      // Not reached once the guard passes, because each branch matches one of the conditions in
      // CanCalculateRadius.
      return Double.NaN;
    }

    /// <summary>
    /// Checks whether the chord length can be calculated from the specified values
    /// </summary>
    /// <returns>
    /// true if the chord length can be calculated using the specified values (i.e. radius and central angle );
    /// otherwise, false.
    /// </returns>
    public bool CanCalculateChordLength()
    {
      return HasRadius && HasCentralAngle;
    }

    /// <summary>
    /// Calculates the chord length.
    /// </summary>
    /// <returns>
    /// The calculated chord length
    /// </returns>
    public double CalculateChordLength()
    {
      // Needs both radius and central angle; otherwise this throws ArgumentException.
      if (!CanCalculateChordLength())
      {
        throw new ArgumentException("Cannot calculate chord length.");
      }
      if (HasRadius && HasCentralAngle)
      {
				return TraverseHelper.CalculateChordLengthFromRadiusCentralAngle(Radius.Value, CentralAngle.Value);
      }
      return Double.NaN;
    }
  }
}
