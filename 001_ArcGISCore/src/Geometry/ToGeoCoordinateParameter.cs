namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Settings used when converting a point to a geo coordinate string.
  /// </summary>
  public sealed class ToGeoCoordinateParameter
  {
    /// <summary>
    /// Gets or sets the geo coordinate notation.
    /// </summary>
    public GeoCoordinateType GeoCoordinateType { get; set; }

    /// <summary>
    /// Gets or sets the conversion mode.
    /// </summary>
    public ToGeoCoordinateMode GeoCoordinateMode { get; set; }

    /// <summary>
    /// Gets or sets the number of digits. A value of 0 or less selects the default for the notation.
    /// </summary>
    public int NumDigits { get; set; }

    /// <summary>
    /// Gets or sets whether values are rounded.
    /// </summary>
    public bool Round { get; set; }

    /// <summary>
    /// Gets or sets whether spaces are added to the output.
    /// </summary>
    public bool AddSpaces { get; set; }

    /// <summary>
    /// Creates a parameter object with the default mode.
    /// </summary>
    /// <param name="geoCoordType">The geo coordinate notation.</param>
    public ToGeoCoordinateParameter(GeoCoordinateType geoCoordType)
    {
      // Digits of 0 mean the notation's own default is picked at conversion time, not a literal
      // zero digits.
      this.GeoCoordinateType = geoCoordType;
      GeoCoordinateMode = ToGeoCoordinateMode.Default;
      NumDigits = 0;
      Round = true;
      AddSpaces = true;
    }

    /// <summary>
    /// Creates a parameter object with the given mode.
    /// </summary>
    /// <param name="geoCoordType">The geo coordinate notation.</param>
    /// <param name="geoCoordMode">The conversion mode.</param>
    public ToGeoCoordinateParameter(GeoCoordinateType geoCoordType, ToGeoCoordinateMode geoCoordMode)
    {
      // Same defaults as the single-argument constructor; only the mode is taken from the caller.
      this.GeoCoordinateType = geoCoordType;
      GeoCoordinateMode = geoCoordMode;
      NumDigits = 0;
      Round = true;
      AddSpaces = true;
    }

    /// <summary>
    /// Creates a parameter object with all settings given.
    /// </summary>
    /// <param name="geoCoordType">The geo coordinate notation.</param>
    /// <param name="geoCoordMode">The conversion mode.</param>
    /// <param name="numDigits">The number of digits.</param>
    /// <param name="rounding">Whether values are rounded.</param>
    /// <param name="addSpaces">Whether spaces are added.</param>
    public ToGeoCoordinateParameter(GeoCoordinateType geoCoordType, ToGeoCoordinateMode geoCoordMode, int numDigits, bool rounding, bool addSpaces)
    {
      // Values are stored as given; a non-positive digit count still selects the notation default
      // when the point is formatted.
      this.GeoCoordinateType = geoCoordType;
      GeoCoordinateMode = geoCoordMode;
      NumDigits = numDigits;
      Round = rounding;
      AddSpaces = addSpaces;
    }

    /// <summary>
    /// Restores the default mode, digits, rounding and spacing.
    /// </summary>
    public void Reset()
    {
      // The notation type is kept, so a reset parameter still formats in the same notation.
      GeoCoordinateMode = ToGeoCoordinateMode.Default;
      NumDigits = 0;
      Round = true;
      AddSpaces = true;
    }
  }
}
