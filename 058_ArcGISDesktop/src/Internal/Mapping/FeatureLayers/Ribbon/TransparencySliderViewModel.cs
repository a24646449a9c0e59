using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using System;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Mapping.FeatureLayers.Ribbon
{
  /// <summary>
  /// Holds one transparency value (percent) for the layers selected in the active table of contents and
  /// writes changes to them once the value has settled.
  /// </summary>
  internal class TransparencySliderViewModel
  {
    private DelayedExecute _deInteractive = new DelayedExecute();
    private DelayedExecute _deFinal = new DelayedExecute();

    /// <summary>
    /// Null when no layer is selected or when the selected layers disagree.
    /// </summary>
    private double? _transparency = null;
    public double? LayerTransparency
    {
      get { return _transparency; }
      set
      {
        if (_transparency == value)
          return;
        _transparency = value;
        _deInteractive.Execute(10, ApplyInteractive, null);
      }
    }

    /// <summary>True while a change waits to be applied.</summary>
    internal bool Interacting { get; private set; }

    private static Layer[] SelectedLayers => MappingModule.ActiveTOC?.SelectedLayers?.ToArray();

    public void RefreshTransparency()
    {
      if (Interacting)
        return;
      _transparency = QueryTransparency();
    }

    /// <summary>
    /// The shared transparency of the selected layers; null when none is selected or they differ.
    /// </summary>
    public double? QueryTransparency()
    {
      var layers = SelectedLayers;
      if (layers == null || layers.Length == 0)
        return null;
      double value = layers[0].Transparency;
      return layers.All(l => l.Transparency == value) ? value : null;
    }

    internal void ApplyInteractive(object obj)
    {
      if (!_transparency.HasValue || Interacting)
        return;
      Interacting = true;
      // Dragging gives one final apply instead of one per tick.
      _deFinal.Execute(800, Apply, null);
    }

    public void Apply(object obj)
    {
      Interacting = false;
      var layers = SelectedLayers;
      if (!_transparency.HasValue || layers == null || layers.Length == 0)
        return;
      double value = _transparency.Value;
      QueuedTask.Run(() =>
      {
        foreach (var group in layers.Where(l => l.Map != null).GroupBy(l => l.Map))
          group.Key.UpdateMapMember(group.ToArray(), LayerProperty.Transparency, Enumerable.Repeat<object>(value, group.Count()).ToArray());
      });
    }
  }
}
