using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// Colorizer access for a stereo model.
  /// </summary>
  public interface IStereoModelColorizerHelper
  {
    CIMRasterColorizer GetColorizer();

    Task UpdateColorizerAsync();

    /// <summary>
    /// Returns the values at the given lower and upper percent clips for the bands.
    /// </summary>
    Task<double[]> QueryPercentClipMinMaxAsync(int[] bandIDs, double minP, double maxP);

    // returns the counts and value ranges on Red Channel
    //
    // The counts[] and valueRanges[] are corresponded to each other that they have same great numbers of sizes.
    // valueRanges[] should be more than 2, and it has an assending order.
    // Such as valueRanges = { 0, 100, 300, 500}, and the counts[] = {100, 200, 800} means 100 pixels are between [0, 100), 200 pixels are between [100, 300)
    // , and 800 pixels are between [300, 500)
    // currently, bandID can be just 1.
    Task<Tuple<int[], int[]>> QueryRasterHistogramCountsAsync(int bandID, int colorIndex);
  }
}
