/*
 * Context command that follows the first selected layer in the active table of contents. It is
 * enabled only when that layer resolves to a basic feature layer, and it shows as checked when
 * that layer is not editable. A click stores the layer and flips the checked flag.
 */
using ArcGIS.Desktop.Mapping;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Editing
{
  internal sealed class ToggleLayerLocked : ContextCommandBase
  {
    private Layer _layer;

    private ToggleLayerLocked()
    {
      IsChecked = false;
    }

    /// <summary>
    /// FirstOrDefault gives null when nothing is selected. Both derived properties then report
    /// false.
    /// </summary>
    private Layer ActiveLayer => EditingModule.MappingInternal.ActiveTOC.SelectedLayers.FirstOrDefault();

    /// <summary>
    /// A null or non-feature layer counts as not editable.
    /// </summary>
    private bool ActiveLayerEditable => EditUtil.GetAsBasicFeatureLayer(ActiveLayer)?.IsEditable ?? false;

    protected override bool IsEnabled()
    {
      return EditUtil.GetAsBasicFeatureLayer(ActiveLayer) != null;
    }

    protected override bool Checked()
    {
      return !ActiveLayerEditable;
    }

    protected override Task OnClickAsync()
    {
      // The clicked layer is kept in the field. An empty selection leaves the checked flag
      // untouched.
      _layer = ActiveLayer;
      if (_layer == null)
        return Task.CompletedTask;

      // Toggle the button value.
      IsChecked = !IsChecked;

      foreach (Layer lyr in EditUtil.Safe(EditingModule.MappingInternal.ActiveTOC.SelectedLayers))
      {
      }

      return Task.CompletedTask;
    }
  }
}
