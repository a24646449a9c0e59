using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Framework.Diagnostics;

namespace ArcGIS.Desktop.Framework.Utilities
{
  /// <summary>
  /// The performance meter (started with the event log, /enablediagnostics): one tab for each
  /// information pane (IArcMonPane) that the loaded assemblies implement, found by reflection.
  /// F5 refreshes the selected pane.
  /// </summary>
  internal sealed class PerfMeterWindow : Window
  {
    private readonly TabControl _tabs = new TabControl();
    private readonly Dictionary<IArcMonPane, TabItem> _panes = new Dictionary<IArcMonPane, TabItem>();
    private IArcMonPane _active;

    /// <summary>The open performance meter, or null.</summary>
    internal static PerfMeterWindow PerfWindow { get; private set; }

    /// <summary>Opens the performance meter (once) in the window state.</summary>
    internal static void RunPerfMeter(WindowState state)
    {
      PerfWindow ??= new PerfMeterWindow();
      PerfWindow.Show();
      PerfWindow.WindowState = state;
    }

    private PerfMeterWindow()
    {
      Title = Properties.Resources.AppName;
      Width = 900;
      Height = 600;
      Content = _tabs;
      foreach (IArcMonPane pane in FindPanes())
      {
        var tab = new TabItem { Header = pane.GetType().Name, Content = pane.OnCreate(), Tag = pane };
        _panes.Add(pane, tab);
        _tabs.Items.Add(tab);
      }
      _tabs.SelectionChanged += (s, e) =>
      {
        if (!ReferenceEquals(e.Source, _tabs))
          return;
        _active?.OnActivateTab(false);
        _active = (_tabs.SelectedItem as TabItem)?.Tag as IArcMonPane;
        _active?.OnActivateTab(true);
      };
      KeyDown += (s, e) =>
      {
        if (e.Key == Key.F5)
          _active?.OnRefresh();
      };
      Closed += (s, e) =>
      {
        foreach (IArcMonPane pane in _panes.Keys)
          pane.OnDestroy();
        PerfWindow = null;
      };
    }

    /// <summary>Sets the caption of the pane's tab.</summary>
    internal void UpdateTabCaption(IArcMonPane pane, string caption)
    {
      if (pane != null && _panes.TryGetValue(pane, out TabItem tab))
        tab.Header = caption;
    }

    /// <summary>One instance of each class of the loaded assemblies that implements IArcMonPane and can be made without arguments.</summary>
    internal static List<IArcMonPane> FindPanes()
    {
      var panes = new List<IArcMonPane>();
      foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
      {
        Type[] types;
        try
        {
          types = assembly.GetTypes();
        }
        catch (ReflectionTypeLoadException ex)
        {
          types = ex.Types.Where(t => t != null).ToArray();
        }
        foreach (Type type in types.Where(t => typeof(IArcMonPane).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract))
        {
          if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            panes.Add((IArcMonPane)Activator.CreateInstance(type, nonPublic: true));
        }
      }
      return panes;
    }
  }
}
