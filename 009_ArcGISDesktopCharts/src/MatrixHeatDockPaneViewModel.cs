/*
 * Two dimensional profile enums whose members carry fixed values 0 and 1, so reordering members
 * keeps their numbers.
 */
namespace ArcGIS.Desktop.Charts
{
  internal enum esriDimensionalProfileChangeDetectionMethod
  {
    esriDimensionalProfileChangeDetectionMethodCCDC = 0,
    esriDimensionalProfileChangeDetectionMethodLandTrendr = 1
  };

  internal enum esriDimensionalProfileMode
  {
    esriDimensionalProfileModeMultidimensional = 0,
    esriDimensionalProfileModeNonMultidimensional = 1
  };
}
