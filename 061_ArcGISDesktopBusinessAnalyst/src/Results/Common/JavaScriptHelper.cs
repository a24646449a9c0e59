/*
 * Bridges a WebView2 page that draws charts and a chart view model: .NET invokes named script
 * functions, and script calls back into the public JSHelper methods. Arguments do not travel in
 * the script text. Each call stores them as strings in the shared JSParams object, which is
 * exposed to script as "externalDataHelper". A one-slot semaphore on JSParams lets only one call
 * fill it at a time; the calling method takes the slot, and JSParams.clear, an exception or
 * Disconnect gives it back. Browser and view model are held through weak references, so the helper
 * does not keep them alive.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.BusinessAnalyst.Results.ViewModels;
using ArcGIS.Desktop.Charts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Microsoft.Win32;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Threading;


namespace ArcGIS.Desktop.BusinessAnalyst.Results.Common
{
  /// <summary>
  /// This type is COM-visible so script can read the pending arguments and selection through the
  /// host object and can call clear.
  /// </summary>
  [ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
  public class JSParams
  {
    internal string[] parameters_;
    internal string selection_;
    public string[] getParameters()
    {
      return parameters_;
    }
    public string getSelection()
    {
      return selection_;
    }
    /// <summary>
    /// Resetting both fields and releasing the lock ends one exchange and lets the next waiting
    /// call fill the object.
    /// </summary>
    public void clear()
    {
      parameters_ = null;
      selection_ = null;
      lockData_.Release();
    }
    /// <summary>
    /// Starts with one free slot, so the first WaitAsync proceeds at once and later ones wait until
    /// a Release.
    /// </summary>
    internal SemaphoreSlim lockData_ = new SemaphoreSlim(1);
  }

  [ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
  public class JSHelper
  {
    /// <summary>
    /// Both host objects are registered here and the load handler is subscribed; Disconnect undoes
    /// all three.
    /// </summary>
    internal JSHelper(ChartsTabViewModel summaryVM, CoreWebView2 webBrowser)
        { 
      chartVM_ = new WeakReference<ChartsTabViewModel>(summaryVM);
      webBrowser_ = new WeakReference<CoreWebView2>(webBrowser);

      // Add JS Helper objects
      webBrowser.AddHostObjectToScript("externalDataHelper", jsParams_);  // For loading an array of strings
      webBrowser.AddHostObjectToScript("externalDotNet", this);           // For calling .NET methods from javascript

      // Notify when load is complete
      webBrowser.NavigationCompleted += OnLoadCompleted;
    }

    // Called after loading complete
    private async void OnLoadCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
    {
      // A failed navigation skips both the drop guard and the view model notification.
      if (!e.IsSuccess)
      {
        return;
      }

      // Because this is an async void handler, exceptions are caught and traced here rather than
      // propagated.
      try
            { 

      // Cancelling the default action of dragover and drop keeps a file dropped on the page from
      // being opened in the browser.
      if (webBrowser_.TryGetTarget(out var webBrowser))
      {
        // Disable file drop from the browser
        await webBrowser.ExecuteScriptAsync("window.addEventListener('dragover',function(e){e.preventDefault();},false);");
        await webBrowser.ExecuteScriptAsync("window.addEventListener('drop',function(e){e.preventDefault();}, false);");
      }

      if (chartVM_ != null && chartVM_.TryGetTarget(out var viewModel) && viewModel != null)
        await viewModel.OnLoadCompleted();
            }
            catch (Exception ex) { Trace.WriteLine("JsHelper OnLoadCompleted : " + ex.Message); }
    }

    // Call JS functions which take arguments
    private async Task<string> InvokeScript(string script, params object[] args)
    {
      // After Disconnect the reference is null and this returns an empty string; if the browser
      // has been collected, it returns null instead.
      if (webBrowser_ == null)
        return string.Empty;

      if (webBrowser_.TryGetTarget(out var webBrowser)) {
        // Arguments are passed as strings and null items stay null; for example (3, "{...}")
        // becomes ["3", "{...}"].
        jsParams_.parameters_ = args.Select(item => item?.ToString()).ToArray();
        // On an exception the lock is released here and null is returned, so the exception never
        // reaches the callers' own catch blocks.
        try
                { 
        // The script text only names a function; its result comes back as the JSON-encoded string
        // that WebView2 produces.
        return await webBrowser.ExecuteScriptAsync(script);
                }
                catch (Exception ex) { jsParams_.lockData_.Release(); Trace.WriteLine("JsHelper InvokeScript : " + ex.Message); }
      }
      return null;
    }

    // Same as above but ignore returned string
    private async Task InvokeScript0(string script)
    {
      // Used for calls that pass no data through JSParams, so it neither takes nor releases the
      // lock.
      if (webBrowser_.TryGetTarget(out var webBrowser))
            { 
        try
            { 
        await webBrowser.ExecuteScriptAsync(script);
            }
            catch (Exception ex) { Trace.WriteLine("JsHelper InvokeScript0 : " + ex.Message); }
      }
    }

    public async Task SetCulture(CultureInfo culture, CultureInfo UICulture, CIMColor backgroundColor = null)
    {
            try
                {
      string UIName = UICulture.Name;

      // Many cultures are not supported, and charts don't throw an exception.
      // We need to use akternative cultures down to language only.
      // If language is not supported - use en-US
      if (UIName != "en-US")
      {
        // For UI culture fr-CA: use fr-CA if Resources\Charts\fr-CA exists under the charts
        // install path, else fr if that folder exists, else en-US.
        if (!Directory.Exists(Path.Combine(ArcGIS.Desktop.Charts.ChartUtils.InstallPath, "Resources\\Charts\\" + UIName)))
        {
          if(Directory.Exists(Path.Combine(ArcGIS.Desktop.Charts.ChartUtils.InstallPath, "Resources\\Charts\\" + UICulture.TwoLetterISOLanguageName)))
            UIName = UICulture.TwoLetterISOLanguageName;
          else
            UIName = "en-US";
        }
      }
      string argBackgroundColor = "undefined";
      // The first three color values are rounded and used as red, green and blue, and the fourth
      // is divided by 100. For example {255, 128, 0, 50} gives "rgba(255,128,0,0.5)"; the
      // invariant culture keeps a period in the alpha. With no color, the script receives the
      // literal undefined.
      if (backgroundColor != null)
        argBackgroundColor = "\"" + "rgba(" + Math.Round(backgroundColor.Values[0]) + "," + Math.Round(backgroundColor.Values[1]) + "," + Math.Round(backgroundColor.Values[2]) + "," + (backgroundColor.Values[3] / 100d).ToString(CultureInfo.InvariantCulture) + ")" + "\"";

      // The names are spliced straight into the script text, for example
      // SetCulture("de-DE","de",undefined).
      await InvokeScript0("SetCulture(\"" + culture.Name + "\",\"" + UIName + "\"," + argBackgroundColor + ")");
    }
            catch (Exception ex) { Trace.WriteLine("SetCulture : " + ex.Message); }
  }

        public async Task<string> CreateResultsSummary(string cardsJson)
        {
            try
            {
                // The lock is not released on success; it stays held until JSParams.clear,
                // Disconnect or an exception releases it.
                await jsParams_.lockData_.WaitAsync();
                // Clearing the selection keeps a selection left by an earlier call from reaching
                // the summary.
                jsParams_.selection_ = null;
                return await InvokeScript("CreateResultsSummaryAsync();", cardsJson);
            }
            catch (Exception ex)
            {
                jsParams_.lockData_.Release();
                Trace.WriteLine("CreateResultsSummary : " + ex.Message);
                return null;
            }
    }

  /// <summary>
  /// Draws a chart using the JAC API
  /// </summary>
  /// <param name="metadataJson">Must be the json property list returned from a BCAPI.CalculateResult.Metadata</param>
  /// <param name="jsonData">FeatureSet json, Table json, or A List of Json strings of jac Features</param>
  /// <param name="chartJson">CIMColorationBasedChartDefinition json</param>
  /// <param name="objSelection">Json Query string for Feature sets/Tables.  List of Json OID strings for Feature list</param>
    public async Task<string> CreateChart(string metadataJson, string jsonData, string chartJson, object objSelection)
    {
            try
               {
                await jsParams_.lockData_.WaitAsync();
                if (objSelection != null)
                {
                    // A dictionary is serialized to JSON on the QueuedTask worker and a string is
                    // used as is; any other type leaves selection_ as it was.
                    if (objSelection is Dictionary<string, object> dictSelection)
                        jsParams_.selection_ = await QueuedTask.Run(() => JsonConvert.SerializeObject(dictSelection));
                    else if (objSelection is string str)
                        jsParams_.selection_ = str;
                }
                // The script receives the parameters in the order data, chart definition,
                // metadata, which differs from this method's argument order.
                return await InvokeScript("CreateChartAsync();", jsonData, chartJson, metadataJson);
            }
            catch (Exception ex)
            {
                jsParams_.lockData_.Release();
                Trace.WriteLine("CreateChartAsync : " + ex.Message);
                return null;
            }
  }
    
        // Set the mouse mode type
        public async Task SetMouseModeType(MouseModeType mouseMode, bool mouseWheelZoomsIn = true)
        {
            try
            { 
                // Sends the enum's integer value and the flag as a quoted "True" or "False", for
                // example SetMouseModeType(n,"False") when mouseWheelZoomsIn is false.
                await InvokeScript0("SetMouseModeType(" + ((int)mouseMode).ToString() + ",\"" + mouseWheelZoomsIn.ToString() + "\")");
            }
             catch (Exception ex) { Trace.WriteLine("SetMouseModeType : " + ex.Message); }
        }

        // The following functions are to be called from javascript (external.---._(arguments))
        // Note that the functions are case insensitive
        // There may be an unexpected return value, but it is ignored.
   
  // Callback source: a chart has notified us that its selection has changes
  public void onChartSelectionChanged(string objID)
    {
      // Script calls this through the externalDotNet host object; it does nothing once the view
      // model has been collected.
      if (chartVM_.TryGetTarget(out var viewModel) && viewModel != null)
        viewModel.OnChartSelectionChanged(objID);
    }

  /// <summary>
  /// callback when the mouse moves inside a svg chart
  /// </summary>
  /// <param name="chartType"></param>
  /// <param name="cardIdx"></param>
  public void onChartMouseMove(string chartType, int cardIdx)
    {
      // Only a SummaryTabViewModel reacts to mouse movement; other chart view models ignore it.
      if (chartVM_.TryGetTarget(out var viewModel)) 
      {
        if (viewModel is SummaryTabViewModel viewModelSummary && viewModelSummary != null)
          viewModelSummary.OnActiveChartChanged(chartType, cardIdx);
      }
    }
    #pragma warning disable

    public void onCategoryOrderCreated(string categoryOrder)
    {
    }
        #pragma warning restore

        // Called from a map selection changed event
        public async Task OnMapSelectionChanged(int cardIdx, object objSelection)
        {
            // Notify all charts in the card
            if (chartVM_ != null && chartVM_.TryGetTarget(out var viewModel)) {
                try
                { // catch and report all exceptions
                    await jsParams_.lockData_.WaitAsync();
                    if (objSelection is Dictionary<string, object> dictSelection)
                        jsParams_.selection_ = await QueuedTask.Run(() => JsonConvert.SerializeObject(dictSelection));
                    else if (objSelection is string str)
                        jsParams_.selection_ = str;
                    // The view model is only checked to be alive; the card index is the script's
                    // single parameter, and the script's result is discarded.
                    await InvokeScript("onMapSelectionChangedResultsSummaryAsync();", cardIdx);
                }
                catch (Exception ex) { jsParams_.lockData_.Release(); Trace.WriteLine("onMapSelectionChanged : " + ex.Message); }
            }
        }

        // Called from a map selection changed event
        public async Task<string> OnMapSelectionChanged(object objSelection)
        {
            try
            {
                await jsParams_.lockData_.WaitAsync();
                if (objSelection is Dictionary<string, object> dictSelection)
                    jsParams_.selection_ = await QueuedTask.Run(() => JsonConvert.SerializeObject(dictSelection));
                else if (objSelection is string str)
                    jsParams_.selection_ = str;
                // Returns the script's JSON result, or null if the lock wait, the serialization or
                // the script call failed.
                return await InvokeScript("onMapSelectionChangedAsync();");
           }
            catch (Exception ex) { jsParams_.lockData_.Release(); Trace.WriteLine("onMapSelectionChanged : " + ex.Message); }
            return null;
        }

    /// <summary>
    /// Releasing the lock lets a call that is still waiting go ahead; because the browser reference
    /// is then cleared, its InvokeScript returns an empty string.
    /// </summary>
    public void Disconnect()
    {
      if (webBrowser_.TryGetTarget(out var webBrowser))
      { 
        // remove JS Helper objects
        webBrowser.RemoveHostObjectFromScript("externalDataHelper");
        webBrowser.RemoveHostObjectFromScript("externalDotNet");
        webBrowser.NavigationCompleted -= OnLoadCompleted;
      }
      jsParams_.lockData_.Release();
      webBrowser_ = null;
      chartVM_ = null;
    }

        /// <summary>
        /// This method and UpdateBoxPlotCardStatisticsAsync send the card index and card JSON as
        /// two parameters and hold the lock like the other data calls.
        /// </summary>
        internal async Task ReplaceCardAsync(int cardIdx, string cardJson)
        {
            try
            {
                await jsParams_.lockData_.WaitAsync();
                await InvokeScript("ReplaceCardAsync();", cardIdx, cardJson);
            }
            catch (Exception ex) { jsParams_.lockData_.Release(); Trace.WriteLine("ReplaceCardAsync : " + ex.Message); }
        }
        internal async Task UpdateBoxPlotCardStatisticsAsync(int cardIdx, string cardJson)
        {
            try
            {
                await jsParams_.lockData_.WaitAsync();
                await InvokeScript("UpdateBoxPlotCardStatisticsAsync();", cardIdx, cardJson);
            }
            catch (Exception ex) { jsParams_.lockData_.Release(); Trace.WriteLine("UpdateBoxPlotCardStatisticsAsync : " + ex.Message); }
        }

    /// <summary>
    /// This one shared instance carries the arguments of every locked call, which is why the
    /// semaphore guards it.
    /// </summary>
    private JSParams jsParams_ = new JSParams();
    private WeakReference<CoreWebView2> webBrowser_;
    private WeakReference<ArcGIS.Desktop.BusinessAnalyst.Results.ViewModels.ChartsTabViewModel> chartVM_;
  }
}
