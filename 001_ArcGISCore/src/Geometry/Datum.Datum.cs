using ArcGIS.Core.Internal.Geometry;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// The <i>Datum</i> class is a lightweight object that is used to quickly access
  /// various properties of the datum.  This create method
  /// can work on either the principal or the alternative datums, so
  /// the spheroid and datum objects may be mixed and matched.
  /// To get the datum and the spheroid for a spatial
  /// reference object, see the documentation for the
  /// <p><c>GeographicCoordinateSystem.Datum</c></p>.
  /// </summary>
  /// <remarks>
  /// <para><c>ProjectionTransformation</c> use extensively the <c>Datum</c> Class.</para>
  /// </remarks>
  public sealed class Datum
  {
    private int _wkid;
    private int _spheroidWkid;
    private double _spheroidFlattening;
    private double _spheroidSemiMajorAxis;
    private double _spheroidSemiMinorAxis;
    private string _name;
    private string _spheroidName;

    /// <summary>
    /// All values are copied from the properties struct, so the Datum does not change if the source
    /// changes later.
    /// </summary>
    internal Datum(ArcGIS.Core.Internal.DatumProperties properties)
    {
      _wkid = properties._wkid;
      _spheroidWkid = properties._spheroidWkid;
      _spheroidFlattening = properties._spheroidFlattening;
      _spheroidSemiMajorAxis = properties._spheroidSemiMajorAxis;
      _spheroidSemiMinorAxis = properties._spheroidSemiMinorAxis;
      _name = properties._name;
      _spheroidName = properties._spheroidName;
    }


    /// <summary>
    /// Gets the well-known ID for the datum.
    /// </summary>
    public int Wkid => _wkid;

    /// <summary>
    /// Gets the well-known ID for the spheroid.
    /// </summary>
    public int SpheroidWkid => _spheroidWkid;

    /// <summary>
    /// Gets the semimajor axis of the spheroid.
    /// </summary>
    /// <remarks>
    /// <para>The SemiMajor axis value is in meters.</para>
    /// </remarks>
    public double SpheroidSemiMajorAxis => _spheroidSemiMajorAxis;

    /// <summary>
    /// Gets the semiminor axis of the spheroid.
    /// </summary>
    /// <remarks>
    /// <para>The SemiMinor axis value is in meters.</para>
    /// </remarks>
    public double SpheroidSemiMinorAxis => _spheroidSemiMinorAxis;

    /// <summary>
    /// Gets the flattening ratio of the spheroid.
    /// </summary>
    public double SpheroidFlattening => _spheroidFlattening;

    /// <summary>
    /// Gets the name of the datum.
    /// </summary>
    public string Name => _name;

    /// <summary>
    /// Gets the name of the spheroid.
    /// </summary>
    public string SpheroidName => _spheroidName;
  }
}
