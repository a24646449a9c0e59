/*
 * Connects the spectral viewer's view model with its WebView2 chart page in both directions.
 * Construction registers this object and a JSParams holder with the page, then listens for
 * navigation. Each outgoing call stores its string arguments in the holder and runs a short script
 * naming a page function, which reads them back through getParameters and getSelection. This way
 * the JSON never goes inside the script text. The view model and browser are held weakly, so calls
 * do nothing once either is gone.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Web;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DataSourcesRaster.SpectralAnalysis.SpectralViewer;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.SpectralViewer
{
  /// <summary>
  /// The spectral viewer's bridge to its chart page (the page's scripts reach it as "externalDotNet" and read the
  /// arguments of the last call from "externalDataHelper"), as the geoprocessing charts' helpers do.
  /// </summary>
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.AutoDual)]
  public class JSHelper
  {
    private readonly WeakReference<CoreWebView2> _webBrowser;
    private readonly WeakReference<SpectralViewerViewModel> _viewModel;
    /// <summary>
    /// Shared with the page for the helper's lifetime; it holds only the arguments of the most
    /// recent call that supplied some.
    /// </summary>
    private readonly JSParams _jsParams = new JSParams();

    internal JSHelper(SpectralViewerViewModel viewModel, CoreWebView2 webBrowser)
    {
      webBrowser.AddHostObjectToScript("externalDataHelper", _jsParams);
      webBrowser.AddHostObjectToScript("externalDotNet", this);
      webBrowser.NavigationCompleted += OnLoadCompleted;
      _viewModel = new WeakReference<SpectralViewerViewModel>(viewModel);
      _webBrowser = new WeakReference<CoreWebView2>(webBrowser);
    }

    private async void OnLoadCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
    {
      // A failed navigation never tells the view model that the page loaded.
      if (e.IsSuccess && _viewModel.TryGetTarget(out var viewModel))
        await viewModel.OnJSHelperLoadCompletedAsync();
    }

    /// <summary>
    /// Yields false when the browser has been collected or the script throws; the error is only
    /// traced, never rethrown.
    /// </summary>
    private async Task<bool> InvokeScriptAsync(string script, params string[] args)
    {
      try
      {
        if (!_webBrowser.TryGetTarget(out var target))
          return false;
        // A call without arguments leaves the previous call's arguments in place for the page to
        // read.
        if (args.Length > 0)
          _jsParams._parameters = args;
        await target.ExecuteScriptAsync(script);
        return true;
      }
      catch (Exception x)
      {
        Trace.WriteLine("JSHelper " + script + " : " + x.Message);
        return false;
      }
    }

    /// <summary>
    /// Colour values are 0–255 and alpha is out of 100. Values {255, 128, 0} give
    /// "rgba(255,128,0,1)"; adding a fourth value of 50 gives alpha 0.5. Invariant formatting keeps
    /// '.' as the decimal point.
    /// </summary>
    private static string ToCSS(CIMColor color) =>
      FormattableString.Invariant($"rgba({Math.Round(color.Values[0])},{Math.Round(color.Values[1])},{Math.Round(color.Values[2])},{(color.Values.Length > 3 ? color.Values[3] : 100) / 100.0})");

    /// <summary>The chart's JSON; the viewer's series also carry their wavelength units and RGB handles.</summary>
    private static string ToChartJSON(CIMChart chart)
    {
      var chartJO = JObject.Parse(chart.ToJson());
      var seriesJA = chartJO["series"] as JArray;
      // Serialized series are paired with chart.Series by index and bounded by both counts. Series
      // that are not viewer series keep their plain JSON.
      for (int i = 0; seriesJA != null && i < seriesJA.Count && i < chart.Series.Length; i++)
      {
        if (chart.Series[i] is ChartSpectralViewerSeries series && seriesJA[i] is JObject seriesJO)
        {
          seriesJO["WavelengthUnits"] = series.WavelengthUnits;
          seriesJO["ShowRGBHandles"] = series.ShowRGBHandles;
        }
      }
      return chartJO.ToString(Newtonsoft.Json.Formatting.None);
    }

    /// <summary>
    /// The culture names are JavaScript-encoded because they sit inside quoted script literals.
    /// </summary>
    public void SetCulture(string culture, string UICulture, CIMColor backgroundColor) =>
      _ = InvokeScriptAsync($"SetCulture(\"{HttpUtility.JavaScriptStringEncode(culture)}\",\"{HttpUtility.JavaScriptStringEncode(UICulture)}\",\"{ToCSS(backgroundColor)}\")");

    public void SetMiscColor(CIMColor miscColor, MiscColorType colorType) =>
      _ = InvokeScriptAsync($"SetMiscColor(\"{ToCSS(miscColor)}\",{(int)colorType})");

    /// <summary>
    /// The bool interpolates as "True" or "False" and is passed as a quoted string.
    /// </summary>
    public void SetMouseModeType(MouseModeType mouseMode, bool mouseWheelZoomsIn = true) =>
      _ = InvokeScriptAsync($"SetMouseModeType({(int)mouseMode},\"{mouseWheelZoomsIn}\")");

    /// <summary>Draws the chart anew: its data, CIM chart and series metadata (and the selection, when given).</summary>
    internal Task CreateChart(string jsonData, CIMChart chart, string seriesMetadata, Dictionary<string, object> dictSelection)
    {
      // A null selection keeps the last stored one. An empty dictionary serializes to "{}" and
      // replaces it.
      if (dictSelection != null)
        _jsParams._selection = Newtonsoft.Json.JsonConvert.SerializeObject(dictSelection);
      return InvokeScriptAsync("CreateChartAsync();", jsonData, ToChartJSON(chart), seriesMetadata);
    }

    /// <summary>Applies the CIM chart's properties to the drawn chart, its data unchanged.</summary>
    internal Task<bool> UpdateChart(CIMChart chart) => InvokeScriptAsync("UpdateChartAsync();", ToChartJSON(chart));

    /// <summary>Replaces the drawn chart's data and series metadata.</summary>
    internal Task UpdateChartData(string jsonData, string seriesMetadata, Dictionary<string, object> dictSelection)
    {
      if (dictSelection != null)
        _jsParams._selection = Newtonsoft.Json.JsonConvert.SerializeObject(dictSelection);
      return InvokeScriptAsync("UpdateChartDataAsync();", jsonData, seriesMetadata);
    }

    /// <summary>
    /// Called by the page's script; it is ignored once the view model has been collected.
    /// </summary>
    public void onChartEmpty()
    {
      if (_viewModel.TryGetTarget(out var viewModel))
        viewModel.OnChartEmpty();
    }

    public void onChartAxisCalculated(string axisMetadata)
    {
      // The returned task is not awaited, so control goes back to the page at once.
      if (_viewModel.TryGetTarget(out var viewModel))
        viewModel.OnChartAxisCalculatedAsync(axisMetadata);
    }

    /// <summary>The values the chart page reads back: the arguments of the last call and the selection.</summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class JSParams
    {
      internal string[] _parameters;
      internal string _selection;

      public string[] getParameters() => _parameters;

      public string getSelection() => _selection;
    }
  }
}
