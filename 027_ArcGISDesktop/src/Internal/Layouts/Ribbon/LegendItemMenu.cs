/*
 * Lists the selected legend's unused layers as a dynamic menu, and choosing one adds that layer to
 * the legend. OnPopup caches the selected legend and fills the menu from its unused non-group
 * layers, storing them in _layers in menu order so a click index maps straight to a layer.
 * OnUpdate enables the menu when the legend has any unused layers; that check does not filter out
 * group layers.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  internal class LegendItemMenu : DynamicMenu
  {
    private Layer[] _layers;
    private Legend _legend;

    public LegendItemMenu() 
      : base() { }

    protected override void OnPopup()
    {
      _legend = Legend.SelectedLegend;
      Fill();
    }

    /// <summary>
    /// Prefixes every enclosing group; for example, layer Roads inside group Transport inside group
    /// Base gives "Base / Transport / Roads".
    /// </summary>
    private string NameWithGroup(Layer layer)
    {
      string name = layer.Name;
      GroupLayer groupLayer = layer.Parent as GroupLayer;
      while (groupLayer != null)
      {
        name = groupLayer.Name + " / " + name;
        groupLayer = groupLayer.Parent as GroupLayer;
      }
      return name;
    }

    internal void Fill()
    {
      if (_legend == null)
        return;
      _layers = _legend?.UnusedLayers?.Where(l => !(l is GroupLayer))?.ToArray();
      if (_layers == null || !_layers.Any())
        return;

      foreach (Layer layer in _layers)
      {
        string name = NameWithGroup(layer);
        // WPF reads a single underscore as an access-key marker, so underscores are doubled to
        // show literally.
        name = name.Replace("_", "__");

        // An icon URI is used only when the image source is a BitmapImage; otherwise the item has
        // no image.
        string smallImage = (((layer as IInternalLayer)?.GetSmallImageSource(true, true, true, true)) as System.Windows.Media.Imaging.BitmapImage)?.UriSource?.ToString();

        string caption = ArcGIS.Desktop.Internal.Layouts.Properties.Resources.LegendItem;
        string tooltip = ArcGIS.Desktop.Internal.Layouts.Properties.Resources.LegendItemTip;

        Add(name, smallImage, caption, tooltip, null, false, true, false, null);
      }
    }

    protected override void OnUpdate()
    {
      Enabled = CheckIsEnabled();
    }

    private bool CheckIsEnabled()
    {
      // Updates also refresh _legend, while _layers changes only in Fill.
      _legend = Legend.SelectedLegend;
      if (_legend == null)
        return false;
      return _legend?.UnusedLayers?.Any() ?? false;
    }

    protected override void OnClick(int index)
    {
      if (_legend == null
          || _layers == null)
        return;
      // Rejects indexes outside the layer list from the last Fill.
      if (index < 0 || _layers.Length <= index)
        return;
      // The returned task is not awaited.
      OnClickAsync(index);
    }

    internal async Task OnClickAsync(int index)
    {
      if (_legend == null
          || _layers == null)
        return;
      if (index < 0 || _layers.Length <= index)
        return;
      await _legend.AddLayerAsync(_layers[index]);
    }
  }
}
