using System.Collections.Generic;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  internal partial struct GenerateClassBreaksArgs
  {
    /// <summary>
    /// The interval (in standard deviations) a standard deviation classification takes for a normalization
    /// method; the one of no normalization serves the others.
    /// </summary>
    internal static readonly Dictionary<DataNormalizationMethod, double> standardDeviationIntervalSizeLookup = new Dictionary<DataNormalizationMethod, double>
    {
      { DataNormalizationMethod.NoChange, 1.0 }
    };
  }
}
