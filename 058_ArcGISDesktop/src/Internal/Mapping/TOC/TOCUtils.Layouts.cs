namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  internal static partial class TOCUtils
  {
    /// <summary>
    /// Whether a scale (its denominator) lies within a minimum and maximum scale, a limit of 0 being none;
    /// the maximum scale itself counts as in range only where the map includes it. A scale that is not a
    /// number (no view) is in range.
    /// </summary>
    internal static bool IsInScaleRange(double scale, double minScale, double maxScale, bool includeMaximumInScaleRange)
    {
      if (minScale > 0 && scale > minScale)
        return false;
      if (maxScale > 0 && (includeMaximumInScaleRange ? scale < maxScale : scale <= maxScale))
        return false;
      return true;
    }
  }
}
