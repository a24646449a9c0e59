/*
 * Two phases of a version change, Starting 0 and Finished 1.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
  public enum ChangingVersionState
  {
    Starting,
    Finished,
  }
}
