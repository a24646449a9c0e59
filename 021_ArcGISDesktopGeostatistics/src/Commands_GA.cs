/*
 * Check-box commands tied to the selected geostatistical layer. The base class subscribes to
 * selection changes in the table of contents when it is constructed. It disables itself when no
 * GALayer is selected and otherwise lets the subclass refresh its checked state from the first
 * selected one. PresentationQuality mirrors the layer's iso quality flag and, on click, writes the
 * toggled value back and commits it.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Geostatistics
{
  internal abstract class command_control : CheckBox
  {
    protected abstract void update(GALayer gaLayer);
    protected command_control()
    {
      TOCSelectionChangedEvent.Subscribe(OnTOCSelectionChanged, false);
      // Stays unchecked until the first selection change supplies a real state.
      IsChecked = false;
    }
    private void OnTOCSelectionChanged(MapViewEventArgs args)
    {
      var gaLayer = GAModule.MappingInternal.ActiveTOC?.SelectedLayers?.OfType<GALayer>().FirstOrDefault();
      if (gaLayer == null)
      {
        Enabled = false;
        return;
      }
      Enabled = true;
      update(gaLayer);
    }
  }

  internal sealed class PresentationQuality : command_control
  {
    protected override async void update(GALayer gaLayer)
    {
      IsChecked = await gaLayer.getIsoQualityAsync();
    }
    /// <summary>
    /// The click toggles IsChecked, and the new state is applied to every selected GALayer,
    /// not just the first, and the commits run concurrently.
    /// </summary>
    protected override async void OnClick()
    {
      var glayers = GAModule.MappingInternal.ActiveTOC?.SelectedLayers?.OfType<GALayer>().ToList();
      // Null only when there is no active table of contents or selection; an empty list still
      // toggles the box.
      if (glayers == null)
        return;
      // IsChecked.Value needs a non-null value, which the constructor guarantees by setting false.
      bool val = !IsChecked.Value;
      IsChecked = val;
      await Task.WhenAll(glayers.Select(it =>
      {
        it.setIsoQuality(val);
        return it.CommitAsync();
      }));
    }
  }
}
