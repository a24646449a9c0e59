/*
 * Connects a chart page hosted in a WebView2 control with a suitability transform panel view
 * model. The constructor publishes a shared JSParams object as "externalDataHelper" and this
 * helper as "externalDotNet" to page script, and forwards navigation start and successful
 * completion to the view model. Host-side methods drive the page with ExecuteScriptAsync, either
 * inlining escaped values into the script text or first storing them on the shared JSParams
 * object, where page script can reach them through the host object. Both the browser and the view
 * model are held weakly, and Disconnect undoes the registration.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Charts;
using ArcGIS.Desktop.Framework;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Web;
using System.Windows;
using Microsoft.Web.WebView2.Core;



namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>
  /// WebView2 host objects must be COM visible with an AutoDual class interface, which is what lets
  /// page script call this class's public methods through "externalDotNet".
  /// </summary>
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.AutoDual)]          
    
  public class JSHelper
  {
    /// <summary>
    /// Weak references let the browser and view model be collected while this helper lives; once
    /// TryGetTarget fails, the calls that depend on the target do nothing.
    /// </summary>
    private WeakReference<CoreWebView2> _webBrowser;
    private WeakReference<SuitabilityTransformPanelViewModel> _dgpViewModel;
    /// <summary>
    /// Passed unchanged to the view model's OnLoadCompleted on each successful navigation.
    /// </summary>
    private bool _isTranform;

    /// <summary>
    /// One staging instance per helper, so each staging call overwrites values left by the previous
    /// one.
    /// </summary>
    JSParams _jsParams = new JSParams();

    /// <summary>
    /// Registers the host objects and handlers on the given browser immediately, so a null browser
    /// throws here before any field is set.
    /// </summary>
    internal JSHelper(SuitabilityTransformPanelViewModel dgpViewModel, CoreWebView2 webBrowser, bool isTranform)
    {      
      webBrowser.AddHostObjectToScript("externalDataHelper", _jsParams);
      webBrowser.AddHostObjectToScript("externalDotNet", this);
      webBrowser.NavigationStarting += OnLoadStarted;
      webBrowser.NavigationCompleted += OnLoadCompleted;

      _dgpViewModel = new WeakReference<SuitabilityTransformPanelViewModel>(dgpViewModel);
      _webBrowser = new WeakReference<CoreWebView2>(webBrowser);
      _isTranform = isTranform;
    }    

    private void OnLoadStarted(object sender, CoreWebView2NavigationStartingEventArgs e)
    {
      // Exceptions from the view model are caught and traced so they do not escape the WebView2
      // event handler.
      try
      {
        if (_dgpViewModel.TryGetTarget(out var target) && target != null)
        {
          target.OnLoadStarted();
        }        
      }
      catch (Exception x)
      {
        Trace.WriteLine("JsHelper OnLoadStarted : " + x.Message);
      }
    }

    private void OnLoadCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
    {
      // Failed navigations are ignored, so the view model is only told about loads that succeeded.
      if (!e.IsSuccess)
        return;
      try
      {
        if (_dgpViewModel.TryGetTarget(out var target) && target != null)
        {
          target.OnLoadCompleted(_isTranform);
        }        
      }
      catch (Exception x)
      {
        Trace.WriteLine("JsHelper OnLoadCompleted : " + x.Message);
      }
    }

    private async void InvokeScript(string script, params object[] args)
    {
      if (_webBrowser.TryGetTarget(out var target))
      {      
        // Each argument becomes its ToString text, and null stays null; for example three chart
        // strings produce a three-element array that replaces the previous one.
        _jsParams._parameters = args.Select(item =>
        {
          if (item == null)
            return null;
          return item.ToString();
        }).ToArray();
        await target.ExecuteScriptAsync(script);
      }
    }

    /// <summary>
    /// Runs the script without touching the staged parameters, for calls whose values are written
    /// into the script text.
    /// </summary>
    private async void InvokeScript0(string script)
    {
      if (_webBrowser.TryGetTarget(out var target))
      {
        await target.ExecuteScriptAsync(script);
      }
    }

    public void SetCulture(string culture, string UICulture, CIMColor backgroundColor)
    {
      try
      {
        // First three channels are rounded; alpha is divided by 100, so Values {255.4, 0, 128, 50}
        // give "rgba(255,0,128,0.5)". Fewer than four values throws and is traced by the catch.
        string background = "rgba(" +
            Math.Round(backgroundColor.Values[0]) + "," +
            Math.Round(backgroundColor.Values[1]) + "," +
            Math.Round(backgroundColor.Values[2]) + "," +
            (backgroundColor.Values[3] / 100.0).ToString(CultureInfo.InvariantCulture) + ")";

        // JavaScriptStringEncode escapes quotes and backslashes so the culture names cannot break
        // out of the string literals.
        InvokeScript0($"SetCulture(\"{HttpUtility.JavaScriptStringEncode(culture)}\",\"{HttpUtility.JavaScriptStringEncode(UICulture)}\",\"{background}\")");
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
        string style = "rgba(" +
            Math.Round(miscColor.Values[0]) + "," +
            Math.Round(miscColor.Values[1]) + "," +
            Math.Round(miscColor.Values[2]) + "," +
            (miscColor.Values[3] / 100.0).ToString(CultureInfo.InvariantCulture) + ")";

        // The colour type enum travels as its integer value.
        InvokeScript0($"SetMiscColor(\"{style}\",{(int)colorType})");
      }
      catch (Exception x)
      {
        Trace.WriteLine("SetMiscColor : " + x.Message);
      }
    }

    public void CreateChart(string jsonData, string chartJSON, string seriesMetadata, Dictionary<string, object> dictSelection = null)
    {
      try
      {
        // Disposes any existing chart before a new one is drawn.
        ClearChart();

        // pull in view model
        SuitabilityTransformPanelViewModel viewModel;
        _dgpViewModel.TryGetTarget(out viewModel);


        // With no selection given, the previously staged selection is left in place for the new
        // chart.
        if (dictSelection != null)
        {
          _jsParams._selection = Newtonsoft.Json.JsonConvert.SerializeObject(dictSelection);
        }
        
        // draw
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
        // Passing no arguments replaces the staged parameters with an empty array.
        InvokeScript($"DisposeChart();");
      }
      catch (Exception x)
      {
        Trace.WriteLine("ClearChart : " + x.Message);
      }
    }

    public void UpdateChart(CIMChart chart)
    {
      try
      {
        // pull in view model
        SuitabilityTransformPanelViewModel viewModel;
        _dgpViewModel.TryGetTarget(out viewModel);
      }
      catch (Exception x)
      {
        Trace.WriteLine("UpdateChart : " + x.Message);
      }
    }

    public void onChartSelectionChanged(string objID)
    {
    }

    public void onMiniPlotSelectionChanged(string objID)
    {
    }

    public void OnMapSelectionChanged(Dictionary<string, object> dictSelection)
    {
      try
      {
        var selection = Newtonsoft.Json.JsonConvert.SerializeObject(dictSelection);

        // The map selection is staged as JSON before the page handler is invoked.
        _jsParams._selection = Newtonsoft.Json.JsonConvert.SerializeObject(dictSelection);
        InvokeScript($"onMapSelectionChangedAsync();");

      }
      catch (Exception x)
      {
        Trace.WriteLine("onMapSelectionChanged : " + x.Message);
      }
    }

    public void onChartSeriesToggled(int objID, bool visible)
    {
      if (_dgpViewModel.TryGetTarget(out var target))
      {
      }
    }

    public void onChartAxisCalculated(string axisMetadata)
    {
      if (_dgpViewModel.TryGetTarget(out var target))
      {              
      }
    }

    public void RaiseKeyEvent(string eventType, string key, int virtualKey)
    {
      try
      {                
        // The virtual key is sent as a quoted string, so 13 arrives as "13".
        InvokeScript0($"RaiseKeyEvent(\"{HttpUtility.JavaScriptStringEncode(eventType)}\",\"{HttpUtility.JavaScriptStringEncode(key)}\",\"{virtualKey}\");");
      }
      catch (Exception x)
      {
        Trace.WriteLine("RaiseKeyEvent : " + x.Message);
      }
    }
    /// <summary>
    /// Removes both host objects and both handlers, then drops the references, ending the helper's
    /// link to the page.
    /// </summary>
    public void Disconnect()
    {
      if (_webBrowser.TryGetTarget(out var target))
      {
        target.RemoveHostObjectFromScript("externalDataHelper");
        target.RemoveHostObjectFromScript("externalDotNet");
        target.NavigationStarting -= OnLoadStarted;
        target.NavigationCompleted -= OnLoadCompleted;
      }
      _webBrowser = null;
      _dgpViewModel = null;      
    }
    public void SetMouseModeType(MouseModeType mouseMode, bool mouseWheelZoomsIn = true)
    {
      try
      {
        // The bool is formatted with ToString, so the page receives the string "True" or "False",
        // not a script boolean.
        InvokeScript0($"SetMouseModeType({(int)mouseMode},\"{mouseWheelZoomsIn}\")");
      }
      catch (Exception x)
      {
        Trace.WriteLine("SetMouseModeType : " + x.Message);
      }
    }

    public void LoseKeyboardFocus(bool isShiftDown)
    {
      try
      {
        // Sends the shift state as the string "True" or "False".
        InvokeScript0($"LoseKeyboardFocus(\"{isShiftDown}\")");
      }
      catch (Exception x)
      {
        Trace.WriteLine("LoseKeyboardFocus : " + x.Message);
      }
    }
  }
}
