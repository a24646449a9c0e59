using System.Runtime.InteropServices;
using Microsoft.Web.WebView2.Core;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>The chart helper of the comparison's statistics charts (SAChartsUtil draws through it): JSEvaluateHelper's
  /// form, telling its panel's view model when the chart page starts and finishes loading.</summary>
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.AutoDual)]
  public class JSComparisonHelper : JSEvaluateHelper
  {
    internal JSComparisonHelper(object viewModel, CoreWebView2 webBrowser) : base(viewModel, webBrowser)
    {
    }
  }

  /// <summary>The chart helper of the comparison's compare maps histograms (SACompareUtil.PlotCompareHistogram draws
  /// through it): JSEvaluateHelper's form.</summary>
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.AutoDual)]
  public class JSCompareMapsHelper : JSEvaluateHelper
  {
    internal JSCompareMapsHelper(object viewModel, CoreWebView2 webBrowser) : base(viewModel, webBrowser)
    {
    }
  }
}
