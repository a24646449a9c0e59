/*
 * Builds fixed choice lists for a raster type's processing options, pairing each value stored in
 * the properties with its label from RasterResources. Every call constructs a new list and wraps
 * it read-only, so callers neither share nor alter one another's copies, and entries keep the
 * order written here.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterTypePropertyPages
{
  /// <summary>
  /// Choices of a raster type's processing options (stretch, gamma, pansharpening, sharpen
  /// filter), each a read-only list of the stored value and its label.
  /// </summary>
  internal static class RasterTypeUtils
  {
    /// <summary>
    /// Keys are RasterStretchType members rather than integers, so a chosen entry maps straight to
    /// the enum value; None comes first, ahead of the three stretch kinds.
    /// </summary>
    internal static ReadOnlyCollection<KeyValuePair<RasterStretchType, string>> GetStretchTypesList() =>
      new List<KeyValuePair<RasterStretchType, string>>()
      {
        new KeyValuePair<RasterStretchType, string>(RasterStretchType.None, RasterResources.StretchTypeNone),
        new KeyValuePair<RasterStretchType, string>(RasterStretchType.MinimumMaximum, RasterResources.StretchTypeMinMax),
        new KeyValuePair<RasterStretchType, string>(RasterStretchType.PercentMinimumMaximum, RasterResources.StretchTypePercentClip),
        new KeyValuePair<RasterStretchType, string>(RasterStretchType.StandardDeviations, RasterResources.StretchTypeStdDev)
      }.AsReadOnly();

    /// <summary>0: the user gives the gamma; 1: it is computed.</summary>
    internal static ReadOnlyCollection<KeyValuePair<int, string>> GetGammaTypesList() =>
      new List<KeyValuePair<int, string>>()
      {
        new KeyValuePair<int, string>(0, RasterResources.UserDefined),
        new KeyValuePair<int, string>(1, RasterResources.Auto)
      }.AsReadOnly();

    /// <summary>The engine's pansharpening types; 3 (mean) takes no band weights.</summary>
    internal static ReadOnlyCollection<KeyValuePair<int, string>> GetPansharpenTypesList() =>
      new List<KeyValuePair<int, string>>()
      {
        new KeyValuePair<int, string>(0, RasterResources.IHS),
        new KeyValuePair<int, string>(1, RasterResources.Brovey),
        new KeyValuePair<int, string>(2, RasterResources.Esri),
        new KeyValuePair<int, string>(3, RasterResources.Mean),
        new KeyValuePair<int, string>(4, RasterResources.GramSchmidt)
      }.AsReadOnly();

    /// <summary>
    /// As with the gamma and pansharpening lists, the keys are plain integers whose meaning rests
    /// only on this numbering: 0 is no filter, while 1 and 2 pick the two sharpen labels.
    /// </summary>
    internal static ReadOnlyCollection<KeyValuePair<int, string>> GetSharpenFilterTypesList() =>
      new List<KeyValuePair<int, string>>()
      {
        new KeyValuePair<int, string>(0, RasterResources.None),
        new KeyValuePair<int, string>(1, RasterResources.Sharpen),
        new KeyValuePair<int, string>(2, RasterResources.Sharpen2)
      }.AsReadOnly();
  }
}
