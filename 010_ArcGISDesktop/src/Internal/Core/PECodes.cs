/*
 * Names integer unit codes, grouped as linear, angular, areal, printer points, length, grid
 * systems and lat-long formats. All the values are distinct, so they can share one switch. Inches
 * sits in the 109000 range, while Centimeters and Millimeters are four-digit codes. The grid and
 * lat-long codes run consecutively from 909000 to 909005. Because these are const, callers compile
 * the numbers in and must be rebuilt if a value changes.
 */
namespace ArcGIS.Desktop.Internal.Core
{
  public static class PECodes
  {
    #region Linear Code
    public const int Miles = 9093;
    public const int Feet = 9002;
    public const int FeetUS = 9003;
    public const int Yards = 9096;
    public const int Kilometers = 9036;
    public const int Meters = 9001;
    #endregion Linear Code

    #region Angular Code
    public const int Radians = 9101;
    public const int Degrees = 9102;
    public const int ArcMinutes = 9103;
    #endregion Angular Code

    #region ArealUnit Code
    public const int SqMiles = 109439;
    public const int SqFeet = 109405;
    public const int SqFeetUS = 109406;
    public const int SqYards = 109442;
    public const int SqKilometers = 109414;
    public const int SqMeters = 109404;
    public const int Acres = 109403;
    public const int Hectares = 109401;
    #endregion ArealUnit Code

    #region Printers Points
    public const int Points = 109016;
    #endregion Printers Points

    #region Length measures
    public const int Inches = 109008;
    public const int Centimeters = 1033;
    public const int Millimeters = 1025;
    #endregion Length measures

    // Grid systems
    #region Grid Systems
    public const int MGRS = 909000;
    public const int USNG = 909001;
    public const int UTM = 909002;
    #endregion Grid Systems Code

    // LatLong
    #region LatLong Code
    public const int DecimalDegree = 909003;
    public const int DMS = 909004;
    public const int DegreeDecimalMinute = 909005;
    #endregion LatLong Code
  }
}
