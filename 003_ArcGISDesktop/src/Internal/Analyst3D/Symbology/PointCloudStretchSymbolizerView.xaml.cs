/*
 * Reacts to the end of a stretch slider thumb interaction. Both thumb handlers call one routine,
 * which finds the stretch symbolizer view model of the most recently selected layer. Only when its
 * min or max percent changed does it ask the stretch source input to recompute the percent-based
 * min and max.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Analyst3D;

namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology
{
  internal class PointCloudStretchSymbolizerView : System.Windows.ResourceDictionary
  {
    public void Thumb_DragCompleted(object sender, System.Windows.RoutedEventArgs e)
    {
      OnChangeComplete();
    }

    public void Thumb_MouseLeftButtonUp(object sender, System.Windows.Input.MouseEventArgs args)
    {
      OnChangeComplete();
    }

    /// <summary>
    /// Each lookup that returns null ends the routine quietly, so a selection without a stretch
    /// symbolizer view model is ignored.
    /// </summary>
    private async Task OnChangeComplete()
    {
      var selectedLayer = Analyst3DModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer;
      if (selectedLayer == null) return;

      var contentProvider = PointCloudLayerRendererUtils.GetLayerSymbologyContentProvider(selectedLayer);
      if (contentProvider == null) return;

      var vm = contentProvider.SymbolizerBase as PointCloudStretchSymbolizerViewModel;
      if (vm == null) return;

      if (vm.StretchSourceInputItem == null) return;

      // When neither the min nor the max percent flag is set, there is nothing to recompute, and
      // the update call is skipped.
      if (!vm.StretchSourceInputItem.MinPercentChanged && !vm.StretchSourceInputItem.MaxPercentChanged) return;

      await vm.StretchSourceInputItem.UpdatePercentMinMax(vm.ViewModelInitialized);
    }
  }
}
