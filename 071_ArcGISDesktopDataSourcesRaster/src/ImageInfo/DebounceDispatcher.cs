/*
 * Delays actions on a WPF dispatcher. Debounce and Throttle share one timer field, so a call to
 * either cancels whatever the other had pending. Debounce restarts the full wait on every call.
 * Throttle keeps a window start in _timerReset and shortens the wait to what is left of it. In
 * both, only the action and parameter of the last call run.
 */
using System;
using System.Data.Common;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Raster;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageInfo
{
  public class DebounceDispatcher
  {
    private System.Windows.Threading.DispatcherTimer timer;
    /// <summary>
    /// Starting a year back makes the first Throttle call always begin a fresh window.
    /// </summary>
    private DateTime _timerReset { get; set; } = DateTime.UtcNow.AddYears(-1);

    public void Debounce(int interval, Action<object> action, object param = null, System.Windows.Threading.DispatcherPriority priority = System.Windows.Threading.DispatcherPriority.ApplicationIdle, System.Windows.Threading.Dispatcher disp = null)
    {
      // kill pending timer and pending ticks
      timer?.Stop();
      timer = null;

      // timer is recreated for each event and effectively
      // resets the timeout. Action only fires after timeout has fully
      // elapsed without other events firing in between
      if (disp == null) { disp = System.Windows.Threading.Dispatcher.CurrentDispatcher; }

      // The tick stops and clears the timer before invoking, so each timer runs the action at most
      // once.
      timer = new System.Windows.Threading.DispatcherTimer(TimeSpan.FromMilliseconds(interval), priority, (s, e) =>
      {
        if (timer == null)
          return;

        timer?.Stop();
        timer = null;
        action.Invoke(param);
      }, disp);

      timer.Start();
    }

    public void Throttle(int interval, Action<object> action, object param = null, System.Windows.Threading.DispatcherPriority priority = System.Windows.Threading.DispatcherPriority.ApplicationIdle, System.Windows.Threading.Dispatcher disp = null)
    {
      // kill pending timer and pending ticks
      timer?.Stop();
      timer = null;

      if (disp == null) { disp = System.Windows.Threading.Dispatcher.CurrentDispatcher; }

      var curTime = DateTime.UtcNow;

      // if timeout is not up yet - adjust timeout to fire
      // with potentially new Action parameters           
      if (curTime.Subtract(_timerReset).TotalMilliseconds < interval)
        interval -= (int)curTime.Subtract(_timerReset).TotalMilliseconds;
      else
        _timerReset = curTime;

      timer = new System.Windows.Threading.DispatcherTimer(TimeSpan.FromMilliseconds(interval), priority, (s, e) =>
      {
        if (timer == null)
          return;

        timer?.Stop();
        timer = null;
        action.Invoke(param);
        // The new window start is the time of the call whose action ran, not the time it fired.
        _timerReset = curTime;
      }, disp);

      timer.Start();
    }
  }
}
