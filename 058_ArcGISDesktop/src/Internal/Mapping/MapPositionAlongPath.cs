namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>A position along a path: the distance from the path's start and the share of its length.</summary>
  public class MapPositionAlongPath
  {
    public MapPositionAlongPath(double distance, double pathLength)
    {
      Distance = distance;
      PathLength = pathLength;
    }

    public double Distance { get; }

    public double PathLength { get; }

    /// <summary>The position as a share (0 to 1) of the path's length (0 for a path with no length).</summary>
    public double Ratio => PathLength > 0 ? System.Math.Max(0, System.Math.Min(1, Distance / PathLength)) : 0;
  }
}
