/*
 * Code-behind for the symbology view, which only loads its XAML. Also holds a serializable bag of
 * colorizer hints: flags for statistics and histogram, a pixel type, and optional arrays of band
 * names, stats, histogram bounds and counts, percent-clip bounds and a lookup table. The arrays
 * and band names start null.
 */
using System;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.StereoMapping
{
  /// <summary>
  /// Interaction logic for StereoModelSymbologyView.xaml
  /// </summary>
  internal partial class StereoModelSymbologyView : UserControl
  {
    public StereoModelSymbologyView()
    {
      InitializeComponent();
    }
  }

  [Serializable]
  internal class ImageColorizerHints
  {
    public bool HasStats { get; set; } = false;

    public bool HasHist { get; set; } = false;

    public System.Collections.Generic.IList<string> BandNames { get; set; } = null;

    public int PixelType { get; set; }

    public double[] Stats { get; set; } = null;

    public double[] HistogramMinMax { get; set; } = null;

    public double[] PercentClipMinMax { get; set; } = null;

    public int[] HistogramCount { get; set; } = null;

    public int[] Lookup { get; set; } = null;
  }
}
