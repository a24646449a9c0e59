namespace ArcGIS.Core.Data.Analyst3D
{
  /// <summary>The point pyramid of a <see cref="LasDataset"/>: whether it is built, current, and how it selects points.</summary>
  public sealed class LasPyramidInfo
  {
    internal LasPyramidInfo(bool hasPyramid, bool isPyramidUpToDate, LasPointSelection pyramidType)
    {
      HasPyramid = hasPyramid;
      IsPyramidUpToDate = isPyramidUpToDate;
      PyramidType = pyramidType;
    }

    public bool HasPyramid { get; }
    public bool IsPyramidUpToDate { get; }
    public LasPointSelection PyramidType { get; }
  }
}
