/*
 * Struct of cut-and-fill volumes and XY areas, with an id and a scale.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
  public struct CutAndFillCalculationResults
  {
    public int eatId;

    public double fillVolume;

    public double cutVolume;

    public double fillAreaXY;

    public double cutAreaXY;

    public double scaleMperPx;
  }
}
