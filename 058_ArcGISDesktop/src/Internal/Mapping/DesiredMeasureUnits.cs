/*
 * Values 1, 2, 4 and 8 are distinct bits, so LinearUnits | AreaUnits gives 3 and both members can
 * still be recovered from it.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
  public enum DesiredMeasureUnits
  {
    LinearUnits = 1,
    AreaUnits = 2,
    AngularUnits = 4,
    DirectionUnits = 8,
  }
}
