/*
 * Connects a chart page hosted in WebView2 with a panel's view model. The constructor registers a
 * JSParams instance and the helper itself as script host objects. It also subscribes to the
 * browser's navigation events and forwards them to the view model by late binding. The browser and
 * the view model are both held by weak references, so the helper keeps neither of them alive. Each
 * chart call becomes a script string run through ExecuteScriptAsync, and bulky arguments travel
 * through the shared JSParams rather than inside the script text.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Charts;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Web;
using Microsoft.Web.WebView2.Core;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>
  /// The chart helper of the evaluate panel's pages (histograms and plots): as the transform panel's JSHelper, it
  /// hands a page's values to the chart page's scripts ("externalDataHelper") and itself ("externalDotNet"), and
  /// tells the page's view model when the chart page starts and finishes loading (each page draws its chart then).
  /// </summary>
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.AutoDual)]
  public class JSEvaluateHelper
  {
    private WeakReference<CoreWebView2> _webBrowser;
    private WeakReference<object> _evaluateViewModel;

    /// <summary>
    /// A single instance serves for the helper's whole life, and each InvokeScript overwrites its
    /// arguments before the script runs.
    /// </summary>
    JSParams _jsParams = new JSParams();

    /// <summary>
    /// The cast to object makes the call pick the private protected constructor; without it, the
    /// call would resolve to this constructor itself.
    /// </summary>
    internal JSEvaluateHelper(SuitabilityEvaluateViewModel evaluateViewModel, CoreWebView2 webBrowser)
      : this((object)evaluateViewModel, webBrowser)
    {
    }

    /// <summary>The helper of another panel's chart page (the comparison's: JSComparisonHelper, JSCompareMapsHelper).</summary>
    private protected JSEvaluateHelper(object evaluateViewModel, CoreWebView2 webBrowser)
    {
      // The page reaches these objects by these two names, so they must match the names its
      // scripts use.
      webBrowser.AddHostObjectToScript("externalDataHelper", _jsParams);
      webBrowser.AddHostObjectToScript("externalDotNet", this);
      webBrowser.NavigationStarting += OnLoadStarted;
      webBrowser.NavigationCompleted += OnLoadCompleted;

      _evaluateViewModel = new WeakReference<object>(evaluateViewModel);
      _webBrowser = new WeakReference<CoreWebView2>(webBrowser);
    }

    // Each page declares its own OnLoadStarted and OnLoadCompleted; they are called on the page's own type.
    private void OnLoadStarted(object sender, CoreWebView2NavigationStartingEventArgs e)
    {
      try
      {
        // The call is late bound, so the view model's own OnLoadStarted is found at run time; a
        // view model without that method throws, and the exception is caught and traced.
        if (_evaluateViewModel.TryGetTarget(out var target) && target != null)
          ((dynamic)target).OnLoadStarted();
      }
      catch (Exception x)
      {
        Trace.WriteLine("JSEvaluateHelper OnLoadStarted : " + x.Message);
      }
    }

    private void OnLoadCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
    {
      // A failed or canceled navigation never reaches the view model, so no chart is drawn for it.
      if (!e.IsSuccess)
        return;
      try
      {
        if (_evaluateViewModel.TryGetTarget(out var target) && target != null)
          ((dynamic)target).OnLoadCompleted();
      }
      catch (Exception x)
      {
        Trace.WriteLine("JSEvaluateHelper OnLoadCompleted : " + x.Message);
      }
    }

    private async void InvokeScript(string script, params object[] args)
    {
      if (_webBrowser.TryGetTarget(out var target))
      {
        // Arguments go through JSParams, not the script text, so large JSON needs no escaping;
        // null items stay null.
        _jsParams._parameters = args.Select(item => item?.ToString()).ToArray();
        await target.ExecuteScriptAsync(script);
      }
    }

    private async void InvokeScript0(string script)
    {
      if (_webBrowser.TryGetTarget(out var target))
        await target.ExecuteScriptAsync(script);
    }

    /// <summary>
    /// For example, Values {255, 128.4, 0, 50} give "rgba(255,128,0,0.5)": the alpha on a 0 to 100
    /// scale becomes 0 to 1, written with a culture-free dot.
    /// </summary>
    private static string ToRgba(CIMColor color)
    {
      return "rgba(" + Math.Round(color.Values[0]) + "," + Math.Round(color.Values[1]) + "," + Math.Round(color.Values[2]) + "," +
        (color.Values[3] / 100.0).ToString(System.Globalization.CultureInfo.InvariantCulture) + ")";
    }

    public void SetCulture(string culture, string UICulture, CIMColor backgroundColor)
    {
      try
      {
        // JavaScriptStringEncode keeps any quote or backslash in the values from ending the
        // script's string literals.
        InvokeScript0($"SetCulture(\"{HttpUtility.JavaScriptStringEncode(culture)}\",\"{HttpUtility.JavaScriptStringEncode(UICulture)}\",\"{ToRgba(backgroundColor)}\")");
      }
      catch (Exception x)
      {
        Trace.WriteLine("SetCulture : " + x.Message);
      }
    }

    public void SetMiscColor(CIMColor miscColor, MiscColorType colorType)
    {
      try
      {
        InvokeScript0($"SetMiscColor(\"{ToRgba(miscColor)}\",{(int)colorType})");
      }
      catch (Exception x)
      {
        Trace.WriteLine("SetMiscColor : " + x.Message);
      }
    }

    public void SetMouseModeType(MouseModeType mouseMode, bool mouseWheelZoomsIn = true)
    {
      try
      {
        // The mode is passed as its number (Select 0, Zoom 1), and the flag as the quoted string
        // "True" or "False".
        InvokeScript0($"SetMouseModeType({(int)mouseMode},\"{mouseWheelZoomsIn}\")");
      }
      catch (Exception x)
      {
        Trace.WriteLine("SetMouseModeType : " + x.Message);
      }
    }

    public void CreateChart(string jsonData, string chartJSON, string seriesMetadata, Dictionary<string, object> dictSelection = null)
    {
      try
      {
        // The old chart is disposed first, and that call sets the shared arguments to an empty
        // array before the new ones are set.
        ClearChart();
        // Without a selection, any selection from an earlier call stays in JSParams.
        if (dictSelection != null)
          _jsParams._selection = Newtonsoft.Json.JsonConvert.SerializeObject(dictSelection);
        InvokeScript($"CreateChartAsync();", jsonData, chartJSON, seriesMetadata);
      }
      catch (Exception x)
      {
        Trace.WriteLine("CreateChart : " + x.Message);
      }
    }

    public void ClearChart()
    {
      try
      {
        InvokeScript($"DisposeChart();");
      }
      catch (Exception x)
      {
        Trace.WriteLine("ClearChart : " + x.Message);
      }
    }

    public void Disconnect()
    {
      if (_webBrowser.TryGetTarget(out var target))
      {
        target.RemoveHostObjectFromScript("externalDataHelper");
        target.RemoveHostObjectFromScript("externalDotNet");
        target.NavigationStarting -= OnLoadStarted;
        target.NavigationCompleted -= OnLoadCompleted;
      }
      // The fields are cleared even when the browser is already gone.
      _webBrowser = null;
      _evaluateViewModel = null;
    }
  }
}
