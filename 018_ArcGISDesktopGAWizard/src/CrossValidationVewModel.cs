/*
 * Opens one floating cross-validation window per uri and keeps it in a static uri-to-window map,
 * so it can be found again or closed. Each view model reaches its wizard_vm through a weak
 * reference. The static g_dispose_holder list keeps that wizard_vm alive until the window closes
 * or the view model is finalized. new_window builds the view model, titles and shows the dialog,
 * and registers the window; on_close unregisters it and disposes the wizard_vm.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.Collections.Generic;
using System.Windows;
using ArcGIS.Desktop.Internal.Framework.Metro;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using System.Threading.Tasks;
using System.Linq;

namespace ArcGIS.Desktop.GAWizard
{
  class CrossValidationVewModel : ViewModelBase
  {
    WeakReference<wizard_vm> _w;
    /// <summary>
    /// Strong references that keep each wizard_vm alive while _w holds it only weakly.
    /// </summary>
    static List<wizard_vm> g_dispose_holder=new List<wizard_vm>() ;
    string _uri;
    static Dictionary<string, Window> _floats = new Dictionary<string, Window>();
    static CrossValidationVewModel()
    {
      if (ServiceMethods.isPro)
      {
        ProjectClosingEvent.Subscribe(OnProjectClosing, false);
      }
    }
    wizard_vm get_w()
    {
      wizard_vm w = null;
      _w?.TryGetTarget(out w);
      return w;
    }
    static Task OnProjectClosing(ProjectClosingEventArgs arg)
    {
      // The map is copied first so the enumeration stays valid if closing a window removes its
      // entry.
      _floats.ToList().ForEach(it=>it.Value.Close());
      return Task.FromResult(0);
    }
    private CrossValidationVewModel(string uri)
    {
      wizard_vm w = new wizard_vm(uri, true);
      _w = new WeakReference<wizard_vm>(w);
      g_dispose_holder.Add(w);
      _uri = uri;
    }
    ~CrossValidationVewModel()
    {
      wizard_vm w = get_w();
      if (null!=w)
      {
        g_dispose_holder.Remove(w);
      }
    }
    public static Window new_window(string uri, string lyr_name)
    {
      CrossValidationVewModel vm = new CrossValidationVewModel(uri);
      vm.get_w().Title1 = ga_res.items["CV_TITLE"].name +" - "+ lyr_name;
      DialogManager.Show(vm, null, on_close);
      Window w = DialogManager.FindParentingWindow(vm);
      (w as MetroWindow).ShowMinButton = false;
      // Dictionary.Add throws for a uri already in the map, so only one window per uri can be
      // registered; check_window looks it up.
      _floats.Add(vm._uri, w);
      return w;
    }
    public static Window check_window(string uri)
    {
      if (string.IsNullOrEmpty(uri))
      {
        return null;
      }
      Window w;
      if (_floats.TryGetValue(uri, out w))
      {
        return w;
      }
      return null;
    }
    private static void on_close(object o, EventArgs a)
    {
      var vm = o as CrossValidationVewModel;
      if (null != vm)
      {
        _floats.Remove(vm._uri);
        var w = vm.get_w();
        if (null != w)
        {
          vm._w.SetTarget(null);
          g_dispose_holder.Remove(w);
          w.Dispose();
        }
      }
    }
    public object wizard
    {
      get { return get_w(); }
    }
  }
}
