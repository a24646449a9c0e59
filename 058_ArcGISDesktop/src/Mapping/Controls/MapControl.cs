using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Mapping.Controls
{
  /// <summary>
  /// A map shown inside another pane or dialog; the native viewer draws it. The control keeps a
  /// record of the project maps removed while it may show them, so that a removed map is not
  /// shown again; a new map made under the same URI clears the record.
  /// </summary>
  public partial class MapControl : ContentControl
  {
    private static readonly HashSet<string> _removedMaps = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

    public static readonly DependencyProperty ViewContentProperty =
      DependencyProperty.Register(nameof(ViewContent), typeof(MapControlContent), typeof(MapControl));

    /// <summary>What the control shows.</summary>
    public MapControlContent ViewContent
    {
      get => (MapControlContent)GetValue(ViewContentProperty);
      set => SetValue(ViewContentProperty, value);
    }

    static MapControl()
    {
      MapRemovedEvent.Subscribe(args => AddRemovedMap(args.MapPath), true);
    }

    private static void AddRemovedMap(string mapURI)
    {
      if (string.IsNullOrEmpty(mapURI))
        return;
      lock (_removedMaps)
        _removedMaps.Add(mapURI);
    }

    /// <summary>Clears the removal record of the map URI (a map was made under it again).</summary>
    public static void RemoveRemovedMap(string mapURI)
    {
      if (string.IsNullOrEmpty(mapURI))
        return;
      lock (_removedMaps)
        _removedMaps.Remove(mapURI);
    }
  }
}
