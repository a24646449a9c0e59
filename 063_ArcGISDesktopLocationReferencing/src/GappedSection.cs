/*
 * Holds the start and end measures that bound one gapped section.
 */
namespace ArcGIS.Desktop.LocationReferencing
{
  public struct GappedSection
  {
    public double startMeasure;

    public double endMeasure;
  }

}
